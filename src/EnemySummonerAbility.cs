/*
 * Creates a hidden enemy at start and summons it near the camera once the animal has stayed
 * grounded for timeForSummon seconds away from home. Act records the time of the first grounded
 * call. Taking off resets both the landing and spawned flags, so each new landing can summon once.
 */
using UnityEngine;

public class EnemySummonerAbility : PassiveAbility
{
    [SerializeField]
    GameObject enemyPrefab;

    [SerializeField]
    GameObject enemy;
    Animal enemyAnimal;
    Health enemyHealth;

    FlyLandToggle flyLandAbility;
    PathFindAbility enemyPathFindAbility;
    SleepAbility sleepAbility;

    bool isGroundedFlag;
    bool isSpawnedFlag;
    bool isPlayerNearToHome;

    float timeForSummon = 15;
    float timeWhenWeSit;

    protected override void Start()
    {
        // Start still runs to the end after this, so the enemy is created even in the menu.
        if (inMenu)
        {
            enabled = false;
        }

        base.Start();
        flyLandAbility = GetAbility<FlyLandToggle>();
        sleepAbility = GetAbility<SleepAbility>();
        // The enemy spawns far away at (500,500,500) and is deactivated at once, kept inactive
        // until summoned.
        enemy = Instantiate(enemyPrefab, new Vector3(500,500,500), Quaternion.identity);
        enemyAnimal = enemy.GetComponent<Animal>();
        enemyHealth = enemyAnimal.GetAbility<Health>();
        enemy.SetActive(false);
    }

    public override void Act()
    {
        base.Act();
        // Any activator on the sleep ability counts as the player being near home, which skips all
        // summon logic, including landing tracking.
        if(sleepAbility.GetActivatorsCount() > 0){
            isPlayerNearToHome = true;
        }else{
            isPlayerNearToHome = false;
        }

        if(!isPlayerNearToHome){
            if (flyLandAbility.isGrounded){
                if (!isGroundedFlag)
                {
                    timeWhenWeSit = Time.time;
                    isGroundedFlag = true;
                }
                else
                {
                    // A summon needs the game unpaused (timeScale above 0.1), more than 15 seconds
                    // since landing and no summon yet. Landing at t=100 allows one summon just
                    // after t=115.
                    if (Time.timeScale > 0.1f && timeWhenWeSit + timeForSummon < Time.time && !isSpawnedFlag)
                    {
                        SummonEnemy();
                    }
                }
            }else{
                if (isGroundedFlag)
                {
                    isGroundedFlag = false;
                    isSpawnedFlag = false;
                }
            }
        }
    }
    public void SummonEnemy(){
        // A dead enemy is resurrected before it is reused.
        if(enemyHealth.Value <= 0){
            enemyHealth.Resurrect();
        }
        if (enemyPathFindAbility == null){
            enemyPathFindAbility = enemy.GetComponent<Animal>().GetAbility<PathFindAbility>();
        }
        isSpawnedFlag = true;
        // Places the enemy 15 units behind the camera and 3 units up, then targets the player.
        enemy.transform.position = Camera.main.transform.position - Camera.main.transform.forward * 15 + Vector3.up * 3;
        enemy.SetActive(true);
        enemyPathFindAbility.target = Player.Instance.transform;
    }
}
