/*
 * Drives the level map screen: the map prefab, the marker that walks from level to level, and the
 * road segments under the camera. Init loads the prefab and computes segment positions. Build
 * resets all motion flags and places three segments around the last unlocked level. FixedUpdate
 * then centres the camera once, turns the marker, moves it, or swaps segments as the camera is
 * dragged. MoveToNextLevel starts a chain of PlaySpotMove calls that walks the marker one level at
 * a time, with speed growing each step, up to maxLevel. When the chain ends, it opens the info
 * dialog for that level.
 */
using System.Collections.Generic;
using System.Linq;
using CitySimulation;
using UnityEngine;
using UnityEngine.UI;
using static CitySimulation.VehicleManager;

public class LevelManager : BaseSinglton<LevelManager>
{
    public int maxLevel{ get; private set; }
    public Vector3 playerSpotPos{ get; private set; }
    /// <summary>
    /// X position of each map segment: InitAxisX + IntervalAxisX * i, so entry 2 is 101.28.
    /// </summary>
    public float[] RoadItem{get;private set;}
    /// <summary>
    /// Slots 0, 1 and 2 hold the segments at currentRoadItemIndex - 1, currentRoadItemIndex and
    /// currentRoadItemIndex + 1.
    /// </summary>
    private Pool_RoadItem[] pool_RoadItem = new Pool_RoadItem[3];
    /// <summary>
    /// Stays -2 until SetCurrentRoadItem derives the real index in Build.
    /// </summary>
    private int currentRoadItemIndex = -2;
    //存放地图上的关卡
    public Dictionary<int, Pool_LevelItem> DicLevelItem { get; private set; }
    //地图根物体
    private GameObject objLevelMap;

    private Transform transPlayerSpot;
    //当前所在关卡编号
    private int currentLevelId;

    private float cameraAxisX;

    //开始时、点击关卡时自动定位到当前关卡
    private bool isAutoLocate;
    
    //当前显示的载具
    private VehicleManager.Vehicles curShowVehicle; 
    public bool isDrag{get;set;}

    //是否需要玩家标记跟随
    public bool isFollowPlayerSpot{get;private set;}
    //需要玩家标记跟随动作绑定的回调
    private System.Action<int> MovePlayerSpotHandle;

    /// <summary>
    /// 玩家标记每次移动的速度
    /// </summary>
    private const float playerSpotMoveSpeed = 6f;
    private const float playerSpotMoveSpeedRatio = 9f; //速度渐增的比例
    private const float playerSpotInitSpeed = 6f;

    /// <summary>
    /// 当前玩家标记的移动速度
    /// </summary>
    /// <value></value>
    private float curPlayerSpotSpeed;
    /// <summary>
    /// 玩家标记移动速度随时间累加的比例，保证玩家标记移动会慢慢加速
    /// </summary>
    /// <value></value>
    private float curPlayerSpotMoveSpeedRatio;

    /// <summary>
    /// 转弯的初始速度
    /// </summary>
    private const float RotateInitSpeed = 60;
    private const float RotateSpeedRatio = 20f;
    private float curRotateSpeedRatio;

    /// <summary>
    /// 是否因为转弯产生的临时定位
    /// </summary>
    /// <value></value>
    private bool isNeedTempLocate;
    private Vector3 tempPlayerSpot;
    /// <summary>
    /// 玩家标记要旋转的角度
    /// </summary>
    /// <value></value>
    private float rotationTargetAxisY;
    /// <summary>
    /// 是否执行旋转
    /// </summary>
    /// <value></value>
    private bool isRotate;

    public bool IsActive { get;private set; }

    private int TotalNormalLevelNums;
    private int TotalLevelMapPrefabNums;
    public const float InitAxisX = 0.0f;
    public const float IntervalAxisX = 50.64f;
    /// <summary>
    /// Levels per map segment; turns a level's Sort value into a segment index.
    /// </summary>
    public const int ParkingNumsPerOnePrefab = 12;
    public SpriteRenderer[] ImgLevelScene { get; private set; }

    //关卡从1开始编号，映射到数组从0开始偏移量为-1
    public Transform PlaneForCalculatePos{get;private set;}
    
    /// <summary>
    /// The camera cannot be moved by hand while it follows the walking marker.
    /// </summary>
    public bool CanMoveCamera
    {
        get
        {
            return !isFollowPlayerSpot;
        }
    }

    public const string LevelMapPrefabPath = "LevelMap/LevelMap";

    public void Active()
    {
        objLevelMap.SetActive(true);
        IsActive = true;
        ChangeVehicle();
    }
    public void Invaid()
    {
        objLevelMap.SetActive(false);
        IsActive = false;
    }

    public override void Init()
    {
        curShowVehicle = Vehicles.Sailfish;
        DicLevelItem = new Dictionary<int, Pool_LevelItem>();
        // maxLevel is the id of the last unlocked normal level and is the end point of every
        // marker walk.
        maxLevel = SaveDataManager.Instance.LastUnlockLevel(LevelContent.LevelTypes.Normal);
        objLevelMap = UtilsTools.LoadGameObject(LevelMapPrefabPath);
        transPlayerSpot = objLevelMap.transform.Find("PlayerSpot");

        var levelUnlock = objLevelMap.transform.Find("LevelUnlock");

        // Children named "1" to "90" go into slots 0 to 89; a missing child leaves its slot null.
        ImgLevelScene = new SpriteRenderer[90];

        for (int i = 1; i <=90 ; i++)
        {   
            if(levelUnlock.Find(i.ToString())!=null)
            {
                ImgLevelScene[i-1] = levelUnlock.Find(i.ToString()).GetComponent<SpriteRenderer>();
            }
        }
        

        PlaneForCalculatePos = objLevelMap.transform.Find("Plane");  

        TotalNormalLevelNums = ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == LevelContent.LevelTypes.Normal).Count();
        // Integer division happens before CeilToInt: 30 normal levels give 30 / 12 = 2, plus 1, so
        // 3 entries.
        TotalLevelMapPrefabNums =Mathf.CeilToInt( TotalNormalLevelNums /ParkingNumsPerOnePrefab)+1;
        RoadItem = new float[TotalLevelMapPrefabNums];
        for(int i=0;i<RoadItem.Length;i++)
        {
            RoadItem[i] =  InitAxisX+IntervalAxisX*i;
        }

        CreateGuideLevelItem();
    }

    private void CreateGuideLevelItem()
    {
        // The guide level uses key 1000, which MoveToNextLevel uses as the start id in guide mode;
        // it stays hidden at the guide marker position.
        Pool_LevelItem levelItem = PoolObject.CreateInstance<Pool_LevelItem>(PoolObjectType.Props_LevelItem, -1);
        levelItem.Init(0, GameConfig.GuidePlayerSpotPos);
        levelItem.gameObject.SetActive(false);
        DicLevelItem.Add(1000, levelItem);
    }
    /// <summary>
    /// Hides the marker, so the next SetPlayerSpotPos call can place it again.
    /// </summary>
    public override void Build()
    {
        isDrag = false;
        isAutoLocate = false;
        isFollowPlayerSpot = false;
        isNeedTempLocate = false;
        isRotate = false;
        IsActive = true;
        tempPlayerSpot = Vector3.zero;
        transPlayerSpot.gameObject.SetActive(false);
        SetCurrentRoadItem();
    }
    /// <summary>
    /// 动态加载关卡预设需要的数量
    /// 加：创建加载的预设 定位预设在刚开始那个关卡的位置 设置具体关卡的信息  并销毁上一个预设
    /// 减：反向操作
    /// </summary>
    private void SetCurrentRoadItem()
    {
        var sortValue = UtilsTools.FindLevelContent(maxLevel).Sort;
        
        // (Sort + 1) / 12 in integer division: Sort 10 gives segment 0, Sort 11 gives segment 1.
        currentRoadItemIndex = (sortValue+2-1)/ParkingNumsPerOnePrefab;
        CreateRoadItem();
    }

    private void CreateRoadItem()
    {
        // When the current index is 0, the left slot is given index -1.
        pool_RoadItem[0] = CreatePoolItem();
        pool_RoadItem[0].Init(currentRoadItemIndex-1);

        pool_RoadItem[1] = CreatePoolItem();
        pool_RoadItem[1].Init(currentRoadItemIndex);

        pool_RoadItem[2] = CreatePoolItem();
        pool_RoadItem[2].Init(currentRoadItemIndex+1);
        
    }

    private Pool_RoadItem CreatePoolItem()
    {
        return PoolObject.CreateInstance<Pool_RoadItem>(objLevelMap.transform,PoolObjectType.Props_RoadItem, -1);
    }
    public void Show()
    {
        objLevelMap.gameObject.SetActive(true);
        BaseSinglton<CameraManager>.Instance.CameraLevelMap.OpenRender();
    }
    public void Hide()
    {
        objLevelMap.gameObject.SetActive(false);
    }
    public void SetPlayerSpotPos(Vector3 vector,int levelID)
    {
        // Only the first call after Build takes effect; while the marker is visible, later calls
        // are ignored.
        if (!transPlayerSpot.gameObject.activeSelf)
        {
            transPlayerSpot.gameObject.SetActive(true);
            playerSpotPos = vector;
            transPlayerSpot.position = playerSpotPos;
            isAutoLocate = true;
            currentLevelId = levelID;
            // Ids with remainder 3 or 0 modulo 4 face 135 degrees, the others 45: 1003 faces 135,
            // 1005 faces 45.
            if (levelID%4==3||levelID%4==0)
            {
                transPlayerSpot.eulerAngles = new Vector3(transPlayerSpot.eulerAngles.x,135,transPlayerSpot.eulerAngles.z);
            }
            else
            {
                transPlayerSpot.eulerAngles = new Vector3(transPlayerSpot.eulerAngles.x,45,transPlayerSpot.eulerAngles.z);
            }
        }      
    }

    public void SetPlayerSpotNovicePos()
    {
        transPlayerSpot.position = GameConfig.GuidePlayerSpotPos;
        transPlayerSpot.eulerAngles = new Vector3(transPlayerSpot.eulerAngles.x,135,transPlayerSpot.eulerAngles.z);
    }
    public void MoveToNextLevel()
    {
        // If the marker stands on the level just played, that item is deactivated and the walk
        // continues. Otherwise, once the base guide is complete, the played level gets its stars
        // and nothing moves.
        if (currentLevelId == BaseSinglton<GameManager>.Instance.CurLevel)
        {
            SetLevelItem(true);
        }
        else if (GameConfig.NewNoviceGuideType ==NewNoviceGuideType.CompleteBaseGuide)
        {
            SetLevelItem(false);
            return;
        }
       
        maxLevel = SaveDataManager.Instance.LastUnlockLevel(LevelContent.LevelTypes.Normal);
        // In guide mode the walk starts from the guide item at 1000.
        if (GameConfig.NewNoviceGuideType == NewNoviceGuideType.Guide)
        {
            currentLevelId = 1000;      
        }
        // The walk starts only when a higher level is unlocked; currentLevelId advances one step
        // before each move.
        if (currentLevelId < maxLevel)
        {
            isFollowPlayerSpot = true;
            currentLevelId+=1;
            PlaySpotMove(currentLevelId);
            SetNextLevelItem();

        }

    }

    private void SetLevelItem(bool isLastLevel) 
    {
        if (isLastLevel)
        {
           DicLevelItem[currentLevelId].Invaid();
        }
        else
        {
            DicLevelItem[BaseSinglton<GameManager>.Instance.CurLevel].SetStarLevel();
        }
    }

    private void SetNextLevelItem()
    {
        DicLevelItem[currentLevelId].Active();
        DicLevelItem[currentLevelId].ChangeAnimation(false);


    }
    /// <summary>
    /// 改变关卡显示的车辆
    /// </summary>
    public void ChangeVehicle()
    {
        //避免频繁重新实例化显示的车辆，当显示车辆相同时，不做任何操作
        if (curShowVehicle!=GameConfig.DefaultNoLimitVehicle)
        {
            //销毁之前的显示车辆
            GameObject.Destroy(transPlayerSpot.GetChild(0).gameObject);
            //加载新的显示车辆
            GameObject prefabLevelMap = UtilsTools.LoadGameObject(UtilsTools.FindVehicleContent((int)GameConfig.DefaultNoLimitVehicle).ExhibitionPath);
            prefabLevelMap.transform.SetParent(transPlayerSpot);
            prefabLevelMap.transform.localPosition = Vector3.zero;
            prefabLevelMap.transform.localEulerAngles = Vector3.zero;
        }
            
    }
    /// <summary>
    /// Starts one step of the walk toward LevelId's marker point, resetting speed and acceleration
    /// to their starting values. Ids with remainder 1 or 3 modulo 4 need a turn first: the marker
    /// goes 3.25 units forward (10.75 in guide mode), then turns to 135 (remainder 3) or 45
    /// (remainder 1). While LevelId is below maxLevel, the handler points back here so the arrival
    /// code chains the next step; at maxLevel it is cleared, which ends the walk.
    /// </summary>
    public void PlaySpotMove(int LevelId)
    {
        curPlayerSpotSpeed = playerSpotInitSpeed* Time.deltaTime;
        curPlayerSpotMoveSpeedRatio = playerSpotInitSpeed* Time.deltaTime;

        playerSpotPos = DicLevelItem[LevelId].PlayerSpotPoint;

        if ((LevelId%4==3||LevelId%4==1))
        {
            isNeedTempLocate = true;
            tempPlayerSpot = transPlayerSpot.position + transPlayerSpot.forward * 3.25f;
            if (GameConfig.NewNoviceGuideType == NewNoviceGuideType.Guide)
            {
                tempPlayerSpot = transPlayerSpot.position + transPlayerSpot.forward * 10.75f;
            }

            if (LevelId%4 == 3)
            {
                rotationTargetAxisY = 135;
            }
            else
            {
                rotationTargetAxisY = 45;
            }
        }
        if (LevelId < maxLevel)
        {
            MovePlayerSpotHandle = PlaySpotMove;
        }
        else
        {
            MovePlayerSpotHandle = null;
        }
    }

    /// <summary>
    /// Runs after the marker has moved this frame, so the camera x follows its latest position.
    /// </summary>
    private void LateUpdate()
    {
        if (isFollowPlayerSpot)
        {
            BaseSinglton<CameraManager>.Instance.CameraLevelMap.SetCameraAxisX= transPlayerSpot.position.x;
        }
        
    }
    /// <summary>
    /// The order matters: stop when inactive, centre the camera once after placement, let a turn
    /// take the whole step (no movement), then either follow the marker or react to dragging.
    /// </summary>
    void FixedUpdate()
    {
        if (!IsActive)
        {
            return;
        }
        if (isAutoLocate)
        {
            // Inverting the flag makes the camera jump happen only once per placement.
            isAutoLocate = !isAutoLocate;
            BaseSinglton<CameraManager>.Instance.CameraLevelMap.SetCameraAxisX = playerSpotPos.x;
        }
        if (isRotate)
        {
            
            PlayerSpotRotate();
            return;
        }
        if (isFollowPlayerSpot)
        {
            PlayerSpotMoveToTarget();
            DynamicCreateLevelMap();
        }
        else
        {

            if (isDrag)
            {
               
                DynamicCreateLevelMap();
            }
            // The G key starts the same walk that a finished level starts.
            if (Input.GetKeyDown(KeyCode.G))
            {
                Debug.Log("Move");
               MoveToNextLevel();
            }
        }
    }

    /// <summary>
    /// Each step, acceleration grows by 9 * deltaTime, speed grows by acceleration * deltaTime, and
    /// the marker covers speed * deltaTime of the remaining distance, so the motion speeds up over
    /// time. Arrival means being within 0.1 units of the target.
    /// </summary>
    private void PlayerSpotMoveToTarget()
    {
        //标记速度累加平滑移动
        curPlayerSpotMoveSpeedRatio += playerSpotMoveSpeedRatio * Time.deltaTime;
        //标记移动速度按时间更新
        curPlayerSpotSpeed += curPlayerSpotMoveSpeedRatio * Time.deltaTime;
            
        if (!isNeedTempLocate)
        {
            transPlayerSpot.position = Vector3.Lerp(transPlayerSpot.position, playerSpotPos, curPlayerSpotSpeed * Time.deltaTime);
            if (Vector3.Distance(transPlayerSpot.position,playerSpotPos)<0.1f)
            {
                if (MovePlayerSpotHandle != null)
                {
                    // The id is advanced before the handler runs, so PlaySpotMove receives the
                    // next level.
                    currentLevelId += 1;

                    MovePlayerSpotHandle(currentLevelId);
                }
                else
                {   
                    isFollowPlayerSpot = false;          
                    // With no next step, the walk has reached maxLevel; the info dialog opens only
                    // if the level list is showing and the dialog is not already open.
                    BaseSinglton<GameManager>.Instance.CurLevel = maxLevel;
                    if (!UIDialog<LevelInfoWindowDialog>.Instance.IsVisble&&UIDialog<LevelDialog>.Instance.IsVisble)
                    {
                        UIDialog<LevelDialog>.Instance.HideMask();
                        var curLevelInfo = DicLevelItem[maxLevel];
                        UIDialog<LevelInfoWindowDialog>.Instance.ShowWithParam(curLevelInfo);
                    }
                      
                }
            }
        }
        else
        {
            transPlayerSpot.position = Vector3.Lerp(transPlayerSpot.position, tempPlayerSpot, curPlayerSpotSpeed * Time.deltaTime);
            // On reaching the forward point, the turn begins with an initial step of
            // RotateInitSpeed * deltaTime degrees.
            if (Vector3.Distance(transPlayerSpot.position,tempPlayerSpot)<0.1f)
            {
               curRotateSpeedRatio = RotateInitSpeed * Time.deltaTime;
               isRotate = true;
            }
        }

    }

    /// <summary>
    /// The turn step grows by 20 * deltaTime degrees each call; turning around the marker's own
    /// position only changes its heading. The axis is up toward 135 and down toward 45. Within 1
    /// degree of the target, speed is reset and the detour flag cleared, so the next steps head for
    /// the real marker point.
    /// </summary>
    private void PlayerSpotRotate()
    {
        curRotateSpeedRatio += RotateSpeedRatio * Time.deltaTime;
        Vector3 rotVector = Vector3.up;
        if (rotationTargetAxisY == 135)
        {
            rotVector = Vector3.up;
        }
        else
        {
            rotVector = Vector3.down;
        }
            transPlayerSpot.RotateAround(transPlayerSpot.transform.position,rotVector, curRotateSpeedRatio);
            if (Mathf.Abs(rotationTargetAxisY - transPlayerSpot.eulerAngles.y) < 1)
            {
                curPlayerSpotSpeed = playerSpotInitSpeed * Time.deltaTime;
                curPlayerSpotMoveSpeedRatio = playerSpotInitSpeed * Time.deltaTime;
                isRotate = false;
                isNeedTempLocate = false;
            }
    }
    private void DynamicCreateLevelMap()
    {
        cameraAxisX = BaseSinglton<CameraManager>.Instance.CameraLevelMap.GetCameraAxisX;
        // Segment under the camera: camera x 80 gives 80 / 50.64 = 1.58, rounded to 2.
        int mountCamerarActTimeIndex = Mathf.RoundToInt(cameraAxisX /IntervalAxisX);
        if (currentRoadItemIndex != mountCamerarActTimeIndex)
        {
            // A one-segment move shifts the three slots, recycling the segment that leaves and
            // creating one on the far side. A larger jump recycles all three and rebuilds around
            // the new index.
            if (Mathf.Abs(currentRoadItemIndex-mountCamerarActTimeIndex) ==1)
            {
                if (mountCamerarActTimeIndex > currentRoadItemIndex )
                {     
                    if (pool_RoadItem[0] != null)
                    {
                        pool_RoadItem[0].Recyle();
                    }

                    pool_RoadItem[0] =pool_RoadItem[1];
                    pool_RoadItem[1] =pool_RoadItem[2];

                    pool_RoadItem[2] = CreatePoolItem();
                    pool_RoadItem[2].Init(mountCamerarActTimeIndex+1);
                }
                else
                {
                    if (pool_RoadItem[2] != null)
                    {
                        pool_RoadItem[2].Recyle();
                    }

                    pool_RoadItem[2] =pool_RoadItem[1];
                    pool_RoadItem[1] =pool_RoadItem[0];

                    pool_RoadItem[0] = CreatePoolItem();
                    pool_RoadItem[0].Init(mountCamerarActTimeIndex-1);
                }
            }
            else
            {
                foreach(var val in pool_RoadItem)
                {
                    if (val!=null)
                    {
                        val.Recyle();
                    }
                }
                // CreateRoadItem reads currentRoadItemIndex, so it must be updated before the
                // rebuild.
                currentRoadItemIndex = mountCamerarActTimeIndex;
                CreateRoadItem();
            }
            currentRoadItemIndex = mountCamerarActTimeIndex;
        }
    }
}
