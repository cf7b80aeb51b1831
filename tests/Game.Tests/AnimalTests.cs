/*
 * Exercises animal abilities, food, drinking, flight, enemy summoning, neutral creatures and bots
 * through a simulated frame loop. Each test builds its scene inside Host.Load with the helpers
 * MakePlayer, MakePrefabs, MakeBot and MakeUIAndMission. It then advances time with Host.Frame or
 * Run and checks positions, flags and counters. Enter and Exit fake trigger contacts by sending
 * OnTriggerEnter and OnTriggerExit to the player's trigger collider, so no physics step is
 * involved. The fields player, trigger, bar and mission are filled by the helpers, so a helper
 * must run before any assertion reads them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class AnimalTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so these never carry over from one test to the
    /// next.
    /// </summary>
    Player player;
    ResizablePlayerTriggerCollider trigger;
    Bar bar;
    Mission mission;

    public AnimalTests()
    {
        // The scene is shared across tests, so each test starts from a reset here.
        Host.Reset();
    }

    // Inside Load: each ability with a trigger field gets the player's trigger.
    void MakePlayer(params System.Type[] abilities)
    {
        // Every player gets movement and health whatever abilities are asked for; Animator and
        // AudioSource go into the Player fields that later checks read, such as animator.triggers
        // and audioSource.oneShots.
        GameObject go = new GameObject("Player", typeof(Animator), typeof(AudioSource), typeof(MoveAbility), typeof(Health));
        player = go.AddComponent<Player>();
        player.animator = go.GetComponent<Animator>();
        player.audioSource = go.GetComponent<AudioSource>();
        GameObject t = new GameObject("Trigger", typeof(BoxCollider));
        t.transform.parent = go.transform;
        trigger = t.AddComponent<ResizablePlayerTriggerCollider>();
        // ChangeSize picks entries by index; index 1 is a 4 by 4 by 4 box centred one unit up.
        trigger.sizes = new[] { Vector3.zero, new Vector3(4, 4, 4) };
        trigger.centers = new[] { Vector3.zero, Vector3.up };
        foreach (System.Type type in abilities)
        {
            Component ability = go.AddComponent(type);
            // GetField without binding flags finds only public fields and gives null when there is
            // none, so abilities without a public trigger field are skipped by the
            // null-conditional call.
            type.GetField("trigger")?.SetValue(ability, trigger);
        }
    }

    static GamePrefabs MakePrefabs()
    {
        // BotManagerWithFlyes rides on the prefabs object, and its InstanceWithFlyes lists are
        // checked by the bot tests; the mark prefab has a Renderer so a test can find the mark by
        // that component.
        GamePrefabs prefabs = new GameObject("GamePrefabs", typeof(BotManagerWithFlyes)).AddComponent<GamePrefabs>();
        prefabs.mapMark = Host.Prefab(new GameObject("MapMark", typeof(Renderer)));
        return prefabs;
    }

    static T MakeBot<T>(Vector3 at, Transform target) where T : Bot
    {
        // Flying bots get FlyMoveAbility plus PathFindAbilityForFlyes, other bots get MoveAbility;
        // all of them have their movement, path and health components before T is added.
        bool flyer = typeof(T) == typeof(FlyingBot);
        GameObject go = new GameObject(typeof(T).Name, flyer ? typeof(FlyMoveAbility) : typeof(MoveAbility), typeof(PathFindAbility), typeof(Health));
        go.transform.position = at;
        go.GetComponent<PathFindAbility>().target = target;
        if (flyer)
        {
            go.AddComponent<PathFindAbilityForFlyes>();
        }
        T bot = go.AddComponent<T>();
        bot.mustLookOnTarget = true;
        return bot;
    }

    /// <summary>
    /// The BoxCollider gives Enter and Exit a Collider to pass.
    /// </summary>
    static GameObject Item(string tag) => new GameObject(tag, typeof(BoxCollider)) { tag = tag };

    /// <summary>
    /// SendMessage calls OnTriggerEnter by name on the trigger object's components, in place of a
    /// physics contact.
    /// </summary>
    void Enter(GameObject item) => trigger.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());

    void Exit(GameObject item) => trigger.SendMessage("OnTriggerExit", item.GetComponent<Collider>());

    /// <summary>
    /// Steps dt at a time while the running total is below seconds, so Run(14.9f, 0.25f) gives 60
    /// frames (15 simulated seconds) and Run(1, 0.25f) gives 4.
    /// </summary>
    static void Run(float seconds, float dt = 1f / 60)
    {
        for (float t = 0; t < seconds; t += dt)
        {
            Host.Frame(dt);
        }
    }

    [Fact]
    public void JoystickMovesThePlayerAfterTheDelay()
    {
        Host.Load(() => MakePlayer());
        // With half a second of delay, the player must not move in the first 0.4 s, and after a
        // further 0.6 s it must be 2 to 3 units along +z.
        player.GetAbility<MoveAbility>().delay = 0.5f;
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Run(0.4f);
        Assert.True(player.transform.position == Vector3.zero);
        Run(0.6f);
        Assert.InRange(player.transform.position.z, 2, 3);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        // Horizontal input alone turns the player; half a second of it is expected to yaw the
        // player 55 to 65 degrees.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.InRange(player.transform.eulerAngles.y, 55, 65);
    }

    [Fact]
    public void TriggerTellsAbilitiesAndResizes()
    {
        GameObject home = Item("home");
        Host.Load(() => MakePlayer(typeof(SleepAbility)));
        Host.Frame();
        SleepAbility sleep = player.GetAbility<SleepAbility>();
        // Entering the same object twice must count once: collidedObjects holds one entry and the
        // sleep ability one activator, and a single Exit clears both.
        Enter(home);
        Enter(home);
        Assert.Single(trigger.collidedObjects);
        Assert.Equal(1, sleep.GetActivatorsCount());
        Exit(home);
        Assert.Empty(trigger.collidedObjects);
        Assert.Equal(0, sleep.GetActivatorsCount());

        BoxCollider box = trigger.GetComponent<BoxCollider>();
        trigger.ChangeSize(1);
        Assert.True(box.size == new Vector3(4, 4, 4) && box.center == Vector3.up);
        // Index 0 holds a zero size, yet the box is expected to come back as Vector3.one, so a
        // zero entry does not reach the collider as is.
        trigger.ChangeSize(0);
        Assert.True(box.size == Vector3.one && box.center == Vector3.zero);
    }

    // Inside Load: the progress bar and a mission mode whose current task is to eat twice.
    void MakeUIAndMission()
    {
        // The MissionsMode key is set first, ahead of every object built below.
        PlayerPrefs.SetInt("MissionsMode", 1);
        MakePrefabs().bosses = new[] { Host.Prefab(new GameObject("Boss")) };
        GamePointsManager points = new GameObject("Points").AddComponent<GamePointsManager>();
        // All five spawn slots are filled, so no entry of bossSpawns is left null.
        points.bossSpawns = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            points.bossSpawns[i] = new GameObject("Spawn").transform;
        }
        mission = new GameObject("Mission").AddComponent<Mission>();
        mission.tasks.Add(new Task(TaskType.Eat, 2));
        MissionManager missions = new GameObject("Missions").AddComponent<MissionManager>();
        missions.missionName = new GameObject("Name", typeof(RectTransform)).AddComponent<Text>();
        missions.pauseMissionName = new GameObject("PauseName", typeof(RectTransform)).AddComponent<Text>();
        missions.allMission = new[] { mission };
        UIController ui = new GameObject("UI").AddComponent<UIController>();
        // bar is kept so the eating checks can compare its Fill with the food's progress.
        ui.progressBar = bar = new GameObject("Bar", typeof(RectTransform)).AddComponent<Bar>();
        ui.progressIcon = new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>();
    }

    EatAbility LoadEating(GameObject food)
    {
        Host.Load(() =>
        {
            MakePlayer(typeof(EatAbility), typeof(Satiety), typeof(PoisonStat));
            MakeUIAndMission();
            player.GetComponent<EatAbility>().button = new GameObject("EatButton");
            food.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(0, 3, 4));
        });
        Host.Frame();
        return player.GetAbility<EatAbility>();
    }

    [Fact]
    public void EatingFoodPaysMoneyAndAMissionStep()
    {
        GameObject food = Item("food");
        EatAbility eat = LoadEating(food);
        Stat[] stats = { player.GetAbility<Health>(), player.GetAbility<Satiety>(), player.GetAbility<PoisonStat>() };
        // All three stats start at zero, so the later check that each one rose shows eating feeds
        // health, satiety and poison alike.
        System.Array.ForEach(stats, stat => stat.Value = 0);

        Enter(food);
        Host.Frame();
        Assert.True(eat.button.activeSelf);
        eat.Act();
        // A quarter second in, progress is expected near half, and the bar shows progress times
        // ten truncated; for example 0.5 gives a Fill of 5.
        Run(0.25f);
        Food eaten = food.GetComponent<Food>();
        Assert.InRange(eaten.progress, 0.4f, 0.6f);
        Assert.Equal((int)(eaten.progress * 10), bar.Fill);
        Assert.All(stats, stat => Assert.True(stat.Value > 0));

        // By 0.55 s the meal is done: food is cleared, 20 money is paid and the Eat task reaches 1
        // of 2; the food object itself is still there and is gone within the next second.
        Run(0.3f);
        Assert.Null(eat.food);
        Assert.Equal(20, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, mission.tasks[0].progress);
        Assert.False(food == null);
        Run(1);
        Assert.True(food == null);
    }

    [Fact]
    public void FoodLeavingStopsEatingAndSpecialFoodPaysMore()
    {
        GameObject special = Item("specialFood");
        EatAbility eat = LoadEating(special);
        // Food is added by hand so isSpecial is set before the first contact; in
        // EatingFoodPaysMoneyAndAMissionStep the Food component is only fetched after eating
        // starts.
        special.AddComponent<Food>().isSpecial = true;
        Enter(special);
        eat.Act();
        Run(0.25f);
        // Leaving mid-meal must stop eating and drop the food, and the progress must stay frozen
        // for the next second.
        Exit(special);
        Assert.False(eat.isEating);
        Assert.Null(eat.food);
        float progress = special.GetComponent<Food>().progress;
        Run(1);
        Assert.Equal(progress, special.GetComponent<Food>().progress);

        Enter(special);
        eat.Act();
        Run(0.5f);
        // After half a second more the money is exactly specialFoodReward.
        Assert.Equal(eat.specialFoodReward, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void FoodCheckSizesFoodAndKeepsSolidColliders()
    {
        GameObject plant = Item("food");
        plant.AddComponent<BoxCollider>().isTrigger = true;
        // The two bounds sizes have lengths 5 for (0, 3, 4) and 3 for (1, 2, 2); the expected food
        // size of 8 matches their sum.
        plant.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(0, 3, 4));
        plant.AddComponent<Renderer>().bounds = new Bounds(Vector3.one, new Vector3(1, 2, 2));
        Animal boss = null;
        Host.Load(() =>
        {
            boss = new GameObject("Boss", typeof(BossAbility), typeof(Renderer)).AddComponent<Animal>();
            boss.size = 7;
        });
        // The plant was built outside Load; its colliders list must hold only its BoxCollider, and
        // SetTrigger(true) leaves that collider a trigger.
        Food food = Food.Check(plant);
        Assert.Equal(8, food.size, 3);
        Assert.Same(plant.GetComponent<BoxCollider>(), Assert.Single(food.colliders));
        food.SetTrigger(true);
        Assert.True(plant.GetComponent<BoxCollider>().isTrigger);

        // A boss animal takes its food size from its size field, 7, and is marked special.
        Food bossFood = Food.Check(boss.gameObject);
        Assert.True(bossFood.size == 7 && bossFood.isSpecial);
    }

    [Fact]
    public void DrinkingRaisesThirstAndPausesTheMover()
    {
        GameObject water = Item("water");
        Host.Load(() =>
        {
            MakePlayer(typeof(DrinkAbility), typeof(Thirst));
            player.GetComponent<DrinkAbility>().button = new GameObject("DrinkButton");
            player.GetComponent<Thirst>().Value = 30;
        });
        Host.Frame();
        DrinkAbility drink = player.GetAbility<DrinkAbility>();
        Enter(water);
        Host.Frame();
        Assert.True(drink.button.activeSelf);
        // Thirst goes from 30 to 50 in one Act with no frame between; the move delay is set to
        // animationDuration, which per the joystick check holds the player still.
        drink.Act();
        Assert.Contains("drink", player.animator.triggers);
        Assert.Equal(50, player.GetAbility<Thirst>().Value);
        Assert.Equal(drink.animationDuration, player.GetAbility<MoveAbility>().delay);
    }

    FlyAbility LoadFlying(float endurance)
    {
        Host.Load(() =>
        {
            // FlyAndMoveWallAbility supplies the isFlying and isGrounded flags read below, and
            // Endurance decides whether the fly button shows.
            MakePlayer(typeof(FlyAbility), typeof(FlyAndMoveWallAbility), typeof(Endurance));
            FlyAbility fly = player.GetComponent<FlyAbility>();
            fly.button = new GameObject("FlyButton");
            fly.flyButtonIcon = (RectTransform)new GameObject("FlyIcon", typeof(RectTransform)).transform;
            fly.flyUpSound = new AudioClip();
            player.GetComponent<Endurance>().Value = endurance;
        });
        Run(2f / 60);
        return player.GetAbility<FlyAbility>();
    }

    [Fact]
    public void FlyButtonTakesOffThenLands()
    {
        FlyAbility fly = LoadFlying(100);
        FlyAndMoveWallAbility toggle = player.GetAbility<FlyAndMoveWallAbility>();
        Assert.True(fly.button.activeSelf);
        fly.Act();
        // Each Act toggles flight: the first takes off, turns the icon 180 degrees about z and
        // plays flyUpSound once, and the second lands and turns the icon back.
        Assert.True(toggle.isFlying && !toggle.isGrounded);
        Assert.True(fly.flyButtonIcon.rotation == Quaternion.Euler(0, 0, 180));
        Assert.Equal(new[] { fly.flyUpSound }, player.audioSource.oneShots);
        fly.Act();
        Assert.True(!toggle.isFlying && toggle.isGrounded);
        Assert.True(fly.flyButtonIcon.rotation == Quaternion.identity);
    }

    [Fact]
    public void LowEnduranceBlocksTakeOffButNotLanding()
    {
        FlyAbility fly = LoadFlying(10);
        FlyAndMoveWallAbility toggle = player.GetAbility<FlyAndMoveWallAbility>();
        Endurance endurance = player.GetAbility<Endurance>();
        // With endurance at 10 the button stays hidden and Act does nothing.
        Assert.False(fly.button.activeSelf);
        fly.Act();
        Assert.False(toggle.isFlying);

        // The player takes off at full endurance, and endurance then drops to 10 while airborne:
        // the button must stay shown so landing is still possible, and it hides two frames after
        // landing.
        endurance.Value = 100;
        Host.Frame();
        fly.Act();
        endurance.Value = 10;
        Run(2f / 60);
        Assert.True(fly.button.activeSelf);
        fly.Act();
        Assert.True(toggle.isGrounded);
        Run(2f / 60);
        Assert.False(fly.button.activeSelf);
    }

    void LoadSummoner(bool inMenu)
    {
        Host.Load(() =>
        {
            MakePlayer(typeof(FlyAndMoveWallAbility), typeof(SleepAbility), typeof(EnemySummonerAbility));
            EnemySummonerAbility summoner = player.GetComponent<EnemySummonerAbility>();
            summoner.inMenu = inMenu;
            GameObject enemy = Host.Prefab(new GameObject("Enemy", typeof(Health), typeof(PathFindAbility)));
            enemy.AddComponent<Animal>();
            // enemyPrefab is not public, so it is written with NonPublic and Instance flags; a
            // renamed field makes GetField return null and this line throw.
            typeof(EnemySummonerAbility).GetField("enemyPrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(summoner, enemy);
            GameObject camera = new GameObject("Camera", typeof(Camera));
            // Camera.main finds this camera by the MainCamera tag, and its pose decides where
            // enemies appear.
            camera.tag = "MainCamera";
            camera.transform.SetPositionAndRotation(new Vector3(0, 10, -10), Quaternion.Euler(30, 0, 0));
        });
    }

    static PathFindAbility ActiveEnemy() => Object.FindObjectOfType<PathFindAbility>();

    [Fact]
    public void SummonerBringsAnEnemyOncePerLanding()
    {
        LoadSummoner(false);
        // No enemy may appear in the first 15 s, and one must appear by 16 s.
        Run(14.9f, 0.25f);
        Assert.Null(ActiveEnemy());
        Run(1, 0.25f);
        PathFindAbility enemy = ActiveEnemy();
        Transform camera = Camera.main.transform;
        // The spawn point is 15 units behind the camera plus 3 up: forward at a 30 degree pitch is
        // (0, -0.5, 0.866), so from (0, 10, -10) the enemy lands near (0, 20.5, -22.99).
        Assert.True(enemy.transform.position == camera.position - camera.forward * 15 + Vector3.up * 3);
        Assert.True(enemy.target == player.transform);
        // The enemy is moved and 20 s more pass, and it must stay where it was put.
        enemy.transform.position = Vector3.zero;
        Run(20, 0.25f);
        Assert.True(enemy.transform.position == Vector3.zero);

        Health health = enemy.GetComponent<Health>();
        // The dead, disabled enemy is expected to be revived rather than replaced: after one
        // flight and landing plus 16 s, the same object is active again at full health.
        health.Value = 0;
        enemy.gameObject.SetActive(false);
        FlyAndMoveWallAbility toggle = player.GetAbility<FlyAndMoveWallAbility>();
        toggle.FlyOn();
        Host.Frame();
        toggle.FlyOff();
        Run(16, 0.25f);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(health.maxValue, health.Value);
    }

    [Fact]
    public void SummonerWaitsNearHomeAndInMenus()
    {
        LoadSummoner(false);
        GameObject home = Item("home");
        Host.Frame();
        Enter(home);
        // While the trigger touches home no enemy comes in 20 s; after leaving, one comes within
        // 16 s.
        Run(20, 0.25f);
        Assert.Null(ActiveEnemy());
        Exit(home);
        Run(16, 0.25f);
        Assert.NotNull(ActiveEnemy());

        // The scene is reset and loaded again within this test; with inMenu set, no enemy comes in
        // 20 s.
        Host.Reset();
        LoadSummoner(true);
        Run(20, 0.25f);
        Assert.Null(ActiveEnemy());
    }

    [Fact]
    public void NeutralCreatureChasesOnceHurt()
    {
        PathFindAbility path = null;
        Host.Load(() =>
        {
            MakePlayer();
            GameObject boar = new GameObject("Boar", typeof(Health), typeof(PathFindAbility), typeof(NeutralAbility), typeof(PeacefulAbility), typeof(AgressiveAbility));
            boar.AddComponent<Animal>();
            path = boar.GetComponent<PathFindAbility>();
            path.target = player.transform;
        });
        // The boar starts aimed at the player and must drop the target within a second, then take
        // it back once its health is set to 60.
        Run(1);
        Assert.True(path.target == null);
        path.GetComponent<Health>().Value = 60;
        Run(1);
        Assert.True(path.target == player.transform);
    }

    [Fact]
    public void BotsSteerFaceTheTargetAndKeepTheirMark()
    {
        Bot bot = null;
        SpecialBot special = null;
        Transform target = null;
        Host.Load(() =>
        {
            MakePrefabs();
            target = new GameObject("Target").transform;
            // Both bots start about 7.21 from this target (the square root of 36 + 16), and 8 s
            // must bring each within 1.6 of it and facing it within one degree.
            target.position = new Vector3(6, 0, 4);
            bot = MakeBot<Bot>(Vector3.zero, target);
            special = MakeBot<SpecialBot>(new Vector3(10, 0, 10), target);
        });
        Run(8);
        foreach (Bot b in new[] { bot, special })
        {
            Assert.InRange(Vector3.Distance(b.transform.position, target.position), 0, 1.6f);
            Assert.InRange(Vector3.Angle(b.transform.forward, (target.position - b.transform.position).XZ(Vector3.zero)), 0, 1);
        }
        // The only Renderer found is expected to be the plain bot's mark, at its x and z; the
        // manager's bots list holds the plain bot but not the SpecialBot.
        Transform mark = Object.FindObjectOfType<Renderer>().transform;
        Assert.True(mark.position.x == bot.transform.position.x && mark.position.z == bot.transform.position.z);
        Assert.Equal(new[] { bot }, BotManagerWithFlyes.InstanceWithFlyes.bots);

        // After a frame, destroying the bot must empty the list and take its mark with it.
        Object.Destroy(bot.gameObject);
        Host.Frame();
        Assert.Empty(BotManagerWithFlyes.InstanceWithFlyes.bots);
        Assert.True(mark == null);
    }

    [Fact]
    public void FlyingBotChasesThePlayer()
    {
        FlyingBot bot = null;
        Host.Load(() =>
        {
            MakePlayer(typeof(FlyAndMoveWallAbility));
            MakePrefabs();
            // No path target is given, yet the bot must close on the player at the origin: it
            // starts about 22.36 away and must come 4.5 to 5.5 units closer in one second while
            // flying.
            bot = MakeBot<FlyingBot>(new Vector3(0, 10, 20), null);
            bot.side = Bot.Side.Enemie;
        });
        Host.Frame();
        Assert.Equal(new[] { bot }, BotManagerWithFlyes.InstanceWithFlyes.flyingBots);
        float distance = bot.transform.position.magnitude;
        Run(1);
        Assert.True(bot.isFlying);
        Assert.InRange(bot.transform.position.magnitude, distance - 5.5f, distance - 4.5f);

        Object.Destroy(bot.gameObject);
        Host.Frame();
        Assert.Empty(BotManagerWithFlyes.InstanceWithFlyes.flyingBots);
    }

    [Fact]
    public void LandingFlyingBotFollowsThePlayerUpAndDown()
    {
        FlyingBot bot = null;
        Host.Load(() =>
        {
            MakePlayer(typeof(FlyAndMoveWallAbility));
            MakePrefabs();
            bot = MakeBot<FlyingBot>(new Vector3(0, 10, 20), player.transform);
            bot.side = Bot.Side.Enemie;
            bot.myType = FlyingBot.BotType.flyingAndLanding;
            // This bot starts grounded and must follow the player's flight state within one frame
            // of each FlyOn and FlyOff.
            bot.isFlying = false;
        });
        Host.Frame();
        AssertFlying(bot, false);
        player.GetAbility<FlyAndMoveWallAbility>().FlyOn();
        Host.Frame();
        AssertFlying(bot, true);
        player.GetAbility<FlyAndMoveWallAbility>().FlyOff();
        Host.Frame();
        AssertFlying(bot, false);
    }

    static void AssertFlying(FlyingBot bot, bool flying)
    {
        // Flying means PathFindAbilityForFlyes is on and PathFindAbility off, and grounded means
        // the reverse, so exactly one pathfinder is enabled.
        Assert.Equal(flying, bot.isFlying);
        Assert.Equal(flying, bot.GetAbility<PathFindAbilityForFlyes>().enabled);
        Assert.Equal(!flying, bot.GetAbility<PathFindAbility>().enabled);
    }

    [Fact]
    public void GhostAllyFollowsThePlayer()
    {
        PathFindAbility path = null;
        Host.Load(() =>
        {
            MakePlayer();
            player.transform.position = new Vector3(0, 0, 10);
            GameObject ghost = new GameObject("Ghost", typeof(MoveAbility), typeof(PathFindAbility), typeof(AllyAbility), typeof(Health));
            ghost.AddComponent<GhostAlly>();
            path = ghost.GetComponent<PathFindAbility>();
        });
        // The ghost has no target at first; within 3 s it must target the player at (0, 0, 10) and
        // come within 1.6 of it.
        Run(3);
        Assert.True(path.target == player.transform);
        Assert.InRange(Vector3.Distance(path.transform.position, player.transform.position), 0, 1.6f);
    }
}
