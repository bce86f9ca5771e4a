using CitySimulation;
using DataVersion10;

/// <summary>
/// One of the day's tasks: its TaskContent row together with its saved progress. Progress is
/// counted from the TaskManager hook that matches the task's definition and stored through
/// SaveDataManager.
/// </summary>
public class DailyTask
{
    private TaskContent _taskContent;
    private DailyTaskData _data;

    public DailyTask(int taskId, DailyTaskData data)
    {
        TaskID = taskId;
        _data = data;
        _taskContent = ContentManager.Instance.DicTaskContents[taskId];
    }

    public int TaskID { get; private set; }

    /// <summary>
    /// The localised description; filled by RefreshContent.
    /// </summary>
    public string Content { get; private set; }

    /// <summary>
    /// The reward amount; filled by RefreshTaskReward.
    /// </summary>
    public int TaskReward { get; private set; }

    public TaskContent.TaskRewardTypes TaskRewardType
    {
        get { return _taskContent.TaskRewardType; }
    }

    public int TaskCompleteCount
    {
        get { return _taskContent.TaskCount; }
    }

    public float CurTaskCount
    {
        get { return _data.TaskCompleteTimes; }
    }

    public bool IsComplete
    {
        get { return _data.TaskComplete; }
    }

    public bool IsGetReward
    {
        get { return _data.IsGetReward; }
    }

    /// <summary>
    /// Hooks the task to the TaskManager event of its definition. Runs at every level build, so
    /// the handler is removed before it is added.
    /// </summary>
    public void BuildTaskDefinition()
    {
        TaskManager taskManager = BaseSinglton<TaskManager>.Instance;
        switch (_taskContent.TaskDefinition)
        {
            case TaskContent.TaskDefinitions.DriveDistance:
                taskManager.OnDriveDistanceChange -= OnDriveDistanceChange;
                taskManager.OnDriveDistanceChange += OnDriveDistanceChange;
                break;
            case TaskContent.TaskDefinitions.Park:
                taskManager.OnParkingComplete -= OnCountOneTime;
                taskManager.OnParkingComplete += OnCountOneTime;
                break;
            case TaskContent.TaskDefinitions.PassLevel:
                taskManager.OnLevelComplete -= OnCountOneTime;
                taskManager.OnLevelComplete += OnCountOneTime;
                break;
        }
    }

    public void RefreshContent()
    {
        Content = LanguageManager.Instance.GetValueToFormat(_taskContent.Content, _taskContent.TaskCount.ToString());
    }

    /// <summary>
    /// Money rewards grow with the chapter, as the shop's money packs do.
    /// </summary>
    public void RefreshTaskReward()
    {
        if (TaskRewardType == TaskContent.TaskRewardTypes.Money)
        {
            TaskReward = (int)(_taskContent.Reward * BaseSinglton<GameManager>.Instance.ChapterCoe());
        }
        else
        {
            TaskReward = _taskContent.Reward;
        }
    }

    /// <summary>
    /// Marks the reward as taken and returns the amount to pay out.
    /// </summary>
    public int GetReward()
    {
        SaveDataManager.Instance.GetReward(TaskID);
        return TaskReward;
    }

    private void OnCountOneTime()
    {
        AddProgress(1);
    }

    /// <summary>
    /// The distance driven in the level just finished, in metres.
    /// </summary>
    private void OnDriveDistanceChange(float distance)
    {
        AddProgress(distance);
    }

    private void AddProgress(float count)
    {
        if (IsComplete || !CheckPremise())
        {
            return;
        }
        float total = SaveDataManager.Instance.AddTaskCompleteTimes(TaskID, count);
        if (total >= TaskCompleteCount)
        {
            SaveDataManager.Instance.TaskComplete(TaskID);
        }
    }

    /// <summary>
    /// Whether the run that raised the hook meets the task's premise.
    /// </summary>
    private bool CheckPremise()
    {
        GameManager gameManager = BaseSinglton<GameManager>.Instance;
        switch (_taskContent.TaskPremise)
        {
            case TaskContent.TaskPremises.Gear:
                // The car comes to rest in P, so the gear it was driven in before is the one checked.
                return VehicleManager.Instance.CurGearBox.LastTransmissionGearSelector == _taskContent.TaskGear;
            case TaskContent.TaskPremises.VehicleLevel:
                return VehicleManager.Instance.DicVehicleData[gameManager.CurVehicle].VehicleLevel == _taskContent.TaskVehicleLevel;
            case TaskContent.TaskPremises.Resurrection:
                return gameManager.IsResurrected;
            case TaskContent.TaskPremises.Chapter:
                return gameManager.CurLevelContent.Chapter == _taskContent.TaskChapter;
            default:
                return true;
        }
    }
}
