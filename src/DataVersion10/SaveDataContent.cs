/*
 * Version-ten save contents, which add per-level, vehicle, interior, energy, sign-in and
 * daily-task state to the version-zero login data. A new save runs InitDataContent, which sets the
 * login fields through the base and then seeds level, vehicle and interior entries from the
 * ContentManager tables and resets energy. A save upgraded from version zero goes through CopyData
 * instead, which copies fields from the older object and then seeds the same new entries without
 * resetting the login times. Seeding uses Dictionary.Add into dictionaries that start empty, so it
 * can run only once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CitySimulation;
using UnityEngine;

namespace DataVersion10
{
    [Serializable]
    public class SaveDataContent : DataVersion0.SaveDataContent,ICopyData<DataVersion0.SaveDataContent>
    {
        /// <summary>
        /// 等级数据
        /// </summary>
        public Dictionary<int, LevelData> LevelDatas = new Dictionary<int, LevelData>();

        //载具相关
        #region Vehicle
        /// <summary>
        /// 载具存档
        /// </summary>
        public Dictionary<VehicleManager.Vehicles, VehicleSaveData> VehicleSaveDatas =
            new Dictionary<VehicleManager.Vehicles, VehicleSaveData>();
        /// <summary>
        /// 载具解锁
        /// </summary>
        public Dictionary<VehicleManager.Vehicles, bool> DicVehicleUnlockByPassLevel = new Dictionary<VehicleManager.Vehicles, bool>();
        #endregion
        
        //内饰相关
        #region Interior

        /// <summary>
        /// 内饰存档
        /// </summary>
        public Dictionary<int,InteriorSaveData> InteriorSaveDatas =
            new Dictionary<int, InteriorSaveData>();

        /// <summary>
        /// 相同类型的内饰,只能存储一个
        /// </summary>
        public Dictionary<InteriorContent.InteriorType, int> CurrentInteriors =
            new Dictionary<InteriorContent.InteriorType, int>();

        #endregion

        //体力相关
        #region Energy

        /// <summary>
        /// 体力
        /// </summary>
        public int Energy;

        /// <summary>
        /// 上次刷新体力时间
        /// </summary>
        public DateTime LastRecoveryEnergyTime;

        #endregion

        //签到数据
        #region SignIn

        /// <summary>
        /// 累计签到天数
        /// </summary>
        public SignInData SignInData = new SignInData();

        #endregion

        //日常任务
        #region DailyTask
        /// <summary>
        /// 每日任务
        /// </summary>
        public Dictionary<int,DailyTaskData> DailyTasks = new Dictionary<int, DailyTaskData>();
        #endregion
        
        public override void InitDataContent()
        {
            // Base first, so the login times and record exist before the new sections are seeded.
            base.InitDataContent();
            InitOwnData();
        }

        /// <summary>
        /// Seeds only the sections this version adds; both a fresh save and an upgrade reach it, so
        /// it must leave the login fields alone.
        /// </summary>
        private void InitOwnData()
        {
            //调用此方法，代表数据初次创建,在这里进行玩家数据初始化
            Debug.Log("初始化V1_0");
            InitLevel();
            InitVehicle();
            InitInterior();
            InitEnergyTime();
        }

        private void InitLevel()
        {
            // The count comes from the level table, so a save has exactly one entry per level
            // known when it was created.
            var count = ContentManager.Instance.DicLevelContents.Count;

            for (var i = 0; i < count; i++)
            {
                var levelData = new LevelData();
                levelData.IsUnlock = false;
                levelData.IsPass = false;
                levelData.SpendingTimeForPass = 0;
                levelData.IsShowUnlockAnim = false;

                // Walks the table by position and keeps its keys; for example, level contents
                // keyed 1, 2 and 3 yield three locked, unpassed entries with zero pass time under
                // 1, 2 and 3.
                var id = ContentManager.Instance.DicLevelContents.ElementAt(i).Key;

                // Add throws on an existing key, so LevelDatas must still be empty here.
                LevelDatas.Add(id, levelData);
            }
        }

        private void InitVehicle()
        {
            foreach (var item in ContentManager.Instance.DicVehicleContents)
            {
                var vehicleSaveData = new VehicleSaveData();
                vehicleSaveData.IsUnlock = false;
                vehicleSaveData.ControlLevel = 0;
                vehicleSaveData.SpeedLevel = 0;
                vehicleSaveData.ImpactTimesLevel = 0;
                vehicleSaveData.IncreaseGameTimesLevel = 0;
                // Every vehicle content gets a locked entry with all four upgrade levels at zero,
                // its table key cast to the Vehicles enum.
                VehicleSaveDatas.Add((VehicleManager.Vehicles)item.Key, vehicleSaveData);

                // Only vehicles obtained through levels get a pass-level unlock flag; four
                // vehicles with one of them level-gated yield four save entries but a single false
                // flag.
                if (item.Value.GetWay == VehicleContent.VehicleGetWay.level)
                {
                    DicVehicleUnlockByPassLevel.Add((VehicleManager.Vehicles)item.Key, false);
                }
            }
        }

        private void InitInterior()
        {
            foreach (var item in ContentManager.Instance.DicInteriorContents)
            {
                var interiorSaveDatas = new InteriorSaveData();
                interiorSaveDatas.IsUnlock = false;
                // Every interior content gets a locked entry under its table key.
                InteriorSaveDatas.Add(item.Key, interiorSaveDatas);

                // Interiors with series number 1 become the current choice for their type.
                if (item.Value.SeriesNumber == 1)
                {
                    // The stored value is the series number, 1, not the interior's table key; two
                    // series-1 interiors of the same type would make Add throw.
                    CurrentInteriors.Add(item.Value.Type,item.Value.SeriesNumber);
                }
            }
        }

        private void InitEnergyTime()
        {
            // Recovery timing starts from 1970-01-01 rather than the creation time, with energy at
            // zero.
            LastRecoveryEnergyTime = new DateTime(1970, 1, 1);
            Energy = 0;
        }

        private void InitSignIn()
        {
            SignInData.TotalSignInDay = 0;
            SignInData.CurSignInDay = DateTime.Today;
        }

        private void InitDailyTask()
        {
            
        }

        public void CopyData(DataVersion0.SaveDataContent parent)
        {
            // Copies fields from the older save into this object first, so its login data is
            // present before seeding.
            SaveDataTool.CopyFieldFrom(parent, this);
            // Binds to this class's own InitOwnData, not the base one, so the copied login times
            // are kept while the new sections are seeded.
            InitOwnData();
        }
    }

    /// <summary>
    /// 等级数据
    /// </summary>
    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool IsUnlock;

        /// <summary>
        /// 是否通关
        /// </summary>
        public bool IsPass;

        /// <summary>
        /// 通关耗时
        /// </summary>
        public float SpendingTimeForPass;

        /// <summary>
        /// 是否显示解锁动画
        /// </summary>
        public bool IsShowUnlockAnim;
    }

    /// <summary>
    /// 载具存档数据
    /// </summary>
    [Serializable]
    public class VehicleSaveData
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool IsUnlock;

        /// <summary>
        /// 操控性等级
        /// </summary>
        public int ControlLevel;

        /// <summary>
        /// 速度等级
        /// </summary>
        public int SpeedLevel;

        /// <summary>
        /// 撞击力等级
        /// </summary>
        public int ImpactTimesLevel;

        /// <summary>
        /// 时间增加等级
        /// </summary>
        public int IncreaseGameTimesLevel;
    }

    /// <summary>
    /// 内饰存档数据
    /// </summary>
    [Serializable]
    public class InteriorSaveData
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool IsUnlock;
    }
    
    /// <summary>
    /// 签到数据
    /// </summary>
    [Serializable]
    public class SignInData
    {
        /// <summary>
        /// 累计签到天数
        /// </summary>
        public int TotalSignInDay;

        /// <summary>
        /// 当前签到时分秒为零的时间
        /// </summary>
        public DateTime CurSignInDay;
    }

    /// <summary>
    /// 日常任务数据
    /// </summary>
    [Serializable]
    public class DailyTaskData
    {
        /// <summary>
        /// 任务是否完成
        /// </summary>
        public bool TaskComplete;

        /// <summary>
        /// 任务完成进度
        /// </summary>
        public float TaskCompleteTimes;

        /// <summary>
        /// 是否已经领取了该任务的奖励
        /// </summary>
        public bool IsGetReward;
    }
}
