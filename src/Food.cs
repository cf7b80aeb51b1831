/*
 * Turns any object into something edible, tracking eat progress from 0 to 1 against its size and
 * removing the object once it is finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
	public float size;
	public float progress;
	public bool isSpecial;
	public bool cantBeGrabed;

	public List<Collider> colliders;

	public static Food Check(GameObject target)
    {
        if (target == null)
        {
            return null;
        }

        Food food = target.GetComponent<Food>();

		if (food == null)
		{
			// On an active object AddComponent runs Awake at once, so the size built from renderer
			// bounds is computed first and then replaced by the animal's size.
			food = target.AddComponent<Food>();

			Animal animal = target.GetComponent<Animal>();

			if (animal != null)
			{
				food.size = animal.size;

				if (animal.GetAbility<BossAbility>() != null)
				{
					food.isSpecial = true;
				}
			}
		}

		return food;
	}

	private void Awake()
	{
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        if (size == 0)
        {
            foreach (Renderer renderer in renderers)
            {
                size += renderer.bounds.size.magnitude;
            }
        }

        colliders = new List<Collider>(GetComponentsInChildren<Collider>());

		for (int i = 0; i < colliders.Count; i++)
		{
			if (colliders[i].isTrigger)
			{
				colliders.RemoveAt(i);

				// Stepping the index back after a removal keeps the next collider from being
				// skipped.
				i--;
			}
		}
	}

	public float Eat(EatAbility target, float damage)
	{
		float previous = progress < 1 ? progress : 1;

		if (progress < 1)
		{
			// Example: size 4, progress 0.9 and damage 1 give 1.15; the return is the clamped gain
			// 1 − 0.9 = 0.1, and any later call returns 0.
			progress += damage / size;

			if (progress >= 1)
			{
				target.Ate(size);

				transform.position = Vector3.down * -999999;

				Destroy(gameObject, 1);
			}
		}

		float diff = progress < 1 ? progress : 1;

		return diff - previous;
	}

	public void SetTrigger(bool isTrigger)
	{
		foreach (Collider col in colliders)
		{
			col.isTrigger = isTrigger;
		}
	}
}
