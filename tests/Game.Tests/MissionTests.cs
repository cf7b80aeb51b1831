/*
 * Tests the event bus, money saving, the mission flow and item spawning against a simulated host.
 * The host is cleared before each test. The mission tests write the PlayerPrefs keys first and
 * then build a scene inside Host.Load: two missions of two Eat tasks each, six boss spawn points,
 * and title and pause Text fields. Host.Frame steps time in fixed amounts, so fades, task changes
 * and spawns can be checked at exact frame counts. The item tests load one GamePrefabs group over
 * three tilted points and inspect the spawned copies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// These fields are assigned inside the Host.Load callback of LoadMissions, so they are only
    /// usable after LoadMissions has run.
    /// </summary>
    MissionManager manager;
    Mission[] missions;
    Text title;
    Text pause;
    Transform[] spawns;

    public MissionTests()
    {
        // xUnit builds a new instance for every test, so every test starts from the host's reset
        // state.
        Host.Reset();
    }

    void LoadMissions(bool missionMode, int selected = 0)
    {
        PlayerPrefs.SetInt("MissionsMode", missionMode ? 1 : 0);
        PlayerPrefs.SetInt("Riseizable_RiseAbillity_selected", selected);
        Host.Load(() =>
        {
            GamePointsManager points = new GameObject("Points").AddComponent<GamePointsManager>();
            // Six points sit 10 units apart on x (0, 10, ... 50). The boss tests expect five
            // distinct positions drawn from these.
            spawns = new Transform[6];
            for (int i = 0; i < spawns.Length; i++)
            {
                spawns[i] = new GameObject("Spawn").transform;
                spawns[i].position = new Vector3(i * 10, 0, 0);
            }
            points.bossSpawns = spawns;
            // There is a single boss prefab, so its copies are named "Boss(Clone)", which is the
            // name Bosses() searches for.
            new GameObject("Prefabs").AddComponent<GamePrefabs>().bosses = new[] { Host.Prefab(new GameObject("Boss")) };
            missions = new Mission[2];
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i] = new GameObject("M" + i).AddComponent<Mission>();
                missions[i].tasks.Add(new Task(TaskType.Eat, 1) { title = "First" });
                // The second task starts with progress 1, which lets the tests check that loading,
                // restarting and resetting clear it.
                missions[i].tasks.Add(new Task(TaskType.Eat, 2) { title = "Second", progress = 1 });
            }
            manager = new GameObject("Missions").AddComponent<MissionManager>();
            manager.availableTasks = new[] { TaskType.None, TaskType.Eat };
            manager.allMission = missions;
            manager.missionName = title = new GameObject("Title", typeof(RectTransform)).AddComponent<Text>();
            manager.pauseMissionName = pause = new GameObject("Pause", typeof(RectTransform)).AddComponent<Text>();
        });
    }

    /// <summary>
    /// Each step is 0.25 s, so Frames(12) advances the game by 3 s.
    /// </summary>
    static void Frames(int quarterSeconds)
    {
        for (int i = 0; i < quarterSeconds; i++)
        {
            Host.Frame(0.25f);
        }
    }

    /// <summary>
    /// Returns the positions of all boss copies currently in the scene.
    /// </summary>
    static List<Vector3> Bosses() => Object.FindObjectsOfType<Transform>().Where(t => t.name == "Boss(Clone)").Select(t => t.position).ToList();

    [Fact]
    public void EventsReachEveryListenerOfTheTriggeredName()
    {
        int a = 0, b = 0, other = 0;
        EventManager.AddEventListener("events_job", () => a++);
        EventManager.AddEventListener("events_job", () => b++);
        EventManager.AddEventListener("events_other", () => other++);
        EventManager.TriggerEvent("events_job");
        // A tuple comparison checks all three counters in one assert. Only listeners of the
        // triggered name ran.
        Assert.Equal((1, 1, 0), (a, b, other));
    }

    [Fact]
    public void RemovedListenerAndNameWithoutListenersAreIgnored()
    {
        int a = 0, b = 0;
        UnityEngine.Events.UnityAction first = () => a++;
        EventManager.AddEventListener("events_remove", first);
        EventManager.AddEventListener("events_remove", () => b++);
        EventManager.RemoveEventListener("events_remove", first);
        EventManager.TriggerEvent("events_remove");
        // Triggering a name with no listeners must not throw or affect other names.
        EventManager.TriggerEvent("events_nobody");
        Assert.Equal((0, 1), (a, b));
    }

    [Fact]
    public void AddMoneySavesTheSumAndUpdatesGui()
    {
        PlayerPrefs.SetInt("money", 50);
        int shown = -1;
        UnityEngine.Events.UnityAction update = () => shown = PlayerPrefs.GetInt("money");
        EventManager.AddEventListener(GameEvents.UPDATE_GUI, update);
        // 50 + 20 = 70. The listener reads 70 from PlayerPrefs, so the sum is saved before
        // UPDATE_GUI fires.
        SelriRex.GameManager.Instance.AddMoney(20);
        EventManager.RemoveEventListener(GameEvents.UPDATE_GUI, update);
        Assert.Equal(70, PlayerPrefs.GetInt("money"));
        Assert.Equal(70, shown);
    }

    [Fact]
    public void MissionModeOpensSavedMissionAndFadesItsTitle()
    {
        // A stale saved task for M0 is written before loading. Opening mission mode with the
        // second mission selected resets it to 0 and clears the task progress of M0.
        PlayerPrefs.SetInt("Mission_M0_progress", 1);
        LoadMissions(true, 1);
        Assert.False(missions[0].gameObject.activeSelf);
        Assert.True(missions[1].gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Mission_M0_progress"));
        Assert.Equal(0, missions[0].tasks[1].progress);

        // At 3 s the title still shows the first task at full opacity.
        Frames(12);
        Assert.Equal("First", title.text);
        Assert.Equal("First", pause.text);
        Assert.Equal(1f, title.color.a);
        Frames(1);
        Time.timeScale = 0; // the fade runs on real time
        Frames(1);
        // One further quarter second at timeScale 0 lowers alpha from 1 to 0.75. At that rate, the
        // three frames that follow reach 0, so the fade lasts one second.
        Assert.Equal(0.75f, title.color.a, 3);
        Frames(3);
        Assert.Equal(0f, title.color.a);
    }

    [Fact]
    public void FreePlayShowsFreePlayAndIgnoresMissions()
    {
        LoadMissions(false);
        // In free play the pause text reads "Free play" and five bosses still spawn, but Progress
        // returns false and leaves the tasks unchanged.
        Host.Frame();
        Assert.Equal("Free play", pause.text);
        Assert.Equal(5, Bosses().Count);
        Assert.False(Mission.Progress(TaskType.Eat, 1));
        Assert.Equal(0, missions[0].tasks[0].progress);
        PlayerPrefs.SetInt("Mission_M0_progress", 1);
        manager.Restart();
        manager.Reset();
        // Restart and Reset leave the saved progress alone in free play and blank the title.
        Assert.Equal(1, PlayerPrefs.GetInt("Mission_M0_progress"));
        Assert.Equal("", title.text);
    }

    [Fact]
    public void NewTitleStopsTheOldFade()
    {
        LoadMissions(true);
        Frames(9);
        // The new title is set 2.25 s into the first title's display.
        manager.SetProgress("Next", "0/2");
        Frames(7);
        Assert.Equal("Next", title.text);
        Assert.Equal(1f, title.color.a);
        Frames(6);
        // Alpha reaches 0.75 after 3.25 s in total, which matches a full timer restarted by
        // SetProgress.
        Assert.Equal(0.75f, title.color.a, 3);
    }

    [Fact]
    public void MissionStartsSavedTaskSpawnsBossesAndMovesOnWithProgress()
    {
        LoadMissions(true);
        PlayerPrefs.SetInt("difficulty", 10);
        PlayerPrefs.SetInt("Mission_M0_progress", 1); // after Awake's reset, read by Start
        missions[0].generate = true;
        Host.Frame();
        Mission mission = missions[0];
        // With generate on, a third task of type Eat and count 3 is appended after the two preset
        // tasks.
        Assert.Equal((TaskType.Eat, 3), (mission.tasks[2].type, mission.tasks[2].count));
        // The saved value 1 resumes the mission at the task titled "Second".
        Assert.Equal(1, mission.currentTask);
        Assert.Equal("Second", title.text);
        List<Vector3> bosses = Bosses();
        Assert.Equal(5, bosses.Distinct().Count());
        // Five bosses stand on five distinct points out of the six spawns.
        Assert.All(bosses, p => Assert.Contains(p, spawns.Select(s => s.position)));

        // "Second" needs 2 and its progress was reset to 0. The first Eat of 1 is accepted, but
        // the mission stays on task 1.
        Assert.True(Mission.Progress(TaskType.Eat, 1));
        Assert.Equal(1, mission.currentTask);
        Assert.True(Mission.Progress(TaskType.Eat, 1));
        Assert.Equal(2, mission.currentTask);
        Assert.Equal(2, PlayerPrefs.GetInt("Mission_M0_progress"));
        // The second Eat completes the task, so the mission moves to index 2, saves 2 and shows
        // the generated task's title.
        Assert.Equal("Eat", title.text);
    }

    [Fact]
    public void OtherTaskTypeIsRefusedAndFinishingLastTaskStartsMissionOver()
    {
        LoadMissions(true);
        Host.Frame();
        // This Eat of 1 completes task 0 (count 1), so the mission is now on task 1.
        Mission.Progress(TaskType.Eat, 1);
        // A type that does not match the current task returns false and adds nothing.
        Assert.False(Mission.Progress(TaskType.None, 1));
        Assert.Equal(0, missions[0].tasks[1].progress);

        // Eat 2 finishes the last of the two tasks. The mission then starts over: index 0,
        // progress cleared, saved value 0, object still active and the first title shown.
        Assert.True(Mission.Progress(TaskType.Eat, 2));
        Assert.Equal(0, missions[0].currentTask);
        Assert.Equal(0, missions[0].tasks[1].progress);
        Assert.Equal(0, PlayerPrefs.GetInt("Mission_M0_progress", -1));
        Assert.True(missions[0].gameObject.activeSelf);
        Assert.Equal("First", title.text);
    }

    [Fact]
    public void RestartClearsSavedTaskAndResetGoesBackToFirstTask()
    {
        LoadMissions(true);
        Host.Frame();
        Mission.Progress(TaskType.Eat, 1);
        // The first call finishes task 0 and the second brings "Second" to 1 of 2, leaving
        // currentTask at 1.
        Mission.Progress(TaskType.Eat, 1);
        // Restart only clears the saved value. The in-memory task index stays 1.
        manager.Restart();
        Assert.Equal(0, PlayerPrefs.GetInt("Mission_M0_progress", -1));
        Assert.Equal(1, missions[0].currentTask);

        // Reset returns to task 0 and zeroes progress on both tasks.
        manager.Reset();
        Assert.Equal(0, missions[0].currentTask);
        Assert.Equal(0, missions[0].tasks[0].progress);
        Assert.Equal(0, missions[0].tasks[1].progress);
        Assert.Equal("First", title.text);
    }

    /// <summary>
    /// Builds one item group named "Rocks" over three points at x 0 to 2, z 5, each tilted 30°
    /// about x. It uses a rock prefab tagged "rock" and either a given container or none. Both
    /// results are assigned inside the callback.
    /// </summary>
    static GamePrefabs LoadGroup(string tag, bool withContainer, bool randomYRotation, out Transform points)
    {
        GamePrefabs prefabs = null;
        Transform made = null;
        Host.Load(() =>
        {
            GameObject rock = Host.Prefab(new GameObject("Rock"));
            rock.tag = "rock";
            made = new GameObject("Points").transform;
            for (int i = 0; i < 3; i++)
            {
                Transform point = new GameObject("P" + i).transform;
                point.SetPositionAndRotation(new Vector3(i, 0, 5), Quaternion.Euler(30, 0, 0));
                point.parent = made;
            }
            prefabs = new GameObject("Prefabs").AddComponent<GamePrefabs>();
            prefabs.items = new[]
            {
                new GamePrefabs.GameItem { name = "Rocks", tag = tag, items = new[] { rock }, pointsContainer = made, randomYRotation = randomYRotation, container = withContainer ? new GameObject("Given").transform : null }
            };
        });
        // A lambda cannot capture an out parameter, so the callback fills a local that is copied
        // out after Host.Load returns.
        points = made;
        return prefabs;
    }

    [Fact]
    public void AwakeSpawnsAnItemAtEveryPointUnderANewContainer()
    {
        // With no container given, a "Rocks" container is created under the GamePrefabs object.
        // The non-empty tag "stone" replaces the prefab tag on each copy.
        GamePrefabs prefabs = LoadGroup("stone", false, true, out Transform points);
        Transform container = prefabs.items[0].container;
        Assert.Equal("Rocks", container.name);
        Assert.Same(prefabs.transform, container.parent);
        Assert.Equal(3, container.childCount);
        for (int i = 0; i < 3; i++)
        {
            Transform item = container.GetChild(i);
            // Unity's == on Vector3 compares approximately, so float noise in the placement does
            // not fail the check.
            Assert.True(item.position == points.GetChild(i).position);
            Assert.Equal("stone", item.gameObject.tag);
            // Random Y rotation is on. Each item stands upright (its up matches world up to 2
            // decimals) even though the points are tilted 30°.
            Assert.Equal(0f, Vector3.Angle(item.up, Vector3.up), 2);
        }
    }

    [Fact]
    public void SpawnUsesGivenContainerPointRotationAndPrefabTagWhenTagIsEmpty()
    {
        // An empty tag keeps the prefab's own "rock" tag. The items go into the given container,
        // so nothing is added under GamePrefabs.
        GamePrefabs prefabs = LoadGroup("", true, false, out Transform points);
        Transform container = prefabs.items[0].container;
        Assert.Equal("Given", container.name);
        Assert.Equal(0, prefabs.transform.childCount);
        Assert.Equal(3, container.childCount);
        for (int i = 0; i < 3; i++)
        {
            Transform item = container.GetChild(i);
            // With random Y rotation off, each item takes its point's exact rotation.
            Assert.True(item.rotation == points.GetChild(i).rotation);
            Assert.Equal("rock", item.gameObject.tag);
        }
    }
}
