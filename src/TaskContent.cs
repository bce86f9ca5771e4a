/*
 * Holds one task entry read from a row of text fields, with enum fields parsed from their text and
 * the remaining fields kept as integers or as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskContent : BaseContent
{
    public enum TaskPremises
    {
        /// <summary>
        /// None = 0 marks a task with no premise, and the values after it count up from 1.
        /// </summary>
        None = 0,
        Gear,
        VehicleLevel,
        Resurrection,
        Chapter,
    };
    public enum TaskDefinitions
    {
        DriveDistance,
        Park,
        PassLevel,
    };
    public enum TaskRewardTypes { Money = 0, Energy, };

    /// <summary>
    /// TaskManager.Init offers a task only when ChapterLimit is at most the highest unlocked normal
    /// chapter minus one.
    /// </summary>
    public int ChapterLimit;
    public string Title;
    public int Content;
    public TaskPremises TaskPremise;
    public TaskDefinitions TaskDefinition;
    public VehicleContent.VehicleLevels TaskVehicleLevel;
    public int TaskLevel;
    public TransmissionGearSelector TaskGear;
    public int TaskChapter;
    public int TaskCount;
    public TaskRewardTypes TaskRewardType;
    public int Reward;

    public override void FormatTxtData(List<string> rowData)
    {
        // index starts at -1 and is pre-incremented, so fields are read in column order 0, 1, 2
        // and onward. The row needs at least 13 columns, and int.Parse throws on non-numeric text.
        int index = -1;
        Id = int.Parse(rowData[++index]);
        ChapterLimit = int.Parse(rowData[++index]);
        Title = rowData[++index];
        Content = int.Parse(rowData[++index]);
        TaskPremise = UtilsTools.ReturnEnumType<TaskPremises>(rowData[++index]);
        TaskDefinition = UtilsTools.ReturnEnumType<TaskDefinitions>(rowData[++index]);
        TaskVehicleLevel = UtilsTools.ReturnEnumType<VehicleContent.VehicleLevels>(rowData[++index]);
        TaskLevel = int.Parse(rowData[++index]);
        TaskGear = UtilsTools.ReturnEnumType<TransmissionGearSelector>(rowData[++index]);
        TaskChapter = int.Parse(rowData[++index]);
        TaskCount = int.Parse(rowData[++index]);
        TaskRewardType = UtilsTools.ReturnEnumType<TaskRewardTypes>(rowData[++index]);
        Reward = int.Parse(rowData[++index]);
    }
}
