/*
 * Holds one vehicle's live stats and its scene objects. On construction it copies fixed fields
 * from a VehicleContent, then reads this vehicle's upgrade levels from SaveDataManager and uses
 * them as indexes into the content's per-level tables to fill the speed, control, impact and
 * game-time values. The upgrade methods ask SaveDataManager to raise a level and then re-run the
 * matching Set method, so the cached properties follow the saved levels. Separately, it loads a
 * playable vehicle and a showroom vehicle, hides them after loading, and destroys them on request.
 */
using UnityEngine;

namespace CitySimulation
{
	using System.Collections.Generic;

	/// <summary>
	/// 单个车辆数据
	/// </summary>
	public class VehicleData
	{
		//车类型Id
		public VehicleManager.Vehicles vehicleId;
		/// <summary>
		/// 车辆游戏实例
		/// </summary>
		public GameObject VehicleObj { get;set;}

		/// <summary>
		/// 后视镜
		/// </summary>
		public GameObject RearviewMirrors;
		/// <summary>
		/// 后中摄像机
		/// </summary>
		public Camera BackMidMirror;
		/// <summary>
		/// 后左摄像机
		/// </summary>
		public Camera BackLeftMirror;
		/// <summary>
		/// 后右摄像机
		/// </summary>
		public Camera BackRightMirror;
		/// <summary>
		/// 第一人称左摄像机
		/// </summary>
		public Camera FPLeftCamera;
		/// <summary>
		/// 第一人称右摄像机
		/// </summary>
		public Camera FPRightCamera;
		/// <summary>
		/// 小车刹车灯
		/// </summary>
		public GameObject BrakeLight;

		/// <summary>
		/// 车辆名称
		/// </summary>
		public string VehicleName { get;private set; }
		/// <summary>
		/// 车辆路径
		/// </summary>
		public string VehicleObjPath;
		/// <summary>
		/// 车辆类型
		/// </summary>
		public VehicleContent.VehicleTypes VehicleType { get; set; }
		/// <summary>
		/// 车辆级别
		/// </summary>
		public VehicleContent.VehicleLevels VehicleLevel { get;set;}
		/// <summary>
		/// 展厅车辆游戏实例
		/// </summary>
		public GameObject ExhibitionVehicleObj{ get;private set;}
		/// <summary>
		/// 展厅车辆路径
		/// </summary>
		public string ExhibitionVehicleObjPath;

		/// <summary>
		/// 在展厅是否显示车辆
		/// </summary>
		public bool IsExhiInStart;

		/// <summary>
		/// 展厅显示顺序
		/// </summary>
		public int ExhibitionSort;

		// 最大向前速度
		public float MaxForwardSpeed{get;private set;}
		// 最大后退速度
		public float MaxBackSpeed{ get;private set; }
		// 获得向前力量
		public float Force{get;private set;}
		// 最大刹车力量
		public float BrakeForce{ get;private set; }
		// 越野模式--最大向前速度
		public float OffRoadMaxForwardSpeed{get ;private set;}
		// 越野模式--最大后退速度
		public float OffRoadMaxBackSpeed{get ;private set;}
		// 越野模式--获得向前力量
		public float OffRoadForce{get ;private set;}
		// 越野模式--最大刹车力量
		public float OffRoadBrakeForce{get ;private set;}
		//车辆当前速度等级
		public int SpeedLevelShow{ get; private set; }
		//车辆下一个等级速度
		public int NextSpeedShow{ get; private set; }
		//车辆满级的速度等级
		public int TotalSpeedShow{ get; private set; }
		//车辆当前操控等级
		public int ControlLevelShow{ get; private set; }
		//车辆下一个等级操控
		public int NextControlShow{ get; private set; }
		//车辆最大等级操控
		public int TotalControlShow{ get; private set; }
		// 单局冲撞次数
		public int ImpactTimes{ get; private set; }
		// 单局冲撞次数最大等级
		public int MaxImpactTimes{ get; private set; }
		// 单局游戏时长
		public float IncreaseGameTimes{ get; private set; }
		// 单局游戏时长最大等级
		public float MaxIncreaseGameTimes{ get; private set; }
		// 金币升级冲撞之力需求
		public int UpgradeImpactTimesMoneyCost{get; private set;}
		// 门票升级冲撞之力需求
		public int UpgradeImpactTimesTicketCost{get; private set;}
		// 金币升级延长时间需求
		public int UpgradeIncreaseTimesMoneyCost{get; private set;}
		// 门票升级延长时间需求
		public int UpgradeIncreaseTimesTicketCost{get; private set;}
		//抽奖限定
		public VehicleContent.VehicleGetWay VehicleGetWay{get;private set;}
		//购买消耗
		public int BuyCost{get;private set;}
		//是否是试驾车辆
		public bool IsTry{ get; private set;}
		//数据
		private VehicleContent vehicleContent;
		//实例化游戏对象
		private AsyncInstantiateGameObjectState asyncInstantiate;

		public VehicleData(int vehicleId, VehicleContent content)
		{
			// The int is cast to the enum and used as the key into SaveDataManager's
			// VehicleSaveDatas, so every Set method needs an entry for this id to exist already.
			this.vehicleId = (VehicleManager.Vehicles)vehicleId;
			this.vehicleContent = content;
			VehicleName = content.Name;
			VehicleObjPath = content.Path;
			VehicleType = content.VehicleType;
			VehicleLevel = content.VehicleLevel;
			ExhibitionVehicleObjPath = content.ExhibitionPath;
			IsExhiInStart = content.IsExhiInStart;
			ExhibitionSort = content.Sort;
			// The last entry of each table is the top value. An empty table makes the index -1,
			// which fails before any stats are set.
			TotalSpeedShow = vehicleContent.SpeedLevelShow[vehicleContent.SpeedLevelShow.Count - 1];
			TotalControlShow = vehicleContent.ControlLevelShow[vehicleContent.ControlLevelShow.Count - 1];
			MaxImpactTimes = vehicleContent.ImpactTimes[vehicleContent.ImpactTimes.Count - 1];
			MaxIncreaseGameTimes = vehicleContent.IncreaseGameTimes[vehicleContent.IncreaseGameTimes.Count - 1];
			// These calls must come after vehicleContent is assigned at the top, because they
			// index its tables with the saved levels.
			SetAttribute();
			SetImpactTimes();
			SetIncreaseTimes();
			VehicleGetWay = content.GetWay;
			BuyCost = content.BuyCost;
		}
		/// <summary>
		/// 实例化展厅车辆
		/// </summary>
		/// <param name="listExhibitionVehicles">展示车辆列表</param>
		public void InstantialShowVehicle(List<GameObject> listExhibitionVehicles, GameObject exhibitionVehicleNode)
		{
			// Once this instance's showroom object is in the list, later calls return without
			// loading a second copy.
			if(listExhibitionVehicles.Contains(ExhibitionVehicleObj)){
				return;
			}
			// Loads synchronously, unlike AsynceInstantialShowVehicle. The object is parented
			// under the node and hidden, so the caller decides when it appears.
			ExhibitionVehicleObj = UtilsTools.LoadGameObject( ExhibitionVehicleObjPath);
			ExhibitionVehicleObj.transform.SetParent(exhibitionVehicleNode.transform);
			ExhibitionVehicleObj.SetActive(false);
			listExhibitionVehicles.Add(ExhibitionVehicleObj);

		}
		/// <summary>
		/// 异步实例化展厅车辆
		/// </summary>
		/// <param name="exhibitionVehicleNode">展厅车辆挂载节点</param>
		public void AsynceInstantialShowVehicle(GameObject exhibitionVehicleNode, System.Action<VehicleData> callBack)
		{
			// Only the first call starts a request until DestroyExhiVehicle clears asyncInstantiate,
			// so later calls return at once and their callbacks never run.
			if(asyncInstantiate!=null){
				return;
			}
			// The lambda runs when the resource manager finishes instantiating. It stores the
			// object, puts it under the node, hides it, then hands this VehicleData to the caller.
			asyncInstantiate =BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(
				ExhibitionVehicleObjPath,(GameObject objVehicle)=>{
					//实例化完成
					ExhibitionVehicleObj = objVehicle;
					ExhibitionVehicleObj.transform.SetParent(exhibitionVehicleNode.transform);
					ExhibitionVehicleObj.SetActive(false);
					ExhibitionVehicleObj = objVehicle;
					if(callBack!=null){
						callBack.Invoke(this);
					}
				}
			);
		}
		/// <summary>
		/// 实例化游戏车辆
		/// </summary>
		public void InstantialPlayVehicle()
		{
			// Loads only when there is no live instance. Unity's overloaded == also treats a
			// destroyed object as null, so the vehicle can be loaded again after DestroyVehicle.
			if(VehicleObj == null){
				VehicleObj = UtilsTools.LoadGameObject(VehicleObjPath);
				// Transform.Find returns null for a missing child, so the prefab must contain each
				// of these child paths or the following .gameObject or GetComponent call throws.
				RearviewMirrors = VehicleObj.transform.Find("BackMirrorCam").gameObject;
				BackMidMirror = VehicleObj.transform.Find("BackMirrorCam/MiddleCam").GetComponent<Camera>();
				BackLeftMirror = VehicleObj.transform.Find("BackMirrorCam/LeftCam").GetComponent<Camera>();
				BackRightMirror = VehicleObj.transform.Find("BackMirrorCam/RightCam").GetComponent<Camera>();
				FPLeftCamera = VehicleObj.transform.Find("FPCamera/FPLeftCamera").GetComponent<Camera>();
				FPRightCamera = VehicleObj.transform.Find("FPCamera/FPRightCamera").GetComponent<Camera>();
				BrakeLight= VehicleObj.transform.Find("CarEffect/BrakeLights").gameObject;
				// The brake light starts off; OnBrake and UnBrake toggle it afterwards.
				BrakeLight.gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// 刹车
		/// </summary>
		public void OnBrake()
		{
			// Needs InstantialPlayVehicle to have run first, since BrakeLight is only assigned
			// there.
			BrakeLight.gameObject.SetActive(true);
		}
		/// <summary>
		/// 不刹车
		/// </summary>
		public void UnBrake()
		{
			BrakeLight.gameObject.SetActive(false);
		}
		/// <summary>
		/// 开启后视镜
		/// </summary>
		public void OpenRearviewMirrors()
		{
			// RearviewMirrors is set only by InstantialPlayVehicle, so call that before toggling
			// the mirrors.
			RearviewMirrors.SetActive(true);
		}
		/// <summary>
		/// 关闭后视镜
		/// </summary>
		public void CloseRearviewMirrors()
		{
			RearviewMirrors.SetActive(false);
		}
		/// <summary>
		/// 销毁展厅SUV车辆游戏对象
		/// </summary>
		public void DestroyExhiVehicle()
		{
			Object.Destroy(ExhibitionVehicleObj);
			// Clearing the request handle lets the next AsynceInstantialShowVehicle start a new
			// load.
			asyncInstantiate = null;
		}
		/// <summary>
		/// 销毁游戏主界面的SUV车辆游戏对象
		/// </summary>
		public void DestroyVehicle()
		{
			// Only the object is destroyed; the camera and light fields keep their references.
			Object.Destroy(VehicleObj);

		}
		/// <summary>
		/// 是否是试驾车辆
		/// </summary>
		/// <param name="state">是--true 否--false</param>
		public void SetTryVehicle(bool state)
		{
			IsTry = state;
		}
		/// <summary>
		/// 对车辆属性做更新
		/// </summary>
		public bool UpdateAttribute()
		{
			// The stored speed level is raised only while it is below the last index of
			// SpeedLevelShow. Control is handled the same way on its own table, so each stays
			// inside its table.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel < vehicleContent.SpeedLevelShow.Count - 1){
				SaveDataManager.Instance.UpdateSpeed(vehicleId);
			}
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel < vehicleContent.ControlLevelShow.Count - 1){
				SaveDataManager.Instance.UpdateControl(vehicleId);
			}
			// Re-reads every speed and control value from the possibly raised levels. The result
			// is SetAttribute's, which reflects only the speed level.
			return SetAttribute();
		}

		/// <summary>
		/// 冲撞升级
		/// </summary>
		/// <returns><c>true</c>, if amact times was upgraded, <c>false</c> otherwise.</returns>
		public bool UpgradeImactTimes()
		{
			// The level is raised only while below the last index of ImpactTimes; SetImpactTimes
			// then refreshes the count and the next-level costs.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel < vehicleContent.ImpactTimes.Count - 1){
				SaveDataManager.Instance.UpgradeImpactTimes(vehicleId);
			}
			return SetImpactTimes();
		}
		/// <summary>
		/// 游戏时长升级
		/// </summary>
		/// <returns><c>true</c>, if inrease game times was upgraded, <c>false</c> otherwise.</returns>
		public bool UpgradeInreaseGameTimes()
		{
			// Same pattern as the impact upgrade, bounded by the IncreaseGameTimes table.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel < vehicleContent.IncreaseGameTimes.Count - 1){
				SaveDataManager.Instance.UpgradeIncreaseGameTimes(vehicleId);
			}
			return SetIncreaseTimes();
		}
		/// <summary>
		/// 速度和操控
		/// </summary>
		/// <returns><c>true</c>, if attribute was set, <c>false</c> otherwise.</returns>
		public bool SetAttribute()
		{
			// Speed level indexes the forward, back and off-road speed tables; control level
			// indexes the force and brake tables. Each table must have an entry for the saved
			// level.
			MaxForwardSpeed = vehicleContent.MaxForward[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel];
			MaxBackSpeed = vehicleContent.MaxBack[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel];
			Force = vehicleContent.Force[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel];
			BrakeForce = vehicleContent.BrakeForce[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel];
			OffRoadMaxForwardSpeed = vehicleContent.OffRoadMaxForward[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel];
			OffRoadMaxBackSpeed = vehicleContent.OffRoadMaxBack[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel];
			OffRoadForce = vehicleContent.OffRoadForce[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel];
			OffRoadBrakeForce = vehicleContent.OffRoadBrakeForce[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel];
			SpeedLevelShow = vehicleContent.SpeedLevelShow[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel];
			// Next-level display is the following table entry, or 0 at the top. Example: with
			// SpeedLevelShow [1, 2, 3] and speed level 1, SpeedLevelShow becomes 2 and
			// NextSpeedShow 3; at level 2, NextSpeedShow is 0.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel < vehicleContent.SpeedLevelShow.Count - 1){
				NextSpeedShow = vehicleContent.SpeedLevelShow[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel + 1];
			}else{
				NextSpeedShow = 0;
			}
			ControlLevelShow = vehicleContent.ControlLevelShow[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel];
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel < vehicleContent.ControlLevelShow.Count - 1){
				NextControlShow = vehicleContent.ControlLevelShow[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ControlLevel + 1];
			}else{
				NextControlShow = 0;
			}
			// Returns false once the speed level is the last index, true otherwise; the control
			// level does not affect the result.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].SpeedLevel == vehicleContent.SpeedLevelShow.Count - 1){
				return false;
			}
			return true;
		}
		/// <summary>
		/// 冲撞之力次数
		/// </summary>
		/// <returns><c>true</c>, if amact times was set, <c>false</c> otherwise.</returns>
		private bool SetImpactTimes()
		{
			// ImpactTimes is the table value at the saved level.
			ImpactTimes = vehicleContent.ImpactTimes[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel];
			// A cost shown is the price of the next level, so it is read at level + 1. The bound
			// is the cost table's own length, and 0 means no further cost entry. Example: level 0
			// with money costs [0, 100, 200] gives 100.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel < vehicleContent.UpgradeImpactTimesCostMoney.Count-1){
				UpgradeImpactTimesMoneyCost =vehicleContent.UpgradeImpactTimesCostMoney[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel + 1];
			}else{
				UpgradeImpactTimesMoneyCost =0;
			}
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel < vehicleContent.UpgradeImpactTimesCostTicket.Count-1){
				UpgradeImpactTimesTicketCost =vehicleContent.UpgradeImpactTimesCostTicket[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel + 1];
			}else{
				UpgradeImpactTimesTicketCost =0;
			}

			// Returns false when the impact level is the last index of ImpactTimes, telling
			// callers no further upgrade exists.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].ImpactTimesLevel == vehicleContent.ImpactTimes.Count - 1){
				return false;
			}
			return true;
		}
		/// <summary>
		/// 游戏时长
		/// </summary>
		/// <returns><c>true</c>, if inrease times was set, <c>false</c> otherwise.</returns>
		private bool SetIncreaseTimes()
		{
			// Mirrors SetImpactTimes: the value is read at the saved level, and the money and
			// ticket prices at level + 1, each bounded by its own table.
			IncreaseGameTimes = vehicleContent.IncreaseGameTimes[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel];
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel < vehicleContent.UpgradeIncreaseTimesCostMoney.Count-1){
				UpgradeIncreaseTimesMoneyCost =vehicleContent.UpgradeIncreaseTimesCostMoney[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel + 1];
			}else{
				UpgradeIncreaseTimesMoneyCost =0;
			}
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel < vehicleContent.UpgradeIncreaseTimesCostTicket.Count-1){
				UpgradeIncreaseTimesTicketCost =vehicleContent.UpgradeIncreaseTimesCostTicket[SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel + 1];
			}else{
				UpgradeIncreaseTimesTicketCost =0;
			}
			// Returns false at the last IncreaseGameTimes index, true while an upgrade remains.
			if(SaveDataManager.Instance.Data.VehicleSaveDatas[vehicleId].IncreaseGameTimesLevel == vehicleContent.IncreaseGameTimes.Count - 1){
				return false;
			}
			return true;
		}

	}
}
