/*
 * Turns on/off pedal state into per-physics-step inputs for a bound vehicle controller. Callers
 * set IsThrottleOn and IsBakeOn through the Open/Close methods and choose a gear through GearBox.
 * Each FixedUpdate ramps the throttle and resolves the brake, then reshapes the throttle by gear
 * with a park hold, idle creep and direction guard. It reports the raw throttle and writes steer,
 * throttle, brake and handbrake to Target. Until Bindvehicle has set both Target and GearBox,
 * FixedUpdate does nothing.
 */
using EVP;
using System;
using UnityEngine;

public class CarPhoneInput : MonoBehaviour
{
    public EVP.VehicleController Target;

    //转向角(< 0)左转, (1> ~ >0)右转
    [Range(-1f, 1f)]
    public float SteerAxis;
    //当前油门轴(> 0), (0 ~ -1< )
    [Range(0f, 1f)]
    public float ThrottleAxis;
    [Range(0f, 1f)]
    //刹把值
    public float BakeAxis;
    //手刹打开时为1f
    [Range(0f, 1f)]
    public float HandBakeAxis;

    //当前档位
    public GearBox GearBox;

    public bool IsThrottleOn;

    public bool IsBakeOn;

    /// <summary>
    /// Raised by the gear logic in one step and read by the next step's brake check, so an
    /// automatic brake lands one fixed step after the condition that raised it.
    /// </summary>
    public bool IsAutoBake;

    private const float BAKE_LINE_TIME = 0.05f;
    //多长时间从0达到最大值
    private const float THROTTLE_LINE_TIME = 0.5f;

    //切换档位时如果车速度很低, 则保持怠速行驶,此变量是怠速的油门值
    private const float IDING_AXIS = 0.2f;
    //怠速界限
    private const float IDLING_SPEED = 0.5f;

    // 打手刹时影响刹把值得系数
    private const float AFFECT_HAND_BRAKE_COFF = 0f;
    #region PublicMethod

    public TransmissionGearSelector LastTransmissionGearSelector
    {
        get { return GearBox.LastTransmissionGearSelector; }
    }

    public TransmissionGearSelector TransmissionGearSelector
    {
        get { return GearBox.TransmissionGearSelector; }
    }

    /// <summary>
    /// 车当前速度
    /// </summary>
    /// <value>The current speed.</value>
    public float VehicleSpeed
    {
        get
        {
            return Target.speed;
        }
    }

    private void FixedUpdate()
    {
        float tempSteerAxis, tempBakeAxis, tempHandBakeAxis;

        if (Target == null || GearBox == null)
        {
            return;
        }

        if (IsThrottleOn)
        {
            // Ramps at 1/THROTTLE_LINE_TIME per second: with a 0.02 s fixed step each step adds
            // 0.04, so full throttle comes after 25 steps, 0.5 s.
            ThrottleAxis = Mathf.Clamp(ThrottleAxis + Time.fixedDeltaTime / THROTTLE_LINE_TIME, -1f, 1f);
        }
        else
        {
            ThrottleAxis = 0;
        }

        if (IsBakeOn || IsAutoBake)
        {
            BakeAxis = 1f;
            // AFFECT_HAND_BRAKE_COFF is 0, so this writes 0 and the pedal brake never raises the
            // handbrake.
            HandBakeAxis = BakeAxis * AFFECT_HAND_BRAKE_COFF;
        }
        else
        {
            BakeAxis = 0;
            HandBakeAxis = 0;
        }

        tempSteerAxis = SteerAxis;
        tempBakeAxis = BakeAxis;
        tempHandBakeAxis = HandBakeAxis;
        float tempThrottleAxis = ThrottleAxis;

        // Cleared only after the brake check above has used last step's value; the switch below
        // decides whether it is raised again.
        IsAutoBake = false;

        switch (TransmissionGearSelector)
        {
            // Park: no throttle and full handbrake, and the auto brake it requests holds the pedal
            // brake at 1 from the next step on.
            case TransmissionGearSelector.P:
                tempThrottleAxis = 0;
                tempHandBakeAxis = 1f;
                IsAutoBake = true;
                break;
            // Forward gear: rolling backward faster than 0.1 zeroes throttle and raises the auto
            // brake; otherwise the throttle passes through, plus the creep below.
            case TransmissionGearSelector.D:
                //在前进档D位时不能向后退
                if (Target.speed < -0.1f)
                {
                    IsAutoBake = true;
                    tempThrottleAxis = 0;
                }
                else
                {
                    tempThrottleAxis = ThrottleAxis;

                    //没有油门，没有刹车，车的速度低于0.5时，油门设为0.2
                    if (ThrottleAxis <= 0 && BakeAxis <= 0 && Target.speed < IDLING_SPEED)
                    {
                        tempThrottleAxis = IDING_AXIS;
                    }
                    IsAutoBake = false;
                }
                break;
            // Reverse mirrors D: the throttle is negated so the pedal drives backward, forward
            // motion above 0.1 triggers the auto brake, and the idle creep is -0.2 while speed
            // stays above -0.5.
            case TransmissionGearSelector.R:
                if (Target.speed > 0.1f)
                {
                    IsAutoBake = true;
                    tempThrottleAxis = 0;
                }
                else
                {
                    tempThrottleAxis = -ThrottleAxis;
                    if (ThrottleAxis <= 0 && BakeAxis <= 0 && Target.speed > -IDLING_SPEED)
                    {
                        tempThrottleAxis = -IDING_AXIS;
                    }
                    IsAutoBake = false;
                }
                break;
            case TransmissionGearSelector.N:
                tempThrottleAxis = 0;
                break;
            default:
                break;
        }

        // Listeners get the ramped pedal value before gear shaping, so in R or P they still see a
        // positive number.
        if (OnThrottleAxisChangeEvent != null)
        {
            OnThrottleAxisChangeEvent(ThrottleAxis);
        }

        Target.steerInput = tempSteerAxis;

        //限制最高时速
        if (Target.IsOverSpeedLimit())
        {
            // Over the limit only the throttle is cut; steer, brake and handbrake are still
            // written below.
            Target.throttleInput = 0;
        }
        else
        {
            Target.throttleInput = tempThrottleAxis;
        }
        Target.brakeInput = tempBakeAxis;
        Target.handbrakeInput = tempHandBakeAxis;
    }

    public void OpenBake()
    {
        IsBakeOn = true;
    }

    public void CloseBake()
    {
        IsBakeOn = false;
        BakeAxis = 0;
        HandBakeAxis = 0;
    }

    public void OpenThrottle()
    {
        IsThrottleOn = true;
    }

    public void CloseThrottle()
    {
        IsThrottleOn = false;
        // Resetting here makes the next OpenThrottle ramp start from 0.
        ThrottleAxis = 0;
    }

    public void ChangeGearSelector(TransmissionGearSelector gearSelector)
    {
        GearBox.ChangeGearSelector(gearSelector);
    }

    public event Action<float> OnThrottleAxisChangeEvent;

    public void Bindvehicle(EVP.VehicleController vehicleController, GearBox gearBox)
    {
        Target = vehicleController;
        GearBox = gearBox;
    }

    public void SetEnable(bool isEnable)
    {
        enabled = isEnable;
    }

    #endregion

}   //end class
