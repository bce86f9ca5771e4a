/*
 * Builds driveable and exhibition vehicle data from the loaded content table, and tracks which
 * vehicle is driven and which is on show. The first read of Instance creates a GameObject that is
 * kept across scene loads, adds this component and calls Init, which creates the two parent nodes
 * and the phone input that later calls rely on. LoadVehicle, run whole or one row per call, fills
 * DicVehicleData in ExhibitionSort order; the first load also fills ListVehiclesSort and the type
 * and level groups. SetCurVehicle caches the driven vehicle's components and points the input and
 * cameras at it. The exhibition methods swap, show, hide and spin a single
 * CurExhibitionVehicleObj.
 */
using EVP;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CitySimulation
{
    /// <summary>
    /// 汽车管理
    /// </summary>
    public class VehicleManager : MonoBehaviour
    {
        /// <summary>
        /// 开始加载汽车事件
        /// </summary>
        public delegate void OnStartLoadVehicleHandle();

        /// <summary>
        /// 结束加载汽车事件
        /// </summary>
        public delegate void OnVehicleLoadCompeleteHandle();




        /// <summary>
        /// 汽车
        /// </summary>
        public enum Vehicles
        {
            /// <summary>
            /// 无汽车
            /// </summary>
            None = 0,
            /// <summary>
            /// OFV
            /// </summary>
            #region OFV
            /// <summary>
            /// 猫头鹰
            /// </summary>
            Owl = 1001,
            /// <summary>
            /// 自由化
            /// </summary>
            FreeLife = 2001,
            /// <summary>
            /// 豺
            /// </summary>
            Jackal = 3001,
            /// <summary>
            /// 豹
            /// </summary>
            Leopard,
            /// <summary>
            /// 吸血鬼
            /// </summary>
            Vampire,
            /// <summary>
            /// 重骑士
            /// </summary>
            HeavyKnight,
            #endregion

            /// <summary>
            /// ORV
            /// </summary>
            #region ORV
            /// <summary>
            /// 小泰迪
            /// </summary>
            Katz = 4001,
            /// <summary>
            /// 鹰眼
            /// </summary>
            Hawkeye,
            /// <summary>
            /// 精灵
            /// </summary>
            Spirit,
            /// <summary>
            /// 大脚
            /// </summary>
            Bigfoot,
            #endregion

            /// <summary>
            /// SSV
            /// </summary>
            #region SSV
            /// <summary>
            /// 快马
            /// </summary>
            FastHorse = 5001,
            /// <summary>
            /// 月亮
            /// </summary>
            Moon,
            /// <summary>
            /// KatzGT
            /// </summary>
            KatzGT,
            /// <summary>
            /// 飞鱼
            /// </summary>
            Sailfish,
            /// <summary>
            /// 大块头
            /// </summary>
            BigGuy,
            #endregion

            /// <summary>
            /// SV
            /// </summary>
            #region SV
            /// <summary>
            /// 圣人
            /// </summary>
            Saint = 6001,
            /// <summary>
            /// 猛牛
            /// </summary>
            FierceBull,
            /// <summary>
            /// 雷鲸
            /// </summary>
            ThunderWhale,
            #endregion

            /// <summary>
            /// 无限制
            /// </summary>
            #region 无限制
            /// <summary>
            /// 黑莫利
            /// </summary>
            BlackMolly = 7001,
            #endregion

        }


        /// <summary>
        /// 汽车管理单例
        /// </summary>
        private static VehicleManager _instance = null;

        /// <summary>
        /// 锁
        /// </summary>
        private static readonly object lylock = new object();

        /// <summary>
        /// 汽车管理单例
        /// </summary>
        public static VehicleManager Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops a second creation when two callers pass the outer test
            // together.
            get
            {
                if (_instance == null)
                {
                    lock (lylock)
                    {
                        if (_instance == null)
                        {
                            GameObject go = new GameObject("(Singleton)" + typeof(VehicleManager).Name);

                            // Kept across scene loads so the loaded vehicle data and the node tree
                            // under this object survive scene changes.
                            DontDestroyOnLoad(go);

                            _instance = go.AddComponent<VehicleManager>();

                            // _instance is already assigned here, so Instance returns it instead
                            // of creating another one; Init must run after the assignment because
                            // it parents its nodes under Instance.transform.
                            Instance.Init();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// 开始加载汽车事件
        /// </summary>
        private OnStartLoadVehicleHandle _onStartLoadVehicleHandle = null;

        /// <summary>
        /// 结束加载汽车事件
        /// </summary>
        private OnVehicleLoadCompeleteHandle _onVehicleLoadCompeleteHandle = null;

        /// <summary>
        /// 所有载具
        /// </summary>
        public Dictionary<Vehicles, VehicleData> DicVehicleData = new Dictionary<Vehicles, VehicleData>();


        /// <summary>
        /// Vehicle ids grouped by content type; filled only by the first load that finds
        /// ListVehiclesSort empty.
        /// </summary>
        public Dictionary<VehicleContent.VehicleTypes, List<Vehicles>> DicVehicleGroupByType =
            new Dictionary<VehicleContent.VehicleTypes, List<Vehicles>>();

        /// <summary>
        /// Same grouping by level, except that Especial vehicles are left out.
        /// </summary>
        public Dictionary<VehicleContent.VehicleLevels, List<Vehicles>> DicVehicleGroupByLevel =
            new Dictionary<VehicleContent.VehicleLevels, List<Vehicles>>();


        /// <summary>
        /// 展览区开始爆开的汽车
        /// </summary>
        public List<GameObject> ListStartExhiVehicle = new List<GameObject>();

        /// <summary>
        /// Vehicle ids in ExhibitionSort order, built once; later loads keep this first order even
        /// if DicVehicleData changes.
        /// </summary>
        public List<Vehicles> ListVehiclesSort = new List<Vehicles>();

        /// <summary>
        /// Collects rows across calls of LoadVehicle(int) until the last row, then becomes the
        /// source of DicVehicleData; it is never cleared.
        /// </summary>
        private Dictionary<Vehicles, VehicleData> tempDic = new Dictionary<Vehicles, VehicleData>();

        /// <summary>
        /// 车载电话
        /// </summary>
        public CarPhoneInput CarPhoneInput { get; private set; }

        /// <summary>
        /// 模型节点
        /// </summary>
        private GameObject VehicleNode;

        /// <summary>
        /// 展览区车辆节点
        /// </summary>
        private GameObject ExhibitionVehicleNode;

        /// <summary>
        /// These cameras and the brake light are copied from the VehicleData chosen in
        /// SetCurVehicle, and stay unset until a vehicle has been chosen.
        /// </summary>
        public Camera BackMidMirror;

        public Camera BackLeftMirror;

        public Camera BackRightMirror;

        public Camera FPLeftCamera;

        public Camera FPRightCamera;

        public GameObject BrakeLight;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // ShowVehicle finds driven vehicles among this node's children by name.
            VehicleNode = new GameObject("Vehicles");
            VehicleNode.transform.SetParent(Instance.transform);

            // Parent for exhibition models; both load paths pass this node to
            // InstantialShowVehicle.
            ExhibitionVehicleNode = new GameObject("ExhibitionVehicles");
            ExhibitionVehicleNode.transform.SetParent(Instance.transform);

            // Added to the manager's own GameObject; SetCurVehicle points its Target and GearBox
            // at each newly chosen vehicle.
            CarPhoneInput = gameObject.AddComponent<CarPhoneInput>();
        }

        /// <summary>
        /// 加载汽车
        /// </summary>
        public void LoadVehicle()
        {
            // Built locally and swapped in at the end, so DicVehicleData is replaced as a whole on
            // each call.
            Dictionary<Vehicles, VehicleData> dicVehicles = new Dictionary<Vehicles, VehicleData>();

            // Rows are visited in the content table's enumeration order; the ExhibitionSort order
            // is applied only afterwards.
            foreach (KeyValuePair<int, VehicleContent> kvp in ContentManager.Instance.DicVehicleContents)
            {
                // Rows not marked for loading get no VehicleData at all, so they can be neither
                // driven nor shown.
                if (!kvp.Value.IsLoad)
                {
                    continue;
                }
                // Only IsUse rows become dictionary entries; for the other rows an exhibition
                // model may still be made, but looking up their ids in DicVehicleData throws
                // KeyNotFoundException.
                if (kvp.Value.IsUse)
                {
                    VehicleData vehicleData = new VehicleData(kvp.Key, kvp.Value);

                    // The int content id is cast straight to Vehicles, so content ids must match
                    // enum values such as 1001 for Owl.
                    dicVehicles.Add((Vehicles)kvp.Key, vehicleData);

                    //将展览区要显示的实例化载具放在列表中
                    if (kvp.Value.IsExhiInStart)
                    {
                        // ListStartExhiVehicle is never cleared in this class, so each load passes
                        // the same list again.
                        vehicleData.InstantialShowVehicle(ListStartExhiVehicle, ExhibitionVehicleNode);
                    }
                }
                else
                {
                    //对应用户没购买该辆载具但要应当 在展览区爆开的展览车辆放进list
                    if (kvp.Value.IsExhiInStart)
                    {
                        // This VehicleData is stored nowhere in this class; only the model it
                        // instantiates reaches the exhibition list.
                        VehicleData vehicleData = new VehicleData(kvp.Key, kvp.Value);

                        vehicleData.InstantialShowVehicle(ListStartExhiVehicle, ExhibitionVehicleNode);
                    }

                }

            }


            // OrderBy is stable, so vehicles with equal ExhibitionSort keep their table order; the
            // entries are inserted in sorted order and read in that order by the loop below, e.g.
            // sorts 3, 1, 2 give keys in the order of sorts 1, 2, 3.
            DicVehicleData = dicVehicles.OrderBy(value => value.Value.ExhibitionSort)
                               .ToDictionary(pair => pair.Key, pair => pair.Value);
            // Only the first load fills the sort list and the groups; later loads leave them as
            // they are.
            if (ListVehiclesSort.Count == 0)
            {
                foreach (KeyValuePair<Vehicles, VehicleData> kvp in DicVehicleData)
                {
                    ListVehiclesSort.Add(kvp.Key);

                    VehicleGroupByType(kvp.Value.VehicleType, kvp.Key);
                    VehicleGroupByLevel(kvp.Value.VehicleLevel, kvp.Key);
                }
            }


        }

        /// <summary>
        /// Loads one content entry per call so the work can be spread across frames. It returns the
        /// next index, or -1 when loading is done or the index is out of range. A row that is not
        /// loaded is passed over, and the index still moves on.
        /// </summary>
        public int LoadVehicle(int index)
        {
            // With an empty table every index is out of range, so loading ends at once and
            // DicVehicleData is not rebuilt.
            if (index >= ContentManager.Instance.DicVehicleContents.Count || index < 0)
            {
                return -1;
            }
            // ElementAt walks the dictionary from its start on every call, so a full pass over n
            // rows costs about n*n/2 steps; the index counts along the table's enumeration order.
            var kvp = ContentManager.Instance.DicVehicleContents.ElementAt(index);
            if (!kvp.Value.IsLoad)
            {
                // Nothing to load, but the steps below still run, so a last row that is not
                // loaded still builds the final dictionary.
            }
            else if (kvp.Value.IsUse)
            {
                VehicleData vehicleData = new VehicleData(kvp.Key, kvp.Value);

                // tempDic keeps its entries between passes, so a pass should run only once per
                // manager; restarting at 0 would Add an existing key and throw.
                tempDic.Add((Vehicles)kvp.Key, vehicleData);

                //将展览区要显示的实例化载具放在列表中
                if (kvp.Value.IsExhiInStart)
                {
                    vehicleData.InstantialShowVehicle(ListStartExhiVehicle, ExhibitionVehicleNode);
                }
            }
            else
            {
                //对应用户没购买该辆载具但要应当 在展览区爆开的展览车辆放进list
                if (kvp.Value.IsExhiInStart)
                {
                    VehicleData vehicleData = new VehicleData(kvp.Key, kvp.Value);

                    vehicleData.InstantialShowVehicle(ListStartExhiVehicle, ExhibitionVehicleNode);
                }

            }
            // Example with three rows: calls with 0 and 1 return 1 and 2, and the call with 2
            // moves index to 3, builds the dictionaries and returns -1.
            index++;
            if (index >= ContentManager.Instance.DicVehicleContents.Count)
            {
                // Same sort and one-time grouping as the parameterless LoadVehicle, but fed from
                // tempDic.
                DicVehicleData = tempDic.OrderBy(value => value.Value.ExhibitionSort)
                               .ToDictionary(pair => pair.Key, pair => pair.Value);
                if (ListVehiclesSort.Count == 0)
                {
                    foreach (KeyValuePair<Vehicles, VehicleData> sortedKvp in DicVehicleData)
                    {
                        ListVehiclesSort.Add(sortedKvp.Key);

                        VehicleGroupByType(sortedKvp.Value.VehicleType, sortedKvp.Key);
                        VehicleGroupByLevel(sortedKvp.Value.VehicleLevel, sortedKvp.Key);
                    }
                }
                return -1;
            }
            else
            {
                return index;
            }

        }
        /// <summary>
        /// 载具按类型分组
        /// </summary>
        /// <param name="vehicles"></param>
        /// <returns></returns>
        private void VehicleGroupByType(VehicleContent.VehicleTypes vehicleTypes, Vehicles vehicles)
        {
            // The list for a type is created on first use; the Contains check keeps one entry per
            // vehicle even if grouping runs again.
            if (!DicVehicleGroupByType.ContainsKey(vehicleTypes))
            {
                List<Vehicles> listVehiles = new List<Vehicles>();
                DicVehicleGroupByType.Add(vehicleTypes, listVehiles);
            }

            if (!DicVehicleGroupByType[vehicleTypes].Contains(vehicles))
            {
                DicVehicleGroupByType[vehicleTypes].Add(vehicles);
            }
        }


        /// <summary>
        /// 载具按等级分组
        /// </summary>
        /// <param name="vehicles"></param>
        /// <returns></returns>
        private void VehicleGroupByLevel(VehicleContent.VehicleLevels vehicleLevels, Vehicles vehicles)
        {
            // Especial vehicles are kept out of the level groups only; they still appear in the
            // type groups.
            if (vehicleLevels == VehicleContent.VehicleLevels.Especial)
            {
                return;
            }
            if (!DicVehicleGroupByLevel.ContainsKey(vehicleLevels))
            {
                List<Vehicles> listVehiles = new List<Vehicles>();
                DicVehicleGroupByLevel.Add(vehicleLevels, listVehiles);
            }

            if (!DicVehicleGroupByLevel[vehicleLevels].Contains(vehicles))
            {
                DicVehicleGroupByLevel[vehicleLevels].Add(vehicles);
            }
        }


        /// <summary>
        /// 获取当前车辆城市排序最大和最小值
        /// </summary>
        /// <returns></returns>
        public int[] VehicleSortMinAndMax()
        {
            // Positions are taken as 1-based and consecutive, so 12 loaded vehicles give {1, 12};
            // the ExhibitionSort values themselves are not read.
            return new int[] { 1, DicVehicleData.Count };
        }


        public void ReloadVehicle()
        {
            // Only vehicles that have a driven instance are destroyed; the data entries and
            // exhibition models stay.
            foreach (KeyValuePair<Vehicles, VehicleData> kvp in DicVehicleData)
            {
                if (kvp.Value.VehicleObj != null)
                {
                    kvp.Value.DestroyVehicle();
                }
            }
        }



        /// <summary>
        /// 当前汽车
        /// </summary>
        public GameObject CurVehicleObj { get; private set; }


        /// <summary>
        /// 当前载具数据
        /// </summary>
        public VehicleData CurVehicleData { get; private set; }

        public GameObject CurExhibitionVehicleObj { get; private set; }

        /// <summary>
        /// 当前汽车控制器
        /// </summary>
        public VehicleController CurVehicleController { get; private set; }

        /// <summary>
        /// 当前档位
        /// </summary>
        public GearBox CurGearBox { get; private set; }

        /// <summary>
        /// 当前撞击
        /// </summary>
        public VehicleImpact CurVehicleImpact { get; private set; }

        /// <summary>
        /// 当前声音
        /// </summary>
        public VehicleAudio CurVehicleAudio { get; private set; }

        /// <summary>
        /// 获得载具位置
        /// </summary>
        /// <returns></returns>
        public Vector3 CurVehiclePosition
        {
            get
            {

                // With no current vehicle the origin is returned, which cannot be told apart from
                // a vehicle parked at the origin.
                if (CurVehicleObj != null)
                {
                    return CurVehicleObj.transform.position;
                }

                return Vector3.zero;

            }
        }

        /// <summary>
        /// 获得载具旋转
        /// </summary>
        /// <returns></returns>
        public Quaternion CurVehicleRotation
        {
            get
            {
                if (CurVehicleObj != null)
                {
                    return CurVehicleObj.transform.rotation;
                }

                // Identity rotation with no current vehicle, to match the origin returned by
                // CurVehiclePosition.
                return Quaternion.identity;
            }
        }

        /// <summary>
        /// 设置载具位置
        /// </summary>
        /// <returns></returns>
        public void SetVehicleLocation(Vector3 position, Quaternion rotation)
        {
            // CurVehicleObj must be set before this is called; unlike the getters above, there is
            // no null check.
            CurVehicleObj.transform.position = position;
            CurVehicleObj.transform.rotation = rotation;
        }


        /// <summary>
        /// 设置当前载具
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="isOffRoadMode">是否对车辆属性进入越野模式设置</param>
        public void SetCurVehicle(Vehicles vehicle,bool isOffRoadMode = false)
        {
            // Throws KeyNotFoundException for a vehicle that was not loaded as IsUse, since only
            // those enter DicVehicleData.
            VehicleData vehicleData = DicVehicleData[vehicle];
            // The driven instance must exist before VehicleObj is read, since every component
            // lookup below reads from it.
            vehicleData.InstantialPlayVehicle();

            CurVehicleObj = vehicleData.VehicleObj;
            // The components are cached once per switch; a component the model lacks leaves its
            // property null.
            CurVehicleController = CurVehicleObj.GetComponent<VehicleController>();
            CurGearBox = CurVehicleObj.GetComponent<GearBox>();
            CurVehicleImpact = CurVehicleObj.GetComponent<VehicleImpact>();
            CurVehicleAudio = CurVehicleObj.GetComponent<VehicleAudio>();
            // Phone input and the third-person camera are retargeted to the new vehicle before its
            // limits are set.
            CarPhoneInput.Target = CurVehicleController;
            CarPhoneInput.GearBox = CurGearBox;
            CameraManager.Instance.VehicleTPCamera.BindVehicle(CurVehicleObj.transform);
            CameraManager.Instance.VehicleTPCamera.OpenRender();
            BackMidMirror = vehicleData.BackMidMirror;
            BackLeftMirror = vehicleData.BackLeftMirror;
            BackRightMirror = vehicleData.BackRightMirror;
            FPLeftCamera = vehicleData.FPLeftCamera;
            FPRightCamera = vehicleData.FPRightCamera;
            BrakeLight = vehicleData.BrakeLight;
            // In the Mall_18x18 scene the projector camera is hidden instead of following the
            // vehicle.
            if (LoadGameData.CurGameingScene !=GamingSceneType.Mall_18x18)
            {
                CameraManager.Instance.Projector_CameraFollow.ChangeTarget(CurVehicleController);
            }
            else
            {
                CameraManager.Instance.Projector_CameraFollow.SetVisble(false);
            }

            // Speed and force limits are applied last, from the normal or off-road values chosen
            // by isOffRoadMode.
            SetVehicleAttribute(vehicleData, CurVehicleController, isOffRoadMode);
        }


        /// <summary>
        /// 当前载具
        /// </summary>
        /// <param name="vehicle"></param>
        public void SetExhiVehicle(Vehicles vehicle)
        {
            // Only the reference changes; the model's active state is left as it is.
            CurExhibitionVehicleObj = DicVehicleData[vehicle].ExhibitionVehicleObj;

        }

        /// <summary>
        /// 设置车辆属性
        /// </summary>
        /// <param name="vehicleData"></param>
        /// <param name="vehicleController"></param>
        /// <param name="isOffRoadMode">是否越野模式</param>
        public void SetVehicleAttribute(VehicleData vehicleData, VehicleController vehicleController,bool isOffRoadMode)
        {

            // The steering limit is 45 in both modes; only the speed and force limits depend on
            // the mode.
            vehicleController.maxSteerAngle = 45;
            if (!isOffRoadMode)
            {
                vehicleController.maxSpeedForward = vehicleData.MaxForwardSpeed;
                vehicleController.maxSpeedReverse = vehicleData.MaxBackSpeed;
                vehicleController.maxDriveForce = vehicleData.Force;
                vehicleController.maxBrakeForce = vehicleData.BrakeForce;
                
            }
            else
            {
                vehicleController.maxSpeedForward = vehicleData.OffRoadMaxForwardSpeed;
                vehicleController.maxSpeedReverse = vehicleData.OffRoadMaxBackSpeed;
                vehicleController.maxDriveForce = vehicleData.OffRoadForce;
                vehicleController.maxBrakeForce = vehicleData.OffRoadBrakeForce;
                

            }

        }


       /// <summary>
       /// 更新汽车
       /// </summary>
       /// <param name="vehicle"></param>
       /// <returns></returns>
        public bool UpdateVehicle(Vehicles vehicle,Action updateHandle)
        {
            // The callback runs after every attempt, whether it succeeded or not, and receives no
            // result; only the caller sees the returned flag.
            bool isUpgradeuccess = DicVehicleData[vehicle].UpdateAttribute();
            


            if (updateHandle != null)
            {
                updateHandle();
            }

            return isUpgradeuccess;
            
        }

        /// <summary>
        /// 升级可撞击次数
        /// </summary>
        /// <param name="vehicle"></param>
        /// <returns></returns>
        public bool UpgradeImpactTimes(Vehicles vehicle, Action upgradeHandle)
        {
            // As with UpdateVehicle, the callback runs whether or not the upgrade succeeded.
            bool isUpgradeSuccess = DicVehicleData[vehicle].UpgradeImactTimes();

            if (upgradeHandle != null)
            {
                upgradeHandle();
            }

            return isUpgradeSuccess;
            
        }

        /// <summary>
        /// 升级可增加游戏时间
        /// </summary>
        /// <param name="vehicle"></param>
        /// <returns></returns>
       public bool UpgradeIncreaseGameTimes(Vehicles vehicle,Action upgradeHandle)
        {
            // The callback again runs regardless of the result.
            bool isUpgradeSuccess = DicVehicleData[vehicle].UpgradeInreaseGameTimes();
            if (upgradeHandle != null)
            {
                upgradeHandle();
            }


            return isUpgradeSuccess;
            
        }


        public void VehicleBrake()
        {

        }

        public void SetVehicleLocate(Vehicles vehicle,Vector3 pos,Quaternion quaternion)
        {
            CurVehicleObj.transform.position = pos;
            CurVehicleObj.transform.rotation = quaternion;

        }

        public void ShowExhibitionVehicle(VehicleData vehicleData)
        {
            // CurVehicleData is set before loading starts, so the async callback can tell whether
            // this vehicle is still the one selected.
            CurVehicleData = vehicleData;

            if (vehicleData.ExhibitionVehicleObj == null)
            {
               vehicleData.AsynceInstantialShowVehicle(ExhibitionVehicleNode, (loadVehicleData) =>
                {
                    // If another vehicle was selected while this one loaded, the loaded model
                    // stays inactive and does not become current.
                    if (loadVehicleData == CurVehicleData)
                    {
                        CurExhibitionVehicleObj = vehicleData.ExhibitionVehicleObj;
                        CurExhibitionVehicleObj.gameObject.SetActive(true);
                    }
                });
            }
            else
            {
                // An already loaded model is reused and only activated.
                CurExhibitionVehicleObj = vehicleData.ExhibitionVehicleObj;
                CurExhibitionVehicleObj.gameObject.SetActive(true);
            }
        }

        public void HideExhibitionVehicle(VehicleData vehicleData)
        {
            // Nothing was loaded for this vehicle, so there is nothing to hide and the current
            // reference is kept.
            if (vehicleData.ExhibitionVehicleObj == null)
                return;

            vehicleData.ExhibitionVehicleObj.gameObject.SetActive(false);
            // The current reference is cleared even if it belonged to a different vehicle.
            CurExhibitionVehicleObj = null;
        }

        /// <summary>
        /// 当前载具立刻停下
        /// </summary>
        /// <param name="action"></param>
        public void StopCurVehicleToGearP(Action action = null)
        {

            // CurVehicleController is set by SetCurVehicle and must be set before this runs.
            CurVehicleController.StopVehicle();

            if (action != null)
            {
                action();
            };
        }



        /// <summary>
        /// 车辆开始爆开展览
        /// </summary>
        /// <param name="vehicles"></param>
        public void ShowExhibitionVehicle(Vehicles vehicles)
        {
            // The previous model is deactivated first so that only one exhibition vehicle is
            // visible.
            if (CurExhibitionVehicleObj != null)
            {
                CurExhibitionVehicleObj.SetActive(false);
            }
            // Unlike the VehicleData overload, this one loads nothing, so the vehicle's exhibition
            // model must already exist.
            CurExhibitionVehicleObj = DicVehicleData[vehicles].ExhibitionVehicleObj;
            CurExhibitionVehicleObj.SetActive(true);
        }



        /// <summary>
        /// 显示载具
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="pos"></param>
        /// <param name="quaternion"></param>
        public void ShowVehicle(Vehicles vehicle, Vector3 pos, Quaternion quaternion)
        {
            // Passing None keeps the current vehicle and only moves and activates it, so
            // CurVehicleObj must already be set.
            if (vehicle != Vehicles.None)
            {
                // The previous vehicle is stopped, sent to the origin and hidden before the new
                // one is picked.
                HideVehicle();

                // The vehicle is looked up under the Vehicles node as a child named after the enum
                // value. Find returns null if there is no such child, and then .gameObject throws.
                CurVehicleObj = VehicleNode.transform.Find(vehicle.ToString()).gameObject;

            }

            CurVehicleObj.transform.position = pos;
            CurVehicleObj.transform.rotation = quaternion;
            CurVehicleObj.SetActive(true);
        }


        /// <summary>
        /// 隐藏当前载具
        /// </summary>
        public void HideVehicle()
        {
            // Nothing is driven, so there is nothing to stop or hide.
            if (CurVehicleObj == null)
            {
                return;
            }
            // The vehicle is stopped before it is moved to the origin, so it is hidden at rest and
            // reappears at the origin if it is activated without a new position.
            StopCurVehicleToGearP();
            SetVehicleLocation(Vector3.zero, Quaternion.identity);

            CurVehicleObj.SetActive(false);

        }

        /// <summary>
        /// 获取汽车当前速度
        /// </summary>
        /// <returns></returns>
        public float VehicleSpeed()
        {
            if (CurVehicleController != null)
            {
                // Speed is the length of the velocity vector, so it is never negative and forward
                // and reverse motion look the same.
                return Vector3.Magnitude(CurVehicleController.VehicleVelocity);
            }

            return 0;
        }



        /// <summary>
        /// 销毁展览中的汽车
        /// </summary>
        public void DestroyExhiVehicle()
        {
            // Models are only deactivated, not destroyed, so they can be shown again without
            // reloading.
            foreach (KeyValuePair<Vehicles, VehicleData> kvp in DicVehicleData)
            {
               
               if (kvp.Value.ExhibitionVehicleObj != null)
               {
                    kvp.Value.ExhibitionVehicleObj.SetActive(false);
                    
               }
            }
        }

        /// <summary>
        /// Read every frame by Update; set by StartVehicleRotate and cleared by CloseVehicleRotate.
        /// </summary>
        private bool IsStartRotate = false;

        /// <summary>
        /// 开启展会车辆旋转
        /// </summary>
        public void StartVehicleRotate()
        {
            IsStartRotate = true;
        }

        /// <summary>
        /// 关闭展会车辆旋转
        /// </summary>
        public void CloseVehicleRotate()
        {
            IsStartRotate = false;
            if (CurExhibitionVehicleObj != null)
            {
                // Resetting the angles makes the next showing start from zero rotation rather than
                // where the spin stopped.
                CurExhibitionVehicleObj.transform.localEulerAngles = Vector3.zero;
                CurExhibitionVehicleObj.SetActive(false);
            }
        }

        private void Update()
        {
            if (IsStartRotate)
            {
                if (CurExhibitionVehicleObj != null)
                {
                   // Turns 10 degrees per second around the model's own up axis whatever the frame
                   // rate; at 60 frames per second that is about 0.17 degrees per frame.
                   CurExhibitionVehicleObj.transform.Rotate(Vector3.up * Time.deltaTime * 10f);
                }
            }
        }
        
    }
}
