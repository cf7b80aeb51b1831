/// <summary>
/// One mission step: reach count of its type. Its title is the type's name.
/// </summary>
[System.Serializable]
public class Task
{
    public TaskType type;
    public int count;
    public int progress;
    public string title;

    public Task(TaskType type, int count)
    {
        this.type = type;
        this.count = count;
        title = type.ToString();
    }

    public void Activate()
    {
        MissionManager.Instance.SetProgress(title, progress + "/" + count);
    }

    public void ResetProgress()
    {
        progress = 0;
    }

    /// <summary>
    /// False for another type. Otherwise adds count, shows the task again and, once its count is
    /// reached, moves the mission on to the next task.
    /// </summary>
    public bool SetProgress(TaskType type, int count)
    {
        if (type != this.type)
        {
            return false;
        }

        progress += count;
        Activate();
        if (progress >= this.count)
        {
            Mission.Instance.currentTask++;
            Mission.Instance.NextTask();
        }
        return true;
    }
}
