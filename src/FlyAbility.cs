/*
 * Toggles flight through FlyAndMoveWallAbility from a button. Take-off is blocked while endurance
 * is low, and the button icon is rotated to show the current direction.
 */
using UnityEngine;

public class FlyAbility : ActiveAbility
{
	bool isFlying = false;
	FlyAndMoveWallAbility flyAndMoveWallAbility;
	Endurance endurance;
	public RectTransform flyButtonIcon;

	public AudioClip flyUpSound;
	public AudioClip landOnSound;

	public float minEnduranceToFlyOn = 25;

	protected override void Awake()
	{
		base.Awake();
		// Adds itself as an activator in Awake, before any Start runs.
		AddActivator(this);
	}
	protected override void Start(){
		base.Start();
		endurance = GetAbility<Endurance>();
		flyAndMoveWallAbility = GetAbility<FlyAndMoveWallAbility>();
	}
	public override void Act()
	{
		base.Act();
		FlyButton();
	}
	protected override void Update(){
		base.Update();
		// Only on the ground does endurance below minEnduranceToFlyOn add a deactivator (and
		// otherwise remove it). During flight the state is left as it was.
		if (!isFlying)
		{
			if (endurance.Value < minEnduranceToFlyOn)
			{
				AddDeactivator(endurance);
			}
			else
			{
				RemoveDeactivator(endurance);
			}
		}
	}

	/// <summary>
	/// Clears the flight state and flips the icon back without calling FlyOff.
	/// </summary>
	public void HewstonWeAreLanded()
	{
		isFlying = false;
		CheckButton();
	}
	public void CheckButton()
	{
		if (isFlying)
		{
			// Turned 180 degrees while flying so the icon points the other way.
			flyButtonIcon.eulerAngles = new Vector3(0,0,180);
		}
		else
		{
			flyButtonIcon.eulerAngles = new Vector3(0,0,0);
		}


	}
	public void FlyButton()
	{
		if(!isFlying){//если полетят вверх

			// The check is strictly greater. With the default 25, endurance of exactly 25 neither
			// deactivates the ability in Update nor allows take-off.
			if (endurance.Value>minEnduranceToFlyOn){
				flyAndMoveWallAbility.FlyOn();
				isFlying = true;
			}
		}else{//если полетят вниз
			flyAndMoveWallAbility.FlyOff();
			isFlying = false;
		}

		if(animal.audioSource != null){
			if (isFlying)
			{
				// Only take-off plays a sound here.
				animal.audioSource.PlayOneShot(flyUpSound);
			}
		}

		CheckButton();
	}
}
