/*
 * Keeps one shared copy of the player's save data and stores it as a serialised, AES-encrypted
 * file under the app's persistent data path. The first Instance access builds the manager and runs
 * Init. A missing file is first written from fresh content. The file is then read, and upgraded
 * through the version chain when the version stored in PlayerPrefs is older. Init then hooks the
 * day-change and energy events and checks for a new login day. Energy, levels, vehicles,
 * interiors, sign-in and daily tasks all live in that one content object, and most mutators call
 * SaveData at once, rewriting the whole file.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

using System.Linq;

using System.IO;

using CitySimulation;



/// <summary>

/// 单例模式的例子

/// </summary>

public class SaveDataManager

{

    public delegate void OnLoginDayChangeEventHandle();

    public delegate void SaveDataEventHandle();



    public const string SaveDataVersionKeyOfPlayerPrefs = "SaveDataVersion";

    /// <summary>
    /// Path of the single save file; SaveData rewrites it whole and ReadDataTo reads it whole.
    /// </summary>
    public static string PATH_DATA = Application.persistentDataPath + "/SAVE.dat";

    /// <summary>
    /// Every save and read passes this and AES_IV to AesEncryptTools, so a file can only be read
    /// back with the same pair it was written with.
    /// </summary>
    public const string AES_KEY = "YOUR_AES_KEY_BASE64";

    public const string AES_IV = "YOUR_AES_IV_BASE64";



    private static SaveDataManager _instance = null;

    private static readonly object _lock = new object();

    /// <summary>
    /// Set by CreateData, ReadData and the upgrade path, and briefly by CreateNextVersionData
    /// before its copy runs.
    /// </summary>
    private DataVersion10.SaveDataContent _curDataContent = null;

    public DataVersion10.SaveDataContent Data

    {

        get { return _curDataContent; }

        private set { _curDataContent = value; }



    }

    /// <summary>
    /// The methods below compare against SaveDataVersion.Version10 directly rather than this
    /// constant, so both must move together.
    /// </summary>
    public const SaveDataVersion Version = SaveDataVersion.Version10;

    /// <summary>
    /// Double-checked lock: the unlocked test skips locking once built. _instance is assigned
    /// before Init runs, so code reached from Init that reads Instance on the same thread gets this
    /// object instead of building another.
    /// </summary>
    public static SaveDataManager Instance

    {

        get

        {

            if (_instance == null)

            {

                lock (_lock)

                {

                    if (_instance == null)

                    {

                        _instance = new SaveDataManager();

                        _instance.Init();

                    }

                }

            }

            return _instance;

        }

    }

    /// <summary>
    /// Each call subscribes the handlers again, so a second call would run them twice per event.
    /// Init calls it before TryRefreshLoginInfo, so the day-change handlers already hear the first
    /// check.
    /// </summary>
    public void AddEvent()

    {

        OnLoginDayChangeEvent += TaskManager.RefreshTask;

        OnLoginDayChangeEvent += PlayerPrefsTools.RefreshAdTimes;

        EnergyReduceEvent += WhenEnergyReduce;

    }



    /// <summary>
    /// Deserialises the file as the content type of the given version; a version without a case
    /// returns null.
    /// </summary>
    private object ReadLocalData(SaveDataVersion localVersion)

    {



        switch (localVersion)

        {

            case SaveDataVersion.Version0:



                return ReadDataTo<DataVersion0.SaveDataContent>();

            case SaveDataVersion.Version10:



                return ReadDataTo<DataVersion10.SaveDataContent>();



            default:

                return null;

        }

    }



    /// <summary>
    /// Moves one version step per recursive call until Version10, which returns the data as is.
    /// Example: Version0 data becomes Version10 content through CreateNextVersionData, and the next
    /// call returns it. Each new case must set nextTargetVersion to a later version or the
    /// recursion never ends.
    /// </summary>
    private object UpdateDataFrom(object data, SaveDataVersion localVersion)

    {





        if (localVersion == SaveDataVersion.Version10)

        {



            return data;

        }

        object newData = null;

        SaveDataVersion nextTargetVersion = SaveDataVersion.VersionNone;

        switch (localVersion)

        {

            case SaveDataVersion.Version0:

                newData = CreateNextVersionData<DataVersion0.SaveDataContent, DataVersion10.SaveDataContent>(data as DataVersion0.SaveDataContent);

                nextTargetVersion = SaveDataVersion.Version10;

                break;

            case SaveDataVersion.Version10:



                break;

            default:

                // A version this build does not know, e.g. one written by a later build, is read
                // as the current one.
                newData = ReadDataTo<DataVersion10.SaveDataContent>();

                nextTargetVersion = SaveDataVersion.Version10;

                break;



        }

        return UpdateDataFrom(newData, nextTargetVersion);

    }



    /// <summary>
    /// Same version: plain read. Otherwise: read as the stored version, upgrade, publish as Data,
    /// record Version10 and rewrite the file in the new format.
    /// </summary>
    private void ReadTryUpdateSaveData()

    {

        if (!NeedUpdateSaveDataVersion)

        {

            Debug.Log("存档版本一致,版本号：" + SaveDataVersion.Version10);

            ReadData();

            return;

        }

        Debug.Log("升级存档...本地版本：" + LocalSaveDataVersion + "      到.....目标版本:" + SaveDataVersion.Version10);

        object localData = ReadLocalData(LocalSaveDataVersion);

        object newData = UpdateDataFrom(localData, LocalSaveDataVersion);

        Data = newData as DataVersion10.SaveDataContent;

        // From here LocalSaveDataVersion reports Version10, so the next launch takes the
        // plain-read path.
        RecordSaveDateVersion(SaveDataVersion.Version10);

        SaveData();

    }



    /// <summary>
    /// TnewData must derive from ToldData and copy itself from it through ICopyData, so one call
    /// turns old content into the next version's content.
    /// </summary>
    private TnewData CreateNextVersionData<ToldData, TnewData>(ToldData lastData) where TnewData : ICopyData<ToldData>, ToldData, new()

    {

        TnewData newData = new TnewData();

        // Published before the copy, as CreateData does: the copy loads the content tables, whose
        // reads start GameConfig's initialisers, and those read Data.
        Data = newData as DataVersion10.SaveDataContent;

        newData.CopyData(lastData);

        return newData;

    }



    private void ReadData()

    {

        Data = ReadDataTo<DataVersion10.SaveDataContent>();

    }



    /// <summary>
    /// First-launch content: InitDataContent fills its defaults, and it is recorded as Version10
    /// and written so the read that follows in Init finds a file.
    /// </summary>
    private void CreateData()

    {

        Data = new DataVersion10.SaveDataContent();

        Data.InitDataContent();

        RecordSaveDateVersion(SaveDataVersion.Version10);

        SaveData();

    }

    public void Build()

    {

    }

    /// <summary>
    /// The file must exist before ReadTryUpdateSaveData runs; on a first launch the content just
    /// written is read straight back.
    /// </summary>
    private void Init()

    {

        if (!File.Exists(PATH_DATA))

        {

            CreateData();

        }

        ReadTryUpdateSaveData();

        AddEvent();

        TryRefreshLoginInfo();

    }

    /// <summary>
    /// Serialises the whole Data object, encrypts it and replaces the file, so one call persists
    /// every change made since the last save.
    /// </summary>
    private void SaveData()

    {

        byte[] bytes = DatFileTools.Object2Bytes(Data);

        bytes = AesEncryptTools.AesEncrypt(bytes, AES_KEY, AES_IV);

        DatFileTools.SaveToDat(PATH_DATA, bytes);

    }

    /// <summary>
    /// Reverse of SaveData: read, decrypt, deserialise and cast to T; the cast throws if the file
    /// holds another type.
    /// </summary>
    private T ReadDataTo<T>()

        where T : new()

    {

        T data = new T();

        byte[] bytes = DatFileTools.ReadFormDat(PATH_DATA);

        bytes = AesEncryptTools.AesDecrypt(bytes, AES_KEY, AES_IV);

        data = (T)DatFileTools.Bytes2Object(bytes);

        return data;

    }



    /// <summary>
    /// Goes through Instance, so if no manager exists yet it is built and loaded before the save.
    /// </summary>
    public static void SaveDateInEditor()

    {

        Debug.Log("保存存档成功");

        Instance.SaveData();

    }

    /// <summary>
    /// Drops the static reference; the next Instance access builds a new manager and reruns Init,
    /// reloading from the file. Handlers subscribed on the old object stay on it.
    /// </summary>
    public void SetNull()

    {

        _instance = null;

    }



    #region 存档版本管理



    /// <summary>
    /// When the key is absent it defaults to 10, so a missing record reads the same as a stored 10.
    /// Any stored int is cast without a range check, and an unknown value takes UpdateDataFrom's
    /// default branch.
    /// </summary>
    private static SaveDataVersion LocalSaveDataVersion

    {

        get

        {

            int defaultVersion = 10;

            int saveDataVersion = PlayerPrefs.GetInt(SaveDataVersionKeyOfPlayerPrefs, defaultVersion);

            return (SaveDataVersion)saveDataVersion;

        }

    }

    private bool NeedUpdateSaveDataVersion

    {

        get

        {



            return LocalSaveDataVersion != SaveDataVersion.Version10;



        }

    }



    /// <summary>
    /// PlayerPrefs.Save writes the record to disk at once instead of waiting for the app to quit
    /// normally.
    /// </summary>
    private static void RecordSaveDateVersion(SaveDataVersion saveDataVersion)

    {

        PlayerPrefs.SetInt(SaveDataVersionKeyOfPlayerPrefs, (int)(saveDataVersion));

        PlayerPrefs.Save();

    }



    #endregion



    #region 登陆日期更迭



    // 当刷新登陆数据之后 会通知外界

    public event OnLoginDayChangeEventHandle OnLoginDayChangeEvent;

    // 刷新登陆数据

    // 当跨越天数的时候会回调,通知外界,目前主要用于 广告次数的重置

    public void TryRefreshLoginInfo()

    {

        // Runs only on the first check of a new calendar day. The day-change event fires while
        // Data.LoginTime still holds the earlier day; UpdateLoginDay then stores today and saves,
        // so the record check below receives today's date.
        if (!Data.LoginTime.IsSameDay(DateTime.Today))

        {

            // 通知外界广告次数需要刷新

            if (OnLoginDayChangeEvent != null)

				OnLoginDayChangeEvent();

            UpdateLoginDay();



            // Saved again only when the record reports a change, since UpdateLoginDay has already
            // saved the new day.
            bool needRefresh = Data.LoginRecord.CheckRecordNeedRefrsh(Data.LoginTime);

            if (needRefresh)

            {

                SaveData();

            }

        }

    }

    private void UpdateLoginDay()

    {

        Data.LoginTime = DateTime.Today;

        SaveData();

    }

    //昨日是否有登录

    public bool YesterDayHadLogin

    {

        get

        {

            // Applies any day change to the login record before it is read.
            TryRefreshLoginInfo();

            return Data.LoginRecord.YesterdayHadLogin;

        }

    }



    public DateTime FirstLoginTime

    {

        get

        {

            return Data.FirstLoginTime;

        }

    }

    #endregion



    #region ---体力------

    /// <summary>
    /// Raised by EnergyPlusOrMinus and SetEnergy after the new value is written.
    /// </summary>
    public event OnValueChangeEventHandle OnEnergyValueChangeEvent;

    /// <summary>
    /// Raised only for negative changes through EnergyPlusOrMinus; AddEvent subscribes
    /// WhenEnergyReduce to it.
    /// </summary>
    public event OnValueChangeEventHandle EnergyReduceEvent;

    // Energy before the last change, so WhenEnergyReduce can tell a reduction from full.
    private int _energyBeforeChange;



    public int Energy

    {

        get

        {

            return Data.Energy;

        }

    }

    /// <summary>
    /// A result below zero changes nothing and returns false; there is no upper limit here.
    /// Example: Energy 3 with count -5 gives -2, so false; with count -2 it becomes 1 and both
    /// events fire.
    /// </summary>
    public bool EnergyPlusOrMinus(int count)

    {

        int currentEnergy = Data.Energy;

        currentEnergy += count;

        if (currentEnergy < 0)

        {

            return false;



        }

        // Stored before the write so WhenEnergyReduce, raised below, can compare old and new
        // values.
        _energyBeforeChange = Data.Energy;

        Data.Energy = currentEnergy;



        if (OnEnergyValueChangeEvent != null)

            OnEnergyValueChangeEvent();

        if (count < 0 && EnergyReduceEvent != null)

            EnergyReduceEvent();

        return true;

    }

    /// <summary>
    /// Raises only the change event and only when the value differs; it neither updates
    /// _energyBeforeChange nor raises the reduce event.
    /// </summary>
    private void SetEnergy(int value)

    {

        if (value != Energy)

        {

            Data.Energy = value;



            if (OnEnergyValueChangeEvent != null)

                OnEnergyValueChangeEvent();

        }

    }





    // 回复体力的计算方法 

    public void CheckEnergyRecovery()

    {



        System.DateTime lastTime = Data.LastRecoveryEnergyTime;

        int spendTimeSec = UtilsTools.CalculTimeSpanSec(lastTime, DateTime.Now);



        // One point per 300 seconds since LastRecoveryEnergyTime, capped at 10. Example: Energy 4
        // and 700 s give 2 points, so Energy becomes 6.
        int recoveryCount = spendTimeSec / 300;

        int futureEnergy = Energy + recoveryCount;



        // At the cap, Max keeps an Energy already above 10 and the timer restarts from now.
        // Example: Energy 8 and 1000 s give 11, so Energy is set to 10.
        if (futureEnergy >= 10)

        {

            futureEnergy = Mathf.Max(Energy, 10);

            SetEnergy(futureEnergy);

            Data.LastRecoveryEnergyTime = System.DateTime.Now;





            SaveData();



        }

        else

        {

            EnergyPlusOrMinus(recoveryCount);



            // The timestamp moves ahead by whole intervals rather than to now, so leftover seconds
            // still count. Example: 700 s elapsed moves it 600 s, keeping 100 s toward the next
            // point.
            int timeStampSec = (int)UtilsTools.ConvertDateTimeToTimeStamp(lastTime);

            timeStampSec += recoveryCount * 300;



            lastTime = UtilsTools.TimeSpanToDateTime(timeStampSec);

            Data.LastRecoveryEnergyTime = lastTime;

            SaveData();



        }



    }

    //尝试获取下一点体力恢复的倒数时间

    public bool TryGetNextRecoveryEnergyCutDownTime(out int cutDown)

    {

        // The 10 cap and 300-second interval also appear as literals in CheckEnergyRecovery,
        // IsEnergyFull and WhenEnergyReduce, so they must change together.
        cutDown = 0;

        if (Energy >= 10)

        {



            return false;

        }

        int spendTimeSec = UtilsTools.CalculTimeSpanSec(Data.LastRecoveryEnergyTime, DateTime.Now);



        // Seconds left in the current interval. Example: 120 s elapsed gives 180. Past 300 the
        // pending points are applied through CheckEnergyRecovery and 0 is returned; exactly 300
        // returns 0 without applying them.
        cutDown = 300 - spendTimeSec;

        if (cutDown < 0)

        {

            cutDown = 0;

            CheckEnergyRecovery();



        }

        return true;

    }

    //获取体力是否已满

    public bool IsEnergyFull

    {

        get

        {

            // WhenEnergyReduce starts the recovery timer only on a drop from 10 or more to below
            // it, so spending while already below keeps the running timer.
            return Data.Energy >= 10 ? true : false;



        }

    }

    //体力减少时调用

    private void WhenEnergyReduce()

    {

        //扣除体力，体力从满值减少，开始计算恢复时间

        if (Energy < 10 && _energyBeforeChange >= 10)

            Data.LastRecoveryEnergyTime = System.DateTime.Now;

    }

    #endregion



    #region 关卡相关保存管理



    /// <summary>
    /// GameConfig's pass and unlock counters for the level's type rise on every call, even for a
    /// level already passed, and other types change no counter. The level is then marked passed and
    /// each listed id unlocked, with one save for all.
    /// </summary>
    public void UnlockNextLevel(int currentLevel, List<int> unclockLevel)

    {

        //关卡通过数通过关卡类型选择更改

        switch (UtilsTools.FindLevelContent(currentLevel).LevelType)

        {

            case LevelContent.LevelTypes.Normal:

                GameConfig.NormalPassLevelCounts++;

                 GameConfig.NormalUnlockLevelCounts++;



                break;

            case LevelContent.LevelTypes.OffRoad:

                GameConfig.OffRoadPassLevelCounts++;

                 GameConfig.OffRoadUnlockLevelCounts++;



                break;

        }





        Data.LevelDatas[currentLevel].IsPass = true;

        foreach (var item in unclockLevel)

        {



            Data.LevelDatas[item].IsUnlock = true;



        }

        SaveData();

    }



    public void UnlockAllLevel()

    {



        foreach (var item in Data.LevelDatas)

        {

            item.Value.IsUnlock = true;

        }

        SaveData();



    }

    /// <summary>
    /// min inclusive, max exclusive, counted by position in LevelDatas' enumeration order, not by
    /// level id. Example: (0, 3) unlocks the first three entries.
    /// </summary>
    public void UnlockLevel(int min, int max)

    {



        for (int i = min; i < max; i++)

        {

            Data.LevelDatas.ElementAt(i).Value.IsUnlock = true;

        }

        SaveData();



    }

    /// <summary>
    /// Same positional range as UnlockLevel, setting IsPass instead.
    /// </summary>
    public void PassLevel(int min, int max)

    {



        for (int i = min; i < max; i++)

        {

            Data.LevelDatas.ElementAt(i).Value.IsPass = true;

        }

        SaveData();



    }



	//完成展示关卡动画

	public void FinishShowUnlockAnim(int currentLevel)

	{

		Data.LevelDatas[currentLevel].IsShowUnlockAnim = true;

		SaveData();

	}

    /// <summary>

    /// 通关时间，如果小于上次通关记录，则返回true，并记录

    /// </summary>

    /// <param name="currentLevel"></param>

    /// <param name="spendTime"></param>

    /// <returns></returns>

    public bool IsBestTime(int currentLevel, float spendTime)

    {

        // A stored 0 means no record yet, so any time is taken. Example: stored 42.5 and spendTime
        // 40 records 40 and returns true. Nothing is saved here; the change reaches the file with
        // the next SaveData call.
        if (spendTime < Data.LevelDatas[currentLevel].SpendingTimeForPass || Data.LevelDatas[currentLevel].SpendingTimeForPass == 0)

        {



            Data.LevelDatas[currentLevel].SpendingTimeForPass = spendTime;

            return true;



        }

        return false;



    }

    /// <summary>
    /// Overwrites without comparing, then saves.
    /// </summary>
    public void SetBestTime(int currentLevel, float spendTime)

    {

        Data.LevelDatas[currentLevel].SpendingTimeForPass = spendTime;

        SaveData();

    }

    public float GetBestTime(int currentLevel)

    {

        return Data.LevelDatas[currentLevel].SpendingTimeForPass;

    }

    public void PassLevel(int currentLevel)

    {

        Data.LevelDatas[currentLevel].IsPass = true;

        SaveData();

    }



    #endregion



    #region 关卡 获取类函数

    public int GetPassLevelPerChapterCounts(LevelContent.LevelTypes levelTypes, int chapter)

    {

        int count = 0;

        // FindLevelContent is called for every entry, and again for the chapter only when the type
        // matches; only levels present in LevelDatas are counted.
        count = Data.LevelDatas.Where((x) => UtilsTools.FindLevelContent(x.Key).LevelType == levelTypes

                                            && (UtilsTools.FindLevelContent(x.Key).Chapter == chapter) && x.Value.IsPass)

                               .Count();

        return count;

    }



    public int GetUnPassLevelPerChapterCounts(LevelContent.LevelTypes levelTypes, int chapter)

    {

        int count = 0;

        // Same filter as above, counting levels not yet passed.
        count = Data.LevelDatas.Where((x) => UtilsTools.FindLevelContent(x.Key).LevelType == levelTypes

                                            && (UtilsTools.FindLevelContent(x.Key).Chapter == chapter) && !x.Value.IsPass)

                               .Count();

        return count;

    }



    public int GetPassLevelCounts(LevelContent.LevelTypes levelTypes)

    {

        int count = 0;

        count = Data.LevelDatas.Where((x) => UtilsTools.FindLevelContent(x.Key).LevelType == levelTypes)

                               .Where((x) => x.Value.IsPass)

                               .Count();

        return count;

    }



    public int GetUnlockLevelCounts(LevelContent.LevelTypes levelTypes)

    {

        int count = 0;

        count = Data.LevelDatas.Where((x) => UtilsTools.FindLevelContent(x.Key).LevelType == levelTypes)

                                .Where((x) => x.Value.IsUnlock)

                                .Count();

        return count;

    }



    /// <summary>
    /// Returns the highest unlocked level id of the type, not the one unlocked most recently.
    /// Returns 0 when the content table has no level of that type or none of them is unlocked.
    /// </summary>
    public int LastUnlockLevel(LevelContent.LevelTypes levelTypes)

    {

        List<int> allLevelInType = ContentManager.Instance.DicLevelContents.Where((x) => x.Value.LevelType == levelTypes).Select((x) => x.Key).ToList();

        if (allLevelInType.Count == 0)

            return 0;

        List<int> unlockLevel = Data.LevelDatas.Where((kv) => kv.Value.IsUnlock == true).

                                                Select((kv) => kv.Key).ToList();

        unlockLevel = allLevelInType.Intersect(unlockLevel).ToList();

        if (unlockLevel.Count == 0)

            return 0;



        int maxUnlockLevel = unlockLevel.Max();



        return maxUnlockLevel;



    }



    #endregion



    #region 车辆管理



    /// <summary>
    /// No upper bound here; VehicleCanUpdate checks only the impact-times and game-times levels.
    /// </summary>
    public void UpdateSpeed(VehicleManager.Vehicles vehicle)

    {

        Data.VehicleSaveDatas[vehicle].SpeedLevel++;

        SaveData();



    }





    public void UpdateControl(VehicleManager.Vehicles vehicle)

    {

        Data.VehicleSaveDatas[vehicle].ControlLevel++;

        SaveData();



    }



    public void UpgradeImpactTimes(VehicleManager.Vehicles vehicle)

    {



        Data.VehicleSaveDatas[vehicle].ImpactTimesLevel++;

        SaveData();



    }

    public void UpgradeIncreaseGameTimes(VehicleManager.Vehicles vehicle)

    {

        Data.VehicleSaveDatas[vehicle].IncreaseGameTimesLevel++;

        SaveData();



    }



    public bool IsVehicleOwn(VehicleManager.Vehicles vehicle)

    {



        return Data.VehicleSaveDatas[vehicle].IsUnlock;



    }



    public void OwnVehicle(VehicleManager.Vehicles vehicle)

    {

        Data.VehicleSaveDatas[vehicle].IsUnlock = true;

        SaveData();



    }



    public void OwnAllVehicle()

    {



        foreach (var item in Data.VehicleSaveDatas)

        {



            item.Value.IsUnlock = true;



        }

        SaveData();



    }



    /// <summary>
    /// A level is maxed when it equals the last index of the content list. Example: four
    /// ImpactTimes entries allow levels 0 to 3, so level 3 returns false. Only equality is tested.
    /// </summary>
    public bool VehicleCanUpdate(VehicleManager.Vehicles vehicle, bool isUpgradeImpact)

    {

        if (isUpgradeImpact)

        {

            if (Data.VehicleSaveDatas[vehicle].ImpactTimesLevel == ContentManager.Instance.DicVehicleContents[(int)vehicle].ImpactTimes.Count - 1)

            {



                return false;



            }





        }

        else

        {

            if (Data.VehicleSaveDatas[vehicle].IncreaseGameTimesLevel ==

                ContentManager.Instance.DicVehicleContents[(int)vehicle].IncreaseGameTimes.Count - 1)

                return false;

        }

        return true;

    }



    //拥有汽车的数量

    public int OwnVehicleNums()

    {



        return Data.VehicleSaveDatas.Where(x => x.Value.IsUnlock == true).Count();



    }



    //是不是拥有满足VehicleLevel等级的车辆，如果有则返回true;



    public bool HaveCertainVehicleLevels(List<VehicleContent.VehicleLevels> vehicleLevels)

    {

        // Owned vehicles' levels come from VehicleManager.Instance.DicVehicleData. Returns true on
        // the first match and false when nothing matches or the list is empty.
        List<VehicleManager.Vehicles> ownVehicles = Data.VehicleSaveDatas.Where(x => x.Value.IsUnlock == true).Select(x => x.Key).ToList();

        List<VehicleContent.VehicleLevels> hadVehicleLevels = new List<VehicleContent.VehicleLevels>();

        for (int i = 0; i < ownVehicles.Count; i++)

        {

            VehicleContent.VehicleLevels level = VehicleManager.Instance.DicVehicleData[ownVehicles[i]].VehicleLevel;



            if (vehicleLevels.Contains(level))

                return true;

        }

        return false;



    }



    /// <summary>

    /// 获得满足VehicleTypes类型最牛的领车

    /// </summary>

    /// <param name="vehicleTypes"></param>

    ///  <returns></returns>

    public VehicleManager.Vehicles GetBestVehicle(VehicleContent.VehicleTypes vehicleTypes)

    {

        // Best means the highest enum value among owned vehicles of the type. With none owned,
        // NOLIMIT falls back to FreeLife and ORV to HeavyKnight, and any other type logs and
        // returns FreeLife.
        List<int> ownVehicles = Data.VehicleSaveDatas.Where(x => x.Value.IsUnlock == true).Select(x => (int)x.Key).ToList();

        List<int> typeVehicles = ContentManager.Instance.DicVehicleContents.Where(x => x.Value.VehicleType == vehicleTypes).Select(x => x.Key).ToList();



        List<int> bestVehicle = ownVehicles.Intersect(typeVehicles).ToList();

        if (bestVehicle.Count > 0)

        {

            return (VehicleManager.Vehicles)bestVehicle.Max();



        }



        else

        {

            if (vehicleTypes == VehicleContent.VehicleTypes.NOLIMIT)

            {



                return VehicleManager.Vehicles.FreeLife;

            }

            else if (vehicleTypes == VehicleContent.VehicleTypes.ORV)

            {

                return VehicleManager.Vehicles.HeavyKnight;

            }

        }

        Debug.Log("other");



        return VehicleManager.Vehicles.FreeLife;



    }



    //当达到 解锁等级的时候解锁

    public void UnlockLevelVehicle(int levelId)

    {



        // Walks by index with ElementAt and matches the vehicle content's BuyCost against levelId;
        // entries already true are skipped, and each newly unlocked vehicle triggers its own save.
        for (int i = 0; i < Instance.Data.DicVehicleUnlockByPassLevel.Count; i++)

        {

            var item = Instance.Data.DicVehicleUnlockByPassLevel.ElementAt(i);

            if (!item.Value)

            {

                if (UtilsTools.FindVehicleContent((int)item.Key).BuyCost == levelId)

                {



                    Instance.Data.DicVehicleUnlockByPassLevel[item.Key] = true;

                    SaveData();

                }

            }

        }



    }



    #endregion



    #region 内装管理



    public void InteriorBuy(int interiorId)

    {



        Data.InteriorSaveDatas[interiorId].IsUnlock = true;

        SaveData();

    }





    public void InteriorEquip(InteriorContent.InteriorType interiorType, int seriousNums)

    {

        // One series number per interior type; equipping replaces the earlier value for that type.
        Data.CurrentInteriors[interiorType] = seriousNums;

        SaveData();

    }





    #endregion



    #region 签到相关

    public int GetTotalSignInDay

    {

        // Stored count plus one. Example: no sign-in yet gives 1.
        get { return Data.SignInData.TotalSignInDay + 1; }

    }

    public bool CanSignInCurDay()

    {

        // A count of 0 allows signing in without a date check.
        if (Data.SignInData.TotalSignInDay == 0)

            return true;



        // True only when today is later than the stored day. SignInCurDay stores DateTime.Today,
        // so a second sign-in on the same day compares equal and is refused.
        int result = DateTime.Compare(DateTime.Today, Data.SignInData.CurSignInDay);

        if (result > 0)

        {

            return true;

        }



        return false;

    }

    /// <summary>
    /// Does not check CanSignInCurDay itself.
    /// </summary>
    public void SignInCurDay()

    {

        Data.SignInData.TotalSignInDay++;

        Data.SignInData.CurSignInDay = DateTime.Today;



        SaveData();

    }

    #endregion



    #region 任务

    /// <summary>
    /// Replaces the whole task list: it is cleared, each id gets fresh state, and one save follows.
    /// </summary>
    public void SetDailyTask(int[] Ids)

    {

        Data.DailyTasks.Clear();

        for (int i = 0; i < Ids.Length; i++)

        {

            DataVersion10.DailyTaskData data = new DataVersion10.DailyTaskData();

            data.TaskComplete = false;

            data.TaskCompleteTimes = 0;

            data.IsGetReward = false;

            Data.DailyTasks.Add(Ids[i], data);

        }

        SaveData();

    }

    /// <summary>
    /// Adds to the running total, saves and returns the new total. Example: 2 plus 1.5 returns 3.5.
    /// </summary>
    public float AddTaskCompleteTimes(int id, float count)

    {

        Data.DailyTasks[id].TaskCompleteTimes += count;

        SaveData();

        return Data.DailyTasks[id].TaskCompleteTimes;

    }



    public void TaskComplete(int id)

    {

        Data.DailyTasks[id].TaskComplete = true;



        SaveData();

    }



    public void ClearTask()

    {

        Data.DailyTasks.Clear();

        SaveData();

    }



    /// <summary>
    /// Marks the reward taken; nothing here checks TaskComplete first.
    /// </summary>
    public void GetReward(int id)

    {

        Data.DailyTasks[id].IsGetReward = true;

        SaveData();

    }

    #endregion





}
