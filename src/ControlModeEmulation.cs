/*
 * Emulates an on-screen steering wheel: while a finger holds the wheel image, FixedUpdate turns
 * the wheel by the signed angle that finger sweeps around the wheel's screen centre, clamped to
 * ±540 degrees, and writes the angle over 540 to the input object's SteerAxis. After release, and
 * while the vehicle moves, the angle eases back toward zero at a rate that grows with elapsed time
 * and vehicle speed. EnableMode captures the wheel centre in screen space and subscribes the press
 * handlers; DisEnableMode hides the wheel and removes them.
 */
using CitySimulation;
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlModeEmulation : MonoBehaviour, IControlMode
{
    #region STEER

    /// <summary>
    /// Full lock in degrees each way; SteerAxis maps it to the range -1 to 1, so 270 gives 0.5.
    /// </summary>
    private const int MAX_STEER_ANGLE = 540;
    /// <summary>
    /// The recovery time in seconds is this base plus RECOVERY_STEER_TIME_VARIABLE times the
    /// fraction of full lock at release.
    /// </summary>
    private const int RECOVERY_STEER_TIME_BASE = 1;
    private const int RECOVERY_STEER_TIME_VARIABLE = 10;
    /// <summary>
    /// Recovery starts as if this many fixed steps had already passed.
    /// </summary>
    private const int INIT_STEER_SPEED = 3;

    //===========REF================
    private PointerHandleEvent _btnSteerHandleEvent;
    private GameObject _steerFather;

    [SerializeField] private Transform _steerTran;

    //==========DATA================
    private bool _isVisble = false;
    /// <summary>
    /// Screen-space wheel centre captured in EnableMode; every touch direction is measured from it.
    /// </summary>
    public Vector2 SteerCenterPos;
    public Vector2 LastTouchDir;

    [SerializeField] private bool
        _isOn = false;

    [SerializeField] public float
        SteerAngle = 0;

    public int TouchFingerId = 0;

    //================unity================
    private float _steerRecovryLerpTime;

    #endregion

    private CarPhoneInput _carPhoneInput;

    private float _aimRecoverySteerTime = 0f;
    public static ControlModeEmulation BuildBind(GameObject root)
    {
        ControlModeEmulation control = root.GetComponent<ControlModeEmulation>();
        if (control)
        {
            return control;
        }

        control = root.AddComponent<ControlModeEmulation>();
        control.Init();
        return control;
    }

    private void Init()
    {
        _steerFather = gameObject;

        _btnSteerHandleEvent = transform
            .Find("ControlSteeringWheel/ImgSteering").GetComponent<PointerHandleEvent>();
        _steerTran = transform.Find("ControlSteeringWheel/ImgSteering");
        _isOn = false;

        DisEnableMode();
    }

    //方向盘
    public void EnableMode(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
        EnableMode();
    }

    public void EnableMode()
    {
        // Removing before adding keeps one subscription each when EnableMode runs more than once.
        _btnSteerHandleEvent.OnDown -= OnSteerDown;
        _btnSteerHandleEvent.OnUp -= OnSteerUp;
        _steerFather.SetActive(true);
        SteerCenterPos = UIManager.Instance.UiCamera.WorldToScreenPoint(_steerTran.position);
        _btnSteerHandleEvent.OnDown += OnSteerDown;
        _btnSteerHandleEvent.OnUp += OnSteerUp;
        SteerAngle = 0;
        _steerTran.localEulerAngles = new Vector3(0, 0, 0);
        OpenRecoverySteerWheel();
        _isOn = false;
        _isVisble = true;
    }

    public void DisEnableMode()
    {
        _steerFather.SetActive(false);
        _btnSteerHandleEvent.OnDown -= OnSteerDown;
        _btnSteerHandleEvent.OnUp -= OnSteerUp;
        _isOn = false;
        _isVisble = false;
    }

    public void AllowInteract()
    {
        _isVisble = true;
    }

    public void DisAllowInteract()
    {
        _isVisble = false;
    }

    private float SteerAxis => SteerAngle / MAX_STEER_ANGLE;
    private bool _isRecoverSteerWheel = true;

    /// <summary>
    /// 计算方向盘角度
    /// </summary>
    private void FixedUpdate()
    {
        if (!_isVisble)
        {
            return;
        }

        // Unity's positive z rotation is counter-clockwise, so a positive SteerAngle is drawn as a
        // clockwise turn.
        _steerTran.localEulerAngles = new Vector3(0f, 0f, -SteerAngle);
        if (_carPhoneInput != null)
        {
            _carPhoneInput.SteerAxis = SteerAxis;
        }

        if (_isOn)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].fingerId == TouchFingerId)
                {
                    Vector2 currentTouchDir = Input.touches[i].position - SteerCenterPos;
                    float angle = Vector2.Angle(LastTouchDir, currentTouchDir);
                    // A clockwise sweep gives a negative cross-product z and adds to SteerAngle,
                    // matching the drawn rotation.
                    angle = Vector3.Cross(LastTouchDir, currentTouchDir).z < 0 ? angle : -angle;
                    // Example: at 530 degrees, a further 20-degree clockwise sweep stops at 540.
                    SteerAngle = Mathf.Clamp(SteerAngle + angle, -MAX_STEER_ANGLE, MAX_STEER_ANGLE);
                    LastTouchDir = currentTouchDir;
                }
            }
        }

        // t is the elapsed fraction of the recovery time times the speed. Example: released at 540
        // gives 11 s; 1 s later at speed 2, t ≈ (1.06 / 11) × 2 ≈ 0.19.
        if (_isRecoverSteerWheel && VehicleManager.Instance.VehicleSpeed() > 0.05f)
        {
            _steerRecovryLerpTime += Time.fixedDeltaTime;
            float t = Mathf.Clamp01(_steerRecovryLerpTime / _aimRecoverySteerTime) *
                      VehicleManager.Instance.VehicleSpeed();
            SteerAngle = Mathf.Lerp(SteerAngle, 0, t);
        }
    }


    private void OnSteerDown(PointerEventData eventData)
    {
        _isOn = true;
        // Finds the touch at the event's exact position to get its finger id and start direction;
        // if no touch matches, the previous id and direction stay.
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].position == eventData.position)
            {
                TouchFingerId = Input.touches[i].fingerId;
                LastTouchDir = Input.touches[i].position - SteerCenterPos;
            }
        }

        CloseRecoverySteerWheel();
    }

    /// <summary>
    /// 手指Up
    /// </summary>
    /// <param name="eventData"></param>
    private void OnSteerUp(PointerEventData eventData)
    {
        _isOn = false;
        OpenRecoverySteerWheel();
    }

    private void OpenRecoverySteerWheel()
    {
        _isRecoverSteerWheel = true;
        // Fraction of full lock at release. Example: 270 degrees gives 0.5, so the recovery time
        // is 0.5 × 10 + 1 = 6 s.
        float ecScale = Mathf.Abs(SteerAngle / MAX_STEER_ANGLE);
        _steerRecovryLerpTime = INIT_STEER_SPEED * Time.fixedDeltaTime;
        _aimRecoverySteerTime = ecScale * RECOVERY_STEER_TIME_VARIABLE + RECOVERY_STEER_TIME_BASE;
    }

    private void CloseRecoverySteerWheel()
    {
        _isRecoverSteerWheel = false;
    }
}
