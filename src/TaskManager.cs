/*
 * Keeps the three daily tasks. When none are saved, Init picks three distinct tasks at random from
 * those whose chapter limit qualifies and saves them. It then wraps the saved entries in DailyTask
 * objects. Build must follow Init so each task sets up its checks. RefreshTask clears the saved
 * tasks so the next Init picks new ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskManager : BaseSinglton<TaskManager>
{
    public DailyTask[] CurDailyTasks = new DailyTask[3];

    public System.Action OnLevelComplete;
    public System.Action OnParkingComplete;
    public System.Action<float> OnDriveDistanceChange;

    public override void Init()
    {
        base.Init();
        if (SaveDataManager.Instance.Data.DailyTasks.Count == 0)
        {
            int MaxChapter = UtilsTools.MaxUnlockChapter(LevelContent.LevelTypes.Normal);
            Dictionary<int, TaskContent> dicTask = ContentManager.Instance.DicTaskContents;
            // Example: with chapter 4 the highest unlocked, tasks with ChapterLimit up to 3
            // qualify.
            List<int> taskIndex = dicTask.Where(x => x.Value.ChapterLimit <= (MaxChapter - 1)).Select(x => x.Key).ToList();
            int[] selectedTasks = new int[3];
            for (int i = 0; i < 3; i++)
            {
                int index = Random.Range(0, taskIndex.Count);
                selectedTasks[i] = taskIndex[index];
                // Removing the chosen id from the pool keeps the three picks distinct.
                taskIndex.Remove(selectedTasks[i]);
            }
            SaveDataManager.Instance.SetDailyTask(selectedTasks);
        }
        for (int i = 0; i < 3; i++)
        {
            var dailyTask = SaveDataManager.Instance.Data.DailyTasks.ElementAt(i);
            CurDailyTasks[i] = new DailyTask(dailyTask.Key, dailyTask.Value);
        }
    }

    public void Test()
    {
        Debug.Log(CurDailyTasks[0].TaskID);
    }

    public override void Build()
    {
        //为每日任务设置检测
        for (int i = 0; i < CurDailyTasks.Length; i++)
        {
            CurDailyTasks[i].BuildTaskDefinition();
        }
    }

    public static void RefreshTask()
    {
        SaveDataManager.Instance.ClearTask();
    }
}
