/*
 * This is the base of the player and the bots. Awake caches every Ability on the object and its
 * children, inactive ones included, and GetAbility returns the first of the requested type, or
 * null. Abilities added after Awake are never found.
 */
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour
{
    public float size;
    public Animator animator;
    public AudioSource audioSource;

    private List<Ability> abilities;

    protected void Awake()
    {
        abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
    }

    public T GetAbility<T>() where T : Ability
    {
        foreach (Ability ability in abilities)
        {
            if (ability is T found)
            {
                return found;
            }
        }

        return null;
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
