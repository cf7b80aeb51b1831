/*
 * Scene singleton that decides mission mode and which Mission object is active. Awake reads the
 * mode flag, then OpenRiseMission deactivates every mission, zeroes its saved and task progress
 * and activates the selected one. NextLevelMission and Reset restart the active mission from task
 * 0 through Mission.NextTask. SetProgress shows the mission name and restarts a fade on the HUD
 * label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MissionManager : MonoBehaviour
{
    private static MissionManager instance;
    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MissionManager>();
            }
            return instance;
        }
    }
    public TaskType[] availableTasks;
    public Mission currentMission;
    public Mission[] allMission;
    public int selectedMisionStack = 0;

    public Text missionName;
    public Text pauseMissionName;
    public Text anountKilledText;
    public GameObject arrow;

    public bool missionMode;
    Coroutine missionInfoFadeCoroutine;
    private void Awake()
    {
        // Only a stored 1 enables mission mode. A missing key or any other value means free play.
        missionMode = PlayerPrefs.GetInt("MissionsMode") == 1;
        if (!missionMode)
            pauseMissionName.text = "Free play";
        OpenRiseMission();
    }
    void Start()
    {
        AdsControl.Instance.lastFreeModeAds = Time.realtimeSinceStartup;
    }
    void Update()
    {

    }
    public void OpenRiseMission()
    {
        // The stored selection, default 0, is used directly as an index into allMission.
        int index = PlayerPrefs.GetInt("Riseizable_RiseAbillity_selected");
        foreach (Mission mission in allMission)
        {
            mission.gameObject.SetActive(false);
            PlayerPrefs.SetInt("Mission_" + mission.name + "_progress", 0);
            Debug.Log(mission.name + " allMission[i].name");
            for (int i = 0; i < mission.tasks.Count; i++)
            {
                mission.tasks[i].ResetProgress();
            }
        }
        // Activation comes after the loop, so only the selected mission stays active.
        allMission[index].gameObject.SetActive(true);
    }

    public void Restart()
    {
        if (missionMode)
            Mission.Instance.Restart();
    }
    public void NextLevelMission()
    {
        // Starts at task 1, but OpenRiseMission below then resets every task of every mission
        // anyway.
        for (int i = 1; i < Mission.Instance.tasks.Count; i++)
        {
            Mission.Instance.tasks[i].ResetProgress();
        }
        OpenRiseMission();
        // Setting 0 makes NextTask save 0 and activate the first task.
        Mission.Instance.currentTask = 0;
        Mission.Instance.NextTask();
    }
    public void Reset()
    {
        if (missionMode)
        {
            for (int i = 0; i < Mission.Instance.tasks.Count; i++)
            {
                Mission.Instance.tasks[i].ResetProgress();
            }
            Mission.Instance.currentTask = 0;
            Mission.Instance.NextTask();
        }
    }

    public void SetProgress(string _missionName, string _progress)
    {
       
        if (!missionMode)
            return;
        missionName.text = _missionName;
        pauseMissionName.text = _missionName;

        // Stopping the previous fade keeps two coroutines from writing the label colour at once.
        // Each call restarts at full opacity.
        if (missionInfoFadeCoroutine != null)
            StopCoroutine(missionInfoFadeCoroutine);
        missionInfoFadeCoroutine = StartCoroutine(MissionInfoFadeCoroutine());

    }

    /// <summary>
    /// Shows the label opaque for 3 seconds of scaled time, then fades alpha linearly from 1 to 0
    /// over one real second. For example, 0.25 s into the fade the alpha is 0.75. The final
    /// assignment forces exactly 0.
    /// </summary>
    IEnumerator MissionInfoFadeCoroutine()
    {
        Color color = Color.white;
        missionName.color = color;
        yield return new WaitForSeconds(3);
        float fadeTime = Time.realtimeSinceStartup;
        while (fadeTime + 1f > Time.realtimeSinceStartup)
        {
            color.a = fadeTime + 1f - Time.realtimeSinceStartup;
            missionName.color = color;
            yield return null;
        }
        color.a = 0f;
        missionName.color = color;
    }
}
