/*
 * Holds the active mission's ordered Task list and the index of the current task, saved in
 * PlayerPrefs under a key built from the object's name. In mission mode, Start can append a
 * generated task, restores currentTask and activates that task. Bosses spawn in both modes.
 * Progress forwards progress events to the active task. NextTask saves and activates currentTask,
 * or hands over to MissionManager once the index is past the last task.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Mission : MonoBehaviour
{
    private static Mission instance;
    public static Mission Instance
    {
        get
        {
            // FindObjectOfType skips inactive objects. Looking up again when the cached mission is
            // inactive finds the one MissionManager has just activated.
            if (instance == null)
            {
                instance = FindObjectOfType<Mission>();

            }
            else if (!instance.gameObject.activeInHierarchy)
            {
                instance = FindObjectOfType<Mission>();
            }
            return instance;
        }
    }
    public bool generate;
    public static bool Progress(TaskType progressType, int count)
    {
        if (!MissionManager.Instance.missionMode)
            return false;
        // The bounds check comes first, so an index past the list returns false instead of
        // indexing out of range.
        return Instance.currentTask < Instance.tasks.Count && Instance.tasks[Instance.currentTask].SetProgress(progressType, count);
    }

    public List<Task> tasks;
    public int currentTask;
    GamePrefabs gamePrefabs;
    void Start()
    {
        if (MissionManager.Instance.missionMode)
        {
            gamePrefabs = GamePrefabs.Instance;
            
            if (generate)
            {
                Generate();
            }
            // A missing key yields 0, so a fresh mission starts at its first task.
            currentTask = PlayerPrefs.GetInt("Mission_" + name + "_progress");
            tasks[currentTask].Activate();

        }
        SpawnBosses();
    }

    public void Restart()
    {
        PlayerPrefs.SetInt("Mission_" + name + "_progress", 0);
        Debug.Log(name + " name");
    }

    void SpawnBosses()
    {
        List<Transform> spawns = new List<Transform>();
        // Places five bosses at five distinct spawn points, redrawing whenever a drawn point is
        // already used.
        for (int i = 0; i < 5; i++)
        {
            Transform t = GamePointsManager.Instance.bossSpawns.RandomItem();
            while (spawns.Contains(t))
            {
                t = GamePointsManager.Instance.bossSpawns.RandomItem();
            }
            spawns.Add(t);
            Instantiate(GamePrefabs.Instance.bosses.RandomItem(), t.position, Quaternion.identity);
        }
    }
    void Generate()
    {
        // The stored difficulty defaults to 1. The task's count argument is the truncated square
        // root, e.g. difficulty 10 gives 3.
        int lvl = PlayerPrefs.GetInt("difficulty", 1);
        TaskType lastTask = TaskType.None;
        TaskType taskType = TaskType.None;
        // Redraws until the picked type is not None.
        while (taskType == TaskType.None || taskType == lastTask)
            taskType = MissionManager.Instance.availableTasks.RandomItem();
        tasks.Add(new Task(taskType, (int)Mathf.Sqrt(lvl)));
        lastTask = taskType;


    }

    public void NextTask()
    {
        // NextTask does not advance the index itself. The caller sets currentTask, and a value
        // past the list ends the mission.
        if (currentTask >= tasks.Count)
        {
            Debug.Log("НЕЕЕ  ДДДОООЖЖЖЖННООО  БББЫЫЫТТТЬЬЬ  ");
            MissionManager.Instance.NextLevelMission();
            return;
        }
        PlayerPrefs.SetInt("Mission_" + name + "_progress", currentTask);
        tasks[currentTask].Activate();
    }
}
