/*
 * Captures the result of clearing a level and applies its rewards when constructed. It looks up
 * the level's content and chooses the first-clear or repeat reward from the saved pass flag. It
 * then adds that reward to the money total and unlocks the level's vehicle and follow-up levels.
 */
using UnityEngine;

/// <summary>
/// 游戏通关信息
/// </summary>
public class PassLevelInfo {
	/// <summary>
	/// 构造函数，初始化本关游戏的通关奖励
	/// </summary>
	/// <param name="levelId">通关关卡的Id</param>
	/// <param name="passTime">通关时间</param>
	public PassLevelInfo(int levelId,float passTime)
    {
		LevelContent passLevel=UtilsTools.FindLevelContent(levelId);

		PassTime=passTime;
        // The saved pass flag is read before the save updates below run.
        if(!SaveDataManager.Instance.Data.LevelDatas[levelId].IsPass)
        {
            PassReward = passLevel.FirstPassReward;
            IsFirstPass = true;
        }
        else
        {
			PassReward = passLevel.RePassReward;
            IsFirstPass = false;
		}
        // Every construction adds the reward, so build one instance per clear.
        PlayerPrefsTools.MoneyPlusOrMinus(PassReward);
		//更新数据：本关通关获得的交通工具存档
        SaveDataManager.Instance.UnlockLevelVehicle(levelId);
		//更新数据：解锁下一关
		SaveDataManager.Instance.UnlockNextLevel(levelId,passLevel.ListUnlockId);
	}
     
	/// <summary>
	/// 关卡通关时间
	/// </summary>
	public float PassTime {
		get;
		private set;
	}

    /// <summary>
	/// 关卡通关奖励
	/// </summary>
	public int PassReward {
		get;
		private set;
	}

    /// <summary>
    /// 是否首次通关
    /// </summary>
	public bool IsFirstPass {
		get;
		private set;
	}
}
