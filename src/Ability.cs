/*
 * This is the base of every ability. Awake finds the owning Animal up the hierarchy and records
 * whether that animal is the Player, and GetAbility asks the same animal. Activators and
 * deactivators are lists of arbitrary objects with no duplicates. ActiveAbility shows its button
 * only with an activator and no deactivator, and PassiveAbility acts every frame while it has no
 * deactivator.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ability : MonoBehaviour
{
    protected Animal animal;
    protected bool playerAbility;
    public bool inMenu;

    private List<object> activators = new List<object>();
    protected List<object> deactivators = new List<object>();

    protected virtual void Awake()
    {
        animal = GetComponentInParent<Animal>();
        playerAbility = animal is Player;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void Act()
    {
    }

    public virtual bool CheckItem(GameObject item)
    {
        return false;
    }

    public virtual void UncheckItem(GameObject item)
    {
    }

    public void AddActivator(object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
        }
    }

    public bool RemoveActivator(object activator)
    {
        // This returns false when the object was not an activator.
        return activators.Remove(activator);
    }

    public int GetActivatorsCount()
    {
        return activators.Count;
    }

    public void AddDeactivator(object deactivator)
    {
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
        }
    }

    public void RemoveDeactivator(object deactivator)
    {
        deactivators.Remove(deactivator);
    }

    public T GetAbility<T>() where T : Ability
    {
        // The lookup relies on animal, which Awake sets; called before Awake, or with no Animal
        // above, this throws NullReferenceException.
        return animal.GetAbility<T>();
    }
}
