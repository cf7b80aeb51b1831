// Plays Unity's part: builds the game's scene from the real classes, then runs it frame by frame.
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using GrassKostyl;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Main fills PlayerPrefs and builds every object in the Host.Load callback: the player with its
/// abilities and stats, a following camera, two food objects and a water object ahead of the
/// player, the mission objects and the grass. It advances frames until the grass pools report their
/// first cycle, then drives 300 frames as a scripted player: eat whenever the eat button shows,
/// drink once, fly up 30 frames later and down 60 after that, and walk forward otherwise. After
/// each frame it works out trigger enters and exits itself. The static fields are set during
/// loading and read by the loop and Report.
/// </summary>
public static class Program
{
    static Player player;
    static Transform camera;
    static Satiety satiety;
    static Thirst thirst;
    static FlyAndMoveWallAbility flyToggle;
    static GrassPools grassPools;
    static GrassCreator grassCreator;

    public static void Main()
    {
        // Both keys are written before Host.Load builds anything, so a component that reads them
        // while the scene starts already sees these values.
        PlayerPrefs.SetInt("MissionsMode", 1);
        PlayerPrefs.SetInt("Riseizable_RiseAbillity_selected", 0);

        // These need the null initialisers because they are assigned only inside the Host.Load
        // lambda, and the compiler cannot prove that the lambda has run before the loop reads
        // them.
        EatAbility eat = null;
        DrinkAbility drink = null;
        FlyAbility fly = null;
        Host.Load(() =>
        {
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            player = BuildPlayer(canvas.transform, out eat, out drink, out fly);

            GameObject cameraObject = new GameObject("Main Camera", typeof(Camera));
            // Camera.main returns only an active camera tagged "MainCamera", so code that looks up
            // the main camera finds this one.
            cameraObject.tag = "MainCamera";
            SmoothFollow follow = cameraObject.AddComponent<SmoothFollow>();
            follow.target = player.transform;
            follow.offset = new Vector3(0, 3, -6);
            SetField(follow, "positionDamping", 5f);
            SetField(follow, "rotationDamping", 5f);
            camera = cameraObject.transform;
            // This places the camera at its follow offset from the start, so the first frames do
            // not swing it in. The player stands at (0, 0, -8) with no rotation, so
            // TransformPoint((0, 3, -6)) gives (0, 3, -14), pitched 15 degrees down.
            camera.SetPositionAndRotation(player.transform.TransformPoint(follow.offset), Quaternion.Euler(15, 0, 0));

            Thing("Food", "food", new Vector3(0, 0, -4), new Vector3(1, 1, 1));
            Thing("Food", "food", new Vector3(0, 0, -1), new Vector3(1, 1, 1));
            Thing("Water", "water", new Vector3(0, 0, 3), new Vector3(2, 1, 2));

            BuildMissions(canvas.transform);
            BuildGrass();
        });

        // Frames until the grass pools have placed their first cycle of blades.
        bool grassPlaced = false;
        // grassPools must already have been set by the Host.Load callback. The loop has no frame
        // limit and ends only when onGrassProcessed is raised.
        grassPools.onGrassProcessed += () => grassPlaced = true;
        while (!grassPlaced)
        {
            Thread.Sleep(2);
            Host.Frame();
        }
        Report("start");

        int flyFrame = 0;
        for (int frame = 1; frame <= 300; frame++)
        {
            // A frame's worth of time for the grass jobs on the worker threads.
            Thread.Sleep(2);
            // An active button means the ability has an activator and no deactivator; isEating
            // keeps Act from being called again while a meal is still in progress.
            if (eat.button.activeSelf && !eat.isEating)
            {
                eat.Act();
            }
            // flyFrame is zero only until the first drink, so the player drinks once. For example,
            // drinking at frame 40 sets flyFrame to 70, and the landing comes at 130.
            if (drink.button.activeSelf && flyFrame == 0)
            {
                drink.Act();
                Report("drank");
                flyFrame = frame + 30;
            }
            // A flight step whose frame passes while the fly button is hidden is skipped and never
            // retried.
            if (flyFrame > 0 && (frame == flyFrame || frame == flyFrame + 60) && fly.button.activeSelf)
            {
                fly.Act();
                Report(frame == flyFrame ? "flew up" : "flew down");
            }
            // Walking pauses while the eat button shows and stops for good after the drink, so the
            // flight happens in place.
            CrossPlatformInputManager.SetAxis("Vertical", eat.button.activeSelf || flyFrame > 0 ? 0 : 1);

            Host.Frame();
            // Enters and exits are sent after the frame has moved the player, so abilities react
            // to them in the next frame's updates.
            SendTriggerMessages();
        }
        Report("end");
    }

    static Player BuildPlayer(Transform canvas, out EatAbility eat, out DrinkAbility drink, out FlyAbility fly)
    {
        GameObject go = new GameObject("Player");
        Player player = go.AddComponent<Player>();
        player.size = 1;
        player.animator = go.AddComponent<Animator>();
        player.audioSource = go.AddComponent<AudioSource>();

        // The trigger lives on a child object so that SendTriggerMessages can skip it along with
        // every other collider under the Player. Its center (0, 0, 1) is added in Overlap without
        // rotation, which puts the box one unit along world +z.
        GameObject triggerObject = new GameObject("Trigger");
        triggerObject.transform.parent = go.transform;
        BoxCollider box = triggerObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 0, 1);
        PlayerTriggerCollider trigger = triggerObject.AddComponent<PlayerTriggerCollider>();

        go.AddComponent<MoveAbility>();
        flyToggle = go.AddComponent<FlyAndMoveWallAbility>();
        fly = go.AddComponent<FlyAbility>();
        fly.button = Button("FlyButton", canvas);
        fly.flyButtonIcon = (RectTransform)new GameObject("FlyIcon", typeof(RectTransform)).transform;
        fly.flyButtonIcon.parent = fly.button.transform;
        eat = go.AddComponent<EatAbility>();
        eat.trigger = trigger;
        eat.buttonSprite = new Sprite { name = "EatIcon" };
        eat.button = Button("EatButton", canvas);
        drink = go.AddComponent<DrinkAbility>();
        drink.trigger = trigger;
        drink.button = Button("DrinkButton", canvas);
        SleepAbility sleep = go.AddComponent<SleepAbility>();
        sleep.trigger = trigger;
        sleep.button = Button("SleepButton", canvas);
        EnemySummonerAbility summoner = go.AddComponent<EnemySummonerAbility>();
        SetField(summoner, "enemyPrefab", BotPrefab("Enemy", false));

        go.AddComponent<Health>();
        satiety = go.AddComponent<Satiety>();
        // Both stats start below maxValue (100 by default), so eating and drinking have room to
        // raise them.
        satiety.Value = 40;
        go.AddComponent<PoisonStat>();
        go.AddComponent<Endurance>();
        thirst = go.AddComponent<Thirst>();
        thirst.Value = 30;
        go.transform.position = new Vector3(0, 0, -8);
        return player;
    }

    static GameObject Button(string name, Transform canvas)
    {
        GameObject button = new GameObject(name, typeof(RectTransform), typeof(Image));
        button.transform.parent = canvas;
        // Buttons start hidden; ActiveAbility.Update shows one only while its ability has
        // activators and no deactivators.
        button.SetActive(false);
        return button;
    }

    static GameObject BotPrefab(string name, bool boss)
    {
        GameObject go = Host.Prefab(new GameObject(name));
        Bot bot = go.AddComponent<Bot>();
        bot.side = Bot.Side.Enemie;
        go.AddComponent<MoveAbility>();
        go.AddComponent<PathFindAbility>();
        go.AddComponent<Health>();
        if (boss)
        {
            go.AddComponent<BossAbility>();
        }
        return go;
    }

    // A food or water object: its Renderer's bounds give its size, its BoxCollider is what the trigger meets.
    static void Thing(string name, string tag, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        // The bounds are centred on the object's position, with the same size as its collider.
        go.AddComponent<Renderer>().bounds = new Bounds(position, size);
        go.AddComponent<BoxCollider>().size = size;
    }

    static void BuildMissions(Transform canvas)
    {
        GameObject points = new GameObject("GamePoints");
        GamePointsManager pointsManager = points.AddComponent<GamePointsManager>();
        pointsManager.bossSpawns = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            pointsManager.bossSpawns[i] = new GameObject("BossSpawn" + i).transform;
            pointsManager.bossSpawns[i].parent = points.transform;
            // The x positions run -80, -40, 0, 40, 80, all at z 60.
            pointsManager.bossSpawns[i].position = new Vector3(40 * i - 80, 0, 60);
        }

        GamePrefabs prefabs = new GameObject("GamePrefabs").AddComponent<GamePrefabs>();
        prefabs.bosses = new[] { BotPrefab("Boss", true) };
        prefabs.mapMark = Host.Prefab(new GameObject("MapMark"));

        UIController ui = new GameObject("UIController").AddComponent<UIController>();
        GameObject bar = new GameObject("ProgressBar", typeof(RectTransform));
        bar.transform.parent = canvas;
        ui.progressBar = bar.AddComponent<Bar>();
        ui.progressIcon = new GameObject("ProgressIcon", typeof(RectTransform)).AddComponent<Image>();
        ui.progressIcon.transform.parent = canvas;

        MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
        missions.availableTasks = new[] { TaskType.Eat };
        missions.missionName = MakeText("MissionName", canvas);
        missions.pauseMissionName = MakeText("PauseMissionName", canvas);
        Mission mission = new GameObject("Mission1").AddComponent<Mission>();
        // The task needs an Eat progress of 2, and the scene holds two Food objects.
        mission.tasks = new List<Task> { new Task(TaskType.Eat, 2) };
        mission.transform.parent = missions.transform;
        missions.allMission = new[] { mission };
    }

    static Text MakeText(string name, Transform canvas)
    {
        Text text = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        text.transform.parent = canvas;
        return text;
    }

    static void BuildGrass()
    {
        GameObject blade = Host.Prefab(new GameObject("Blade"));
        grassCreator = new GameObject("GrassCreator").AddComponent<GrassCreator>();
        grassCreator.grassPrefab = blade;

        GameObject go = new GameObject("Grass");
        grassPools = go.AddComponent<GrassPools>();
        grassPools.cameraTransform = camera;
        // The pools field is filled through reflection, with a single pool that places its blades
        // through grassCreator.
        SetField(grassPools, "pools", new[] { new Pool { grassCreator = grassCreator } });
        GrassPresetController presets = go.AddComponent<GrassPresetController>();
        presets.lowQualityPreset = new[] { new GrassPresetController.QualityPreset { size = 50, distance = 15 } };
        presets.mediumQualityPreset = new[] { new GrassPresetController.QualityPreset() };
        presets.hightQualityPreset = new[] { new GrassPresetController.QualityPreset { size = 150, distance = 30 } };
    }

    // Unity's physics: enters and exits between the player's trigger box and the other boxes.
    static readonly HashSet<GameObject> inside = new HashSet<GameObject>();

    static void SendTriggerMessages()
    {
        // The trigger box is looked up again on every call.
        BoxCollider trigger = player.GetComponentInChildren<PlayerTriggerCollider>().GetComponent<BoxCollider>();
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
        {
            // Every collider under the Player is skipped, including the trigger itself, so the
            // player never collides with its own parts.
            if (box.GetComponentInParent<Player>() != null)
            {
                continue;
            }
            bool overlaps = Overlap(trigger, box);
            // HashSet.Add returns true only for a box that was not already inside, and Remove only
            // for one that was, so each contact gives one enter and one exit.
            if (overlaps && inside.Add(box.gameObject))
            {
                trigger.SendMessage("OnTriggerEnter", box);
            }
            else if (!overlaps && inside.Remove(box.gameObject))
            {
                trigger.SendMessage("OnTriggerExit", box);
            }
        }
    }

    static bool Overlap(BoxCollider a, BoxCollider b)
    {
        Vector3 ca = a.transform.position + a.center, cb = b.transform.position + b.center;
        Vector3 sa = Vector3.Scale(a.size, a.transform.localScale), sb = Vector3.Scale(b.size, b.transform.localScale);
        // This is an axis-aligned test that ignores rotation and parent scale. On each axis the
        // centres must be closer than half the sum of the sizes, so boxes of size 1 and 2 overlap
        // only while their centres are under 1.5 apart. Faces that merely touch do not count.
        return Mathf.Abs(ca.x - cb.x) * 2 < sa.x + sb.x && Mathf.Abs(ca.y - cb.y) * 2 < sa.y + sb.y && Mathf.Abs(ca.z - cb.z) * 2 < sa.z + sb.z;
    }

    static void Report(string when)
    {
        Vector3 p = player.transform.position;
        // Only pool 0's fade distance is used. A blade counts when its scale is nonzero and it
        // lies within that distance of the camera.
        float fade = grassPools.GetFadeDistance(0);
        int blades = 0;
        for (int i = 0; i < grassCreator.transform.childCount; i++)
        {
            Transform t = grassCreator.transform.GetChild(i);
            if (t.localScale != Vector3.zero && Vector3.Distance(t.position, camera.position) <= fade)
            {
                blades++;
            }
        }
        // "money" is the PlayerPrefs key that GameManager.AddMoney writes.
        System.Console.WriteLine($"{when,-9} t={Time.time:0.00}s  player ({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) flying {flyToggle.isFlying}  money {PlayerPrefs.GetInt("money")}"
            + $"  mission \"{MissionManager.Instance.missionName.text}\"  satiety {satiety.Value:0.0}  thirst {thirst.Value:0.0}  grass blades near camera {blades}");
    }

    static void SetField(object target, string name, object value)
    {
        // GetField returns null when the name does not match a field of the runtime type, and then
        // SetValue throws NullReferenceException. Private fields declared in a base class are not
        // found by this lookup.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
