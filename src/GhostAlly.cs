/*
 * Runs a ground-moving ally. Start forces its AllyAbility to start and binds it to the player when
 * one exists, and Update turns the path direction into the move ability's input. Instance locates
 * the single scene object on first use.
 */
using UnityEngine;

public class GhostAlly : Animal
{
    private static GhostAlly instance;
    public static GhostAlly Instance
    {
        get
        {
            if (instance == null)
            {
                StartBehavior();

                instance = FindObjectOfType<GhostAlly>();
            }

            return instance;
        }
    }

    private MoveAbility moveAbility;
    private PathFindAbility pathFindAbility;
    public bool mustLookOnTarget = false;
    Health health;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();

        AllyAbility ally = GetAbility<AllyAbility>();
        
        ally.ForceStart();

        if (Player.Instance != null)
        {
            ally.SetAlly(Player.Instance);
        }

        health = GetAbility<Health>();
    }
    private void CreateMark()
    { 
    }

    protected override void Update()
    {
        base.Update();
        // The world direction is made local, and its x and z become the move input's x and y.
        Vector3 moveDir = transform.InverseTransformDirection(pathFindAbility.moveDirection);
        moveAbility.moveDirection = new Vector3(moveDir.x, moveDir.z);

		if (mustLookOnTarget)
		{
			// Turns to face the target only after reaching it and only while health is above zero.
			if (pathFindAbility.TargetReached)
			{
				if (health.Value > 0)
				{
					transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
				}
				
			}
		}
	}
	
	protected override void OnDestroy()
	{        
        base.OnDestroy();
	}

	private static void StartBehavior()
	{
	}

}
