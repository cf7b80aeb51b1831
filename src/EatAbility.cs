/*
 * Lets an animal eat objects tagged "food" or "specialFood". CheckItem picks the target, Act
 * starts the meal, and each frame Update feeds the food by eatSpeed times frame time while raising
 * health, satiety and poison. Ate ends the meal, paying money and mission progress when this
 * ability belongs to the player.
 */
using UnityEngine;


public class EatAbility : ActiveAbility
{

	public PlayerTriggerCollider trigger;
	public Food food;


	public float eatSpeed = 10;
	public int specialFoodReward = 50;
	public bool isEating = false;

	private Health health;
	private PoisonStat poisonStat;
	private Satiety satiety;

	// Start is called before the first frame update
	protected override void Start()
	{
		base.Start();
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();
		poisonStat = GetAbility<PoisonStat>();
		trigger.itemCheckers.Add(this);
	}
	public override void Act()
	{
		// Act does nothing without a current food; otherwise the progress bar is reset to the
		// food's progress before Update starts eating.
		if (food != null){
			isEating = true;
			UIController.Instance.ResetProgressBar(buttonSprite, food.progress);
		}
    }
	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
		if (food != null && isEating)
		{
			animal.animator.SetTrigger("eating");

			// At eatSpeed 10 and a 0.02 s frame, this passes 0.2 per frame. Food is checked again
			// afterwards because Ate sets it to null.
			food.Eat(this, eatSpeed * Time.deltaTime);
			if (food != null)
			{
				UIController.Instance.ShowProgress(buttonSprite, food.progress, 1f);
				if (health != null)
				{
					// Random.Range with ints excludes the maximum, so health rises 10 to 14 per
					// second, satiety 10 to 24 and poison 6 to 8.
					health.Value += Random.Range(10, 15) * Time.deltaTime;
				}
				if(satiety != null){
					satiety.Value += Random.Range(10, 25) * Time.deltaTime;
				}
				if(poisonStat != null){
					poisonStat.Value += Random.Range(6, 9) * Time.deltaTime;
				}

			}
		}
	}
	public void Ate(float size)
	{
		if(playerAbility){//если это игрок
			// Special food pays specialFoodReward (50 by default), and any other food pays a fixed
			// 20.
			if(food.isSpecial){
				SelriRex.GameManager.Instance.AddMoney(specialFoodReward);
			}else{
				SelriRex.GameManager.Instance.AddMoney(20);
			}
			Mission.Progress(TaskType.Eat, 1);
		}

		isEating = false;
		food = null;
	}

	public override bool CheckItem(GameObject item)
	{
		bool value = false;
		if (food == null)
		{
			isEating = false;
		}
		if (item.CompareTag("food"))
		{
			AddActivator(item);
			// Both tags are handled the same way. If Food.Check returns null, the check below
			// stops eating.
			food = Food.Check(item);
			value = true;
		}else if (item.CompareTag("specialFood"))
		{
			AddActivator(item);
			food = Food.Check(item);
			value = true;
		}
		if (food == null)
		{
			isEating = false;
		}
		return value;
	}
	public override void UncheckItem(GameObject item)
	{
		if (RemoveActivator(item))
		{
			if (food != null)
			{
				// Only the food being eaten is cleared, so leaving some other food object keeps
				// the current meal going.
				if (food.gameObject == item)
				{
					isEating = false;
					food = null;
				}
			}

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
