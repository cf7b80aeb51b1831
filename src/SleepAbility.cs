using UnityEngine;

/// <summary>
/// Objects tagged "home" are its activators while they are in the trigger.
/// </summary>
public class SleepAbility : ActiveAbility
{
    public PlayerTriggerCollider trigger;

    protected override void Start()
    {
        base.Start();
        trigger.itemCheckers.Add(this);
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("home"))
        {
            AddActivator(item);
            return true;
        }

        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }
}
