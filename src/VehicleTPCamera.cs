/*
 * Drives a third-person camera rig that first flies in to a vehicle and then follows it. BuildBind
 * attaches the component, and Init caches the child named "Camera" and stores the rig's starting
 * pose in static fields shared by every instance. BindVehicle and then InitPosAndAngle place the
 * rig near a parking transform and record the pose to fly to. PlayIntoGameAnim waits two seconds,
 * and LateUpdate eases the rig into that pose. From then on LateUpdate keeps the rig at
 * _cameraOffSet from the vehicle, applies one-finger orbit or two-finger zoom, and swings its yaw
 * toward the vehicle's heading plus the player's dragged angle.
 */
using UnityEngine;
using System.Collections;

public class VehicleTPCamera : MonoBehaviour, ICamera
{
    /// <summary>
    /// 当前镜头与车的距离比，用于判断是方向盘摸的较远还是较近，缩放效果
    /// </summary>
    private float CurCamDistanceRatio;

    //相机初始化距离比值
    private float InitCamDistanceRatio = 1;

    //初始值，最小不能比1小，因为不同车的方向盘不一样,可变
    private float OriginalCamDistanceRatio = 1;

    //最大的比值
    private float MaxCamDistanceRatio = 1.2f;

    //相机移动速度系数
    private float CamMoveSpeed = 0.5f;

    /// <summary>
    /// Written by each Init; InitPosAndAngle adds Original_Position to the vehicle's position, so
    /// the rig's world position at Init becomes its offset from the vehicle.
    /// </summary>
    private static Vector3 Original_Position;
    private static Quaternion Original_Rotation;

    /// <summary>
    /// 相机舞台初始化角度
    /// </summary>
    private static Vector3 Original_Offset;

    private Vector3 _cameraPos;
    private GameObject _followVehicle;
    private Transform _transRotate;

    /// <summary>
    /// Camera position minus vehicle position; LateUpdate re-adds it to the vehicle each frame, and
    /// every orbit, zoom or yaw step rewrites it so the change persists into the next frame.
    /// </summary>
    [SerializeField]
    private Vector3 _cameraOffSet;

    /// <summary>
    /// 正在缩放
    /// </summary>
    private bool _isZooming;

    /// <summary>
    /// 上一次两个触点之间的距离
    /// </summary>
    private float _LastFingersDis;

    /// <summary>
    /// 当前两个触点之间的距离
    /// </summary>
    private float _CurrentFingersDis;

    /// <summary>
    /// s是否在播放爆炸动画（汽车驶入过程）
    /// </summary>
    private bool _isPlayBlowUpAnim;

    /// <summary>
    /// 是否播放渐变动画 
    /// </summary>
    private bool _isPlayShrinkAnim;

    /// <summary>
    /// 动画结束点
    /// </summary>
    private Vector3 posAfterAnim;

    /// <summary>
    /// 镜头和汽车之间的夹角
    /// </summary>
    private float angelCamBetweenCar;

    /// <summary>
    /// 动画结束时的旋转
    /// </summary>
    private Quaternion rotateAfterAnim;

    public Camera InitPosition;

    private Camera _selfCamera;

    //偏离中心线角度
    private float animAngle;

    /// <summary>
    /// 转动摄像机兴趣角度
    /// </summary>
    private float IntervalAngel;

    /// <summary>
    /// 插值起始时间
    /// </summary>
    private float IntervalTime;

    /// <summary>
    /// 插值运动时间系数，这个应该是沿曲线增长的，而不应该是匀速运动，会导致运动效果不理想
    /// </summary>
    private float IntervalTimeRatio;
    private const float InitRatio = 1.0f;
    /// <summary>
    /// Growth per second of IntervalTimeRatio; with TotalTime 2 the fly-in lasts about one second
    /// (see LateUpdate).
    /// </summary>
    private const float RatioAcceleration = 2.0f;
    private const float TotalTime = 2.0f;

    /// <summary>
    /// 镜头动画开始时的点,不用每帧赋值，而是在动画开始时赋值
    /// </summary>
    private Vector3 InitPos;
    private Quaternion InitRotate;

    /// <summary>
    /// 初始化静态相机
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static VehicleTPCamera BuildBind(GameObject obj)
    {
        // An existing component is returned as is, so Init and the static pose capture run only
        // when this method adds the component.
        VehicleTPCamera cam = obj.GetComponent<VehicleTPCamera>();
        if (cam != null)
        {
            return cam;
        }

        cam = obj.AddComponent<VehicleTPCamera>();

        cam.Init();

        return cam;
    }

    private void Init()
    {
        _transRotate = transform.Find("Camera");
        _selfCamera = transform.Find("Camera").GetComponent<Camera>();

        _cameraOffSet = transform.position;
        _isZooming = false;

        VehicleTPCamera.Original_Position = _cameraOffSet;
        VehicleTPCamera.Original_Rotation = transform.rotation;
    }

    #region 接口实现
    public Camera Camera
    {
        get { return _selfCamera; }
    }

    /// <summary>
    /// 捆绑车辆
    /// </summary>
    /// <param name="vehicle"></param>
    public void BindVehicle(Transform vehicle)
    {
        // Clearing both flags stops LateUpdate from following until PlayIntoGameAnim has run the
        // fly-in again; IntervalAngel 0 drops any earlier dragged angle.
        _followVehicle = vehicle.gameObject;
        IntervalAngel = 0;
        _isPlayBlowUpAnim = false;
        _isPlayShrinkAnim = false;
    }

    /// <summary>
    /// 初始化车辆和摄像机的位置
    /// </summary>
    /// <param name="transFirstParking"></param>
    public void InitPosAndAngle(Transform transFirstParking)
    {
        //初始化相机
        transform.position = VehicleTPCamera.Original_Position + _followVehicle.transform.position;

        //赋值相机偏移量
        _cameraOffSet = transform.position - _followVehicle.transform.position;
        // Restores the Init rotation, then turns the rig about the vehicle by the angle UtilsTools
        // reports from the camera's forward to the vehicle's forward, so the stored offset follows
        // the vehicle's heading.
        transform.rotation = VehicleTPCamera.Original_Rotation;
        angelCamBetweenCar = UtilsTools.Vector3AngleFormTo(transform.forward,
            _followVehicle.transform.forward, Vector3.up);

        transform.RotateAround(_followVehicle.transform.position, Vector3.up,
            angelCamBetweenCar);

        _cameraOffSet = transform.position - _followVehicle.transform.position;

        _cameraOffSet *= InitCamDistanceRatio;//相机初始化距离

        //只在动画开始点赋值一次，不用每帧赋值
        posAfterAnim = _cameraOffSet + _followVehicle.transform.position;
        // posAfterAnim and rotateAfterAnim are the fly-in's end pose; everything below only sets
        // the start pose.
        rotateAfterAnim = transform.rotation;//该点的镜头方向

        // Start pose: 4 units along the parking forward on x and z, at Original_Position.y above
        // the parking's y. RotateAround then both moves and turns the rig, and resetting the
        // position to OffCamPoint keeps only the turn toward the parking's reverse direction.
        Vector3 p1 = transFirstParking.forward;

        //这里用transFirstParking.forward,不再用车的朝向
        transform.position = transFirstParking.position + new Vector3(p1.x * 4, VehicleTPCamera.Original_Position.y, p1.z * 4);

        //从起始点计算位移
        Vector3 OffCamPoint = transform.position - transFirstParking.position;

        //计算相机当前方向到起始点反方向的角度
        float angelCamToParking = UtilsTools.Vector3AngleFormTo(transform.forward,
           -transFirstParking.forward, Vector3.up);

        //让相机绕车旋转该角度
        transform.RotateAround(_followVehicle.transform.position, Vector3.up,
            angelCamToParking);

        //相机位置
        transform.position = OffCamPoint + transFirstParking.position;
    }

    public void OpenRender()
    {
        Camera.enabled = true;
    }

    public void CloseRender()
    {
        Camera.enabled = false;
    }

    public void SetVisble(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
    #endregion

    /// <summary>
    /// 转入驾驶界面后开始播放摄像机动画 
    /// </summary>
    public void PlayIntoGameAnim()
    {
        StartCoroutine(DelayPlay());
    }

    private IEnumerator DelayPlay()
    {
        yield return new WaitForSeconds(2.0f);//2秒后镜头先打到一个位置

        // The start pose is captured when the flight begins, so wherever the rig is after the
        // two-second wait becomes the start.
        _isPlayBlowUpAnim = true;
        IntervalTime = 0;
        IntervalTimeRatio = 1;
        InitPos = transform.position;
        InitRotate = transform.rotation;
    }

    private void LateUpdate()
    {
        if (_isPlayBlowUpAnim)
        {
            // The time scale starts at 1 and grows by 2 per second, so after s seconds
            // IntervalTime is about s + s², and t = (s + s²)/2 reaches 1 at s = 1: the rig starts
            // slowly and speeds up.
            IntervalTimeRatio += Time.deltaTime * RatioAcceleration;//镜头动画时间系数
            IntervalTime += Time.deltaTime * IntervalTimeRatio;//运动插值
            float t = IntervalTime / TotalTime;

            // The last frame may push t above 1; Lerp and Slerp clamp t, so the rig lands exactly
            // on the end pose and follow mode starts in that same frame.
            transform.position = Vector3.Lerp(InitPos, posAfterAnim, t);
            transform.rotation = Quaternion.Slerp(InitRotate, rotateAfterAnim, t);

            if (t >= 1)
            {
                _isPlayShrinkAnim = true;
                _isPlayBlowUpAnim = false;
            }
        }

        if (!_isPlayShrinkAnim)
        {
            return;
        }

        if (_followVehicle != null)
        {
            // Translation only: the rig keeps its rotation and sits at the stored offset from the
            // vehicle's new position.
            transform.position = _cameraOffSet + _followVehicle.transform.position;

            #region  这个角度只是给镜头提供我拖动的角度使用，自动旋转角度在下方vehicle控制处。
            float rotation, camRotation;
            // Both yaw values are read before any drag or zoom this frame; a drag reads the
            // camera's again, so the catch-up rotation below works from the dragged angle.
            rotation = _followVehicle.transform.eulerAngles.y;
            camRotation = transform.eulerAngles.y;

            // In first-person mode touch input is skipped, but the yaw catch-up below still runs.
            if (!GameConfig.IsFirstPersonPerspective)
            {
                // One listed touch means orbit and two means zoom. Any count but two ends a zoom,
                // so the next pinch takes a fresh baseline distance.
                if (BaseSinglton<GameManager>.Instance.ListGameTouchArea.Count == 1)
                {
                    //获取下标对应某个touch,不管是最初的点为(123),还是(231),返回的都是备份中的触点，index = 0; 如果按右屏区域，index为1;
                    //列表中最多存俩个触点
                    try
                    {
                        // The list holds indices for Input.GetTouch; an index GetTouch rejects
                        // throws ArgumentException, which the catch logs, and the drag is skipped
                        // this frame.
                        int index = BaseSinglton<GameManager>.Instance.ListGameTouchArea[0];
                        if (Input.GetTouch(index).phase == TouchPhase.Moved)
                        {
                            // Horizontal drag yaws about the vehicle by deltaPosition.x ×
                            // deltaTime × 8 degrees, e.g. 10 px at 0.016 s gives 1.28°;
                            // IntervalAngel then records that yaw relative to the vehicle so the
                            // catch-up below holds it.
                            Vector2 TouchDeltaPosition = Input.GetTouch(index).deltaPosition;
                            Vector3 _TargetPosition = _followVehicle.transform.position;

                            // 控制摄像机绕水平轴旋转
                            transform.RotateAround(_TargetPosition, Vector3.up, TouchDeltaPosition.x * Time.deltaTime * 8);

                            //记录拖动后相机与车的角度差
                            IntervalAngel = transform.eulerAngles.y - _followVehicle.transform.eulerAngles.y;
                            camRotation = transform.eulerAngles.y;

                            // 控制摄像机绕垂直轴旋转 并限制摄像机的偏转角度
                            Vector3 perpendicular = Vector3.ProjectOnPlane(transform.right, Vector3.up);

                            //watcherPos:1为前方，-1为后侧方
                            bool watcherPos = Vector3.Cross(transform.forward, _TargetPosition).y >= 0 ? true : false;

                            // 1先限制一个方向的转动，用来获得watcherPos值
                            transform.RotateAround(_TargetPosition, perpendicular, -TouchDeltaPosition.y * Time.deltaTime * 8);
                            // Pitch is tried first and judged afterwards: the sign of the y
                            // component of the cross product of forward with the vehicle position
                            // is compared before and after the step.
                            bool watcherPos2 = Vector3.Cross(transform.forward, _TargetPosition).y >= 0 ? true : false;//真正旋转后watcherPos2值

                            float cameraRotaionX = transform.rotation.eulerAngles.x;

                            // A change in that sign, or an x Euler angle under 45 after the step,
                            // reverses the pitch step by rotating the same amount back, while the
                            // yaw from this drag stays.
                            if (watcherPos != watcherPos2)
                            {
                                //如果旋转到了车的后侧方向，将镜头拉到前方
                                transform.RotateAround(_TargetPosition, perpendicular, TouchDeltaPosition.y * Time.deltaTime * 8);

                                Quaternion defaultRotaion = Quaternion.Euler(85, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

                                //慢慢旋转到初始角度
                                Vector3 Rotaion = Vector3.RotateTowards(transform.rotation.eulerAngles, defaultRotaion.eulerAngles, Time.fixedDeltaTime * 8, 0);
                            }
                            else if (cameraRotaionX < 45)
                            {
                                //如果倾角小于45度会显示车底，则撤销这次旋转
                                transform.RotateAround(_TargetPosition, perpendicular, TouchDeltaPosition.y * Time.deltaTime * 8);

                                Quaternion defaultRotaion = Quaternion.Euler(45, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

                                //慢慢旋转到初始角度
                                Vector3 Rotaion = Vector3.RotateTowards(transform.rotation.eulerAngles, defaultRotaion.eulerAngles, Time.fixedDeltaTime * 8, 0);
                            }

                            _cameraOffSet = transform.position - _followVehicle.transform.position;
                        }
                    }
                    catch (System.ArgumentException e)
                    {
                        Debug.Log(e);
                    }
                    _isZooming = false;

                }

                //双指triggerPressUp用于缩放--------------------
                else if (BaseSinglton<GameManager>.Instance.ListGameTouchArea.Count == 2)
                {
                    //当mobile玩家松手放开摄像头的时候也不能放开缩放功能，只有完全放开两个手指后才能重新按两个手指缩放
                    try
                    {
                        //index=0为屏幕偏左屏幕的touch值，1为偏右。
                        int indexLeft = BaseSinglton<GameManager>.Instance.ListGameTouchArea[0];
                        int indexRight = BaseSinglton<GameManager>.Instance.ListGameTouchArea[1];

                        //固定住一根手指,双指缩放
                        if (Input.GetTouch(indexLeft).phase == TouchPhase.Moved
                            || Input.GetTouch(indexRight).phase == TouchPhase.Moved)
                        {
                            //双指分开
                            Touch finger1 = Input.GetTouch(indexLeft);
                            Touch finger2 = Input.GetTouch(indexRight);

                            _CurrentFingersDis = Vector2.Distance(finger1.position, finger2.position);

                            // The first moved frame of a pinch sets the baseline, so dtdis is 0
                            // there and the camera does not jump.
                            if (!_isZooming)
                            {
                                _LastFingersDis = _CurrentFingersDis;
                                _isZooming = true;
                            }

                            //屏幕点击距离和前后移动幅度不匹配，这个原因用乘以一个常数匹配不了其他机型
                            float dtdis = _CurrentFingersDis - _LastFingersDis; // 两次touch 之间的距离差距 

                            //计算离车的距离，如果距离过近不允许靠近，过远不允许再远离。
                            float distance1 = Vector3.Distance(transform.position, _followVehicle.transform.position);
                            // The proposed step runs along the camera's forward by the pixel
                            // change times deltaTime: fingers 20 px further apart at 0.016 s
                            // propose 0.32 units toward the car.
                            Vector3 vec3Dis = transform.position + transform.forward * dtdis * Time.deltaTime;
                            float distance2 = Vector3.Distance(vec3Dis, _followVehicle.transform.position);
                            if (dtdis != 0)
                            {
                                if (distance2 < 5f)
                                {
                                    // InverseLerp gives the fraction of the step at which the
                                    // distance reaches 5, clamped to 0..1. From 6 toward 4, t =
                                    // 0.5 and half the step is taken; from 4.5 toward 4, t is 0
                                    // and nothing moves; from 4 out to 4.5, t is 1 and the full
                                    // step is taken.
                                    float t = Mathf.InverseLerp(distance1, distance2, 5f);
                                    float lateDis = Mathf.Lerp(0, dtdis * Time.deltaTime, t);
                                    transform.position += transform.forward * lateDis;
                                    Vector3 dirOfCam2Target = _followVehicle.transform.position - transform.position;
                                    // If the car ends up behind the camera (negative dot product),
                                    // the step is reversed, so zooming cannot pass through the
                                    // car.
                                    if (Mathf.Sign(Vector3.Dot(transform.forward, dirOfCam2Target)) < 0)
                                    {
                                        transform.position -= transform.forward * lateDis;
                                    }
                                }
                                else if (distance2 > 5f && distance2 < 10f)
                                {
                                    // Between 5 and 10 the full step is taken; a proposed distance
                                    // of exactly 5 or exactly 10 matches no branch and leaves the
                                    // camera where it is.
                                    transform.position += transform.forward * dtdis * Time.deltaTime;
                                    Vector3 dirOfCam2Target = _followVehicle.transform.position - transform.position;
                                    if (Mathf.Sign(Vector3.Dot(transform.forward, dirOfCam2Target)) < 0)
                                    {
                                        transform.position -= transform.forward * dtdis * Time.deltaTime;
                                    }
                                }
                                else if (distance2 > 10f)
                                {
                                    // Mirror of the near case with a limit of 10: steps that would
                                    // end beyond 10 are cut short near 10, and steps that start
                                    // beyond it and go further are held.
                                    float t = Mathf.InverseLerp(distance1, distance2, 10f);
                                    float lateDis = Mathf.Lerp(0, dtdis * Time.deltaTime, t);
                                    transform.position += transform.forward * lateDis;
                                    Vector3 dirOfCam2Target = _followVehicle.transform.position - transform.position;
                                    if (Mathf.Sign(Vector3.Dot(transform.forward, dirOfCam2Target)) < 0)
                                    {
                                        transform.position -= transform.forward * lateDis;
                                    }
                                }
                            }
                        }

                        // Updated on every pinch frame, moved or not, so dtdis is the change since
                        // the previous frame.
                        _LastFingersDis = _CurrentFingersDis;

                        _cameraOffSet = transform.position - _followVehicle.transform.position;
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                else
                {
                    _isZooming = false;
                }
            }

            //视觉上插值运动最终只需要运动IntervalAngel这个角度
            float deltaAngle = Mathf.LerpAngle(0, rotation % 360 - camRotation % 360 + IntervalAngel, Time.deltaTime * 2);

            transform.RotateAround(_followVehicle.transform.position, Vector3.up,
                deltaAngle);

            _cameraOffSet = transform.position - _followVehicle.transform.position;
            #endregion
        }
    }
}
