/*
 * Lets an animal drink from objects tagged "water" that enter its trigger, which become
 * activators. Act plays the drink animation, calls the thirst stat and adds to the movement delay.
 */
using UnityEngine;

public class DrinkAbility : ActiveAbility
{
	public PlayerTriggerCollider trigger;
	public Food water;

	private MoveAbility moveAbility;
	private Health health;
	private Thirst thirst;


	public float animationDuration = 0.5f;
	public bool isDrinking = false;
	// Start is called before the first frame update
	protected override void Start()
	{
		base.Start();
		moveAbility = GetAbility<MoveAbility>();
		health = GetAbility<Health>();
		thirst = GetAbility<Thirst>();
		trigger.itemCheckers.Add(this);
	}
	public override void Act()
	{
		isDrinking = true;
		animal.animator.SetTrigger("drink");
		thirst.ChangeAdd();
		// With the default animationDuration of 0.5, each drink adds 0.5 to the move ability's
		// delay, so repeated drinks stack rather than reset it.
		moveAbility.delay += animationDuration;
	}
	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
	}

	public override bool CheckItem(GameObject item)
	{
		bool value = false;
		if (water == null)
		{
			isDrinking = false;
		}
		if (item.CompareTag("water"))
		{
			AddActivator(item);
			value = true;
		}
		if (water == null)
		{
			isDrinking = false;
		}
		return value;
	}
	public override void UncheckItem(GameObject item)
	{
		if (RemoveActivator(item))
		{
			if (water != null)
			{
				isDrinking = false;
				water = null;
			}

			// After an activator is removed, objects still inside the trigger are checked again,
			// stopping at the first one CheckItem accepts, so another water object nearby is
			// re-added as an activator.
			foreach (GameObject habit in trigger.collidedObjects)
			{
				if (habit != null)
				{
					if (CheckItem(habit))
					{
						break;
					}
				}
			}
		}
	}
}
