/*
 * Drives an on-screen automatic gear lever with four slots, P, R, N and D, where the handle can be
 * dragged along a vertical track or a slot can be tapped directly. Pointer callbacks from the
 * handle and the slot objects set a control mode, and FixedUpdate reads that mode each fixed step
 * to either follow the captured pointer or ease the handle toward the chosen target slot. When the
 * handle comes within LightShowDistance of a slot, that slot is lit and the gear is sent to the
 * input object's gear box and to OnShiftGearHandle subscribers, with a sound and a vibration when
 * the lit slot changes. BuildBind resolves every child object once, and Enable supplies the input
 * object that drag and tap selections are sent to.
 */
using System;
using CitySimulation;
using UnityEngine;
using UnityEngine.EventSystems;
using Sound;

public class ControlGear : MonoBehaviour
{
    /// <summary>
    /// Vertical world-space gap under which the handle counts as sitting on a slot; the same value
    /// both lights a slot and commits a gear while dragging.
    /// </summary>
    private const float LightShowDistance = 0.3f;


    /// <summary>
    /// Raised with the gear each time a drag settles near a slot or a slot is tapped; SetGear and
    /// SetGearP do not raise it.
    /// </summary>
    public event Action<TransmissionGearSelector> OnShiftGearHandle;

    #region Data

    #region 车辆档位数据

    /// <summary>
    /// Kind of pointer callback that BindEvent forwards from a PointerHandleEvent to the two
    /// handlers.
    /// </summary>
    private enum EventState
    {
        PutDown = 0,
        Enter = 1,
        PutUp = 2,
        Exit = 3
    }

    /// <summary>
    /// Gear means a pointer is dragging the handle; Free follows a slot tap with no drag; Available
    /// follows the end of a drag; None means the handle rests. Free and Available both make
    /// FixedUpdate glide the handle to GearStayTrans.
    /// </summary>
    private enum GearControlMode
    {
        Gear = 0,
        Free = 1,
        Available = 2,
        None = 3
    }

    /// <summary>
    /// P档
    /// </summary>
    private PointerHandleEvent GearP;

    /// <summary>
    /// R档
    /// </summary>
    private PointerHandleEvent GearR;

    /// <summary>
    /// N档
    /// </summary>
    private PointerHandleEvent GearN;

    /// <summary>
    /// D档
    /// </summary>
    private PointerHandleEvent GearD;

    /// <summary>
    /// 挡位
    /// </summary>
    private PointerHandleEvent Gear;


    /// <summary>
    /// Marker whose x and z fix the handle's track; every position write keeps them, so only y ever
    /// changes.
    /// </summary>
    private Transform GearDefaultPos;

    /// <summary>
    /// Slot highlights: alpha 1 lights one slot, and CloseAllLight sets every slot back to 0 first.
    /// </summary>
    private CanvasGroup GearPLight;
    private CanvasGroup GearRLight;
    private CanvasGroup GearNLight;
    private CanvasGroup GearDLight;
    /// <summary>
    /// Pointer id captured when the handle is pressed; the drag in FixedUpdate follows only this
    /// pointer.
    /// </summary>
    private int GearFingerId;

    private float gearPosX; //挡位坐标

    //Gear是挡位，GearD是D挡位置，GearDefaultPos是复位置
    private float gearPosZ; //挡位坐标

    /// <summary>
    /// Drag limits read once in Init: MaxY is the P slot height and MinY the D slot height.
    /// </summary>
    private float MaxY;
    private float MinY;

    /// <summary>
    /// lastGearSelector is the gear last lit, so SetLight plays feedback only when the lit slot
    /// changes; currentGearSelector is the gear just detected or tapped.
    /// </summary>
    private TransmissionGearSelector lastGearSelector;
    private TransmissionGearSelector currentGearSelector;

    #endregion

    /// <summary>
    /// Slot the handle glides toward in Free and Available modes; set on a tap, while a drag passes
    /// near a slot, and by SetGear and SetGearP.
    /// </summary>
    private Transform GearStayTrans = null;

    /// <summary>
    /// FixedUpdate returns at once while this is false; Enable sets it and DisEnableMode clears it.
    /// </summary>
    private bool isEnable = false;
    //远程遥控是否锁在P档
    private bool isLockOnP = false;
    private GearControlMode gearControlMode = GearControlMode.None;
    /// <summary>
    /// Set by Enable; its GearBox receives the gears chosen by drag or tap.
    /// </summary>
    private CarPhoneInput _carPhoneInput;

    #endregion

    #region Unity

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="root"></param>
    public static ControlGear BuildBind(GameObject root)
    {
        // Reuses an existing component, so Init and the event bindings run only once per root
        // object.
        ControlGear control = root.GetComponent<ControlGear>();
        if (control)
        {
            return control;
        }

        control = root.AddComponent<ControlGear>();
        control.Init();
        return control;
    }

    private void Init()
    {
        // Each slot's press area is its SelectPos child, while the slot object itself carries the
        // CanvasGroup highlight.
        GearD = transform.Find("GearState/GearD/SelectPos").GetComponent<PointerHandleEvent>();
        GearR = transform.Find("GearState/GearR/SelectPos").GetComponent<PointerHandleEvent>();
        GearP = transform.Find("GearState/GearP/SelectPos").GetComponent<PointerHandleEvent>();
        GearN = transform.Find("GearState/GearN/SelectPos").GetComponent<PointerHandleEvent>();
        Gear = transform.Find("Gear").GetComponent<PointerHandleEvent>();

        GearDefaultPos = transform.Find("GearState/DefaultPos");

        GearDLight = transform.Find("GearState/GearD").GetComponent<CanvasGroup>();
        GearRLight = transform.Find("GearState/GearR").GetComponent<CanvasGroup>();
        GearPLight = transform.Find("GearState/GearP").GetComponent<CanvasGroup>();
        GearNLight = transform.Find("GearState/GearN").GetComponent<CanvasGroup>();
        // Taken once from DefaultPos and reused by every position write, which keeps the handle on
        // one vertical line.
        gearPosZ = GearDefaultPos.position.z;
        gearPosX = GearDefaultPos.position.x;
        // Example: with P at y 2 and D at y -1, a dragged handle is clamped to heights from -1 to
        // 2.
        MaxY = GearP.transform.position.y;
        MinY = GearD.transform.position.y;
        // The glide multiplier starts at 1, grows during each glide, and is reset to 1 when the
        // handle lands.
        GearMoveSpeed = 1f;
        BindEvent();
        // The component starts disabled; nothing moves in FixedUpdate until Enable is called.
        DisEnableMode();
    }

    private void BindEvent()
    {
        // The handle reports only press and release: a press starts a drag, and a release hands
        // the handle over to the glide.
        Gear.OnDown += eventData => { GearPointerEvent(eventData, EventState.PutDown); };
        Gear.OnUp += eventData => { GearPointerEvent(eventData, EventState.PutUp); };
        // Every slot reports enter, press, exit and release, each passing its own slot so
        // GearsPointerEvent can tell which one was hit.
        GearD.OnEnter += eventData => { GearsPointerEvent(eventData, GearD, EventState.Enter); };
        GearN.OnEnter += eventData => { GearsPointerEvent(eventData, GearN, EventState.Enter); };
        GearP.OnEnter += eventData => { GearsPointerEvent(eventData, GearP, EventState.Enter); };
        GearR.OnEnter += eventData => { GearsPointerEvent(eventData, GearR, EventState.Enter); };

        GearD.OnDown += eventData => { GearsPointerEvent(eventData, GearD, EventState.PutDown); };
        GearN.OnDown += eventData => { GearsPointerEvent(eventData, GearN, EventState.PutDown); };
        GearP.OnDown += eventData => { GearsPointerEvent(eventData, GearP, EventState.PutDown); };
        GearR.OnDown += eventData => { GearsPointerEvent(eventData, GearR, EventState.PutDown); };

        GearD.OnExit += eventData => { GearsPointerEvent(eventData, GearD, EventState.Exit); };
        GearN.OnExit += eventData => { GearsPointerEvent(eventData, GearN, EventState.Exit); };
        GearP.OnExit += eventData => { GearsPointerEvent(eventData, GearP, EventState.Exit); };
        GearR.OnExit += eventData => { GearsPointerEvent(eventData, GearR, EventState.Exit); };

        GearD.OnUp += eventData => { GearsPointerEvent(eventData, GearD, EventState.PutUp); };
        GearN.OnUp += eventData => { GearsPointerEvent(eventData, GearN, EventState.PutUp); };
        GearP.OnUp += eventData => { GearsPointerEvent(eventData, GearP, EventState.PutUp); };
        GearR.OnUp += eventData => { GearsPointerEvent(eventData, GearR, EventState.PutUp); };
    }

    /// <summary>
    /// Handed to the vibration call on every change of the lit slot.
    /// </summary>
    private static readonly long[] VibrateStrength = new long[] { 0, 50 };

    public void EnableMode(CarPhoneInput carPhoneInput)
    {
    }

    /// <summary>
    /// Stores the input object, parks the handle on P, which also clears any P lock, and only then
    /// turns on fixed-step processing.
    /// </summary>
    public void Enable(CarPhoneInput carPhoneInput)
    {
        //遥控器不锁P
        _carPhoneInput = carPhoneInput;
        SetGearP();

        isEnable = true;
    }

    public void DisEnableMode()
    {
        isEnable = false;
    }

    /// <summary>
    /// SetGearP clears the lock itself, so the lock has to be set after it; while set, both pointer
    /// handlers ignore all input.
    /// </summary>
    public void LockOnP()
    {
        SetGearP();
        isLockOnP = true;
    }

    /// <summary>
    /// Resets both remembered gears to P, so the next slot other than P that gets lit plays the
    /// sound and vibration.
    /// </summary>
    public void UnlockOnP()
    {
        isLockOnP = false;
        lastGearSelector = TransmissionGearSelector.P;
        currentGearSelector = TransmissionGearSelector.P;
    }

    /// <summary>
    /// Snaps the handle onto P with no glide, writes P straight to the vehicle's current gear box,
    /// and relights P without sound or vibration.
    /// </summary>
    public void SetGearP()
    {
        isLockOnP = false;
        GearStayTrans = GearP.transform;
        Gear.transform.position = new Vector3(gearPosX, GearStayTrans.position.y, gearPosZ);
        // A direct field write, so that gear box's LastTransmissionGearSelector is left unchanged,
        // unlike ChangeGearSelector.
        VehicleManager.Instance.CurGearBox.TransmissionGearSelector = TransmissionGearSelector.P;

        // None stops any drag or glide that was in progress.
        gearControlMode = GearControlMode.None;
        SetLight(true);
    }

    #endregion

    /// <summary>
    /// Snaps the handle to the D, R or N slot and writes that gear straight to the vehicle's gear
    /// box, without raising OnShiftGearHandle.
    /// </summary>
    public void SetGear(TransmissionGearSelector gearSelector)
    {
        switch (gearSelector)
        {
            case TransmissionGearSelector.D:
                GearStayTrans = GearD.transform;
                VehicleManager.Instance.CurGearBox.TransmissionGearSelector = TransmissionGearSelector.D;
                break;
            case TransmissionGearSelector.R:
                GearStayTrans = GearR.transform;
                VehicleManager.Instance.CurGearBox.TransmissionGearSelector = TransmissionGearSelector.R;
                break;
            case TransmissionGearSelector.N:
                GearStayTrans = GearN.transform;
                VehicleManager.Instance.CurGearBox.TransmissionGearSelector = TransmissionGearSelector.N;
                break;
        }

        Gear.transform.position = new Vector3(gearPosX, GearStayTrans.position.y, gearPosZ);

        gearControlMode = GearControlMode.None;
        // Chooses the lit slot from the new handle height and plays feedback if it differs from
        // the last lit slot.
        SetLight();
    }

    #region Data

    /// <summary>
    /// Glide multiplier that grows by 1.5 per second of fixed time while a glide runs.
    /// </summary>
    private float GearMoveSpeed;

    /// <summary>
    /// Base rate in both lerp factors; a drag multiplies it by 10.
    /// </summary>
    private const float InitGearMoveSpeed = 4.5f;

    #endregion

    #region Unity

    private void FixedUpdate()
    {
        if (!isEnable)
        {
            return;
        }

        // Free and Available both glide toward GearStayTrans with a factor that grows each step.
        // Example with a 0.02 s step: GearMoveSpeed becomes 1.03, and 0.02 × 4.5 × 1.03 ≈ 0.093,
        // so the handle covers about 9% of the remaining gap.
        if (gearControlMode == GearControlMode.Free || gearControlMode == GearControlMode.Available)
        {
            if (Gear == null || GearStayTrans == null)
            {
                return;
            }

            GearMoveSpeed += 1.5f * Time.fixedDeltaTime;
            Gear.transform.position = new Vector3(gearPosX,
                Mathf.Lerp(Gear.transform.position.y, GearStayTrans.position.y,
                    Time.deltaTime * InitGearMoveSpeed * GearMoveSpeed), gearPosZ);
            // Within 0.2 of the target, the glide ends: the handle snaps onto the slot, the speed
            // resets and the mode returns to None.
            if (Mathf.Abs(Gear.transform.position.y - GearStayTrans.transform.position.y) < 0.2f)
            {
                GearMoveSpeed = 1f;
                gearControlMode = GearControlMode.None;
                Gear.transform.position = new Vector3(gearPosX, GearStayTrans.position.y, gearPosZ);
            }
        }


        // While dragging, the handle follows the captured pointer's height, mapped through the UI
        // camera and clamped between the D and P heights.
        if (gearControlMode == GearControlMode.Gear)
        {
            try
            {
                // GearFingerId is a pointer id: the fingerId of a touch, or below 0 for the mouse.
                // A finger not listed this step leaves the handle where it is.
                int touchIndex = Array.FindIndex(Input.touches, touch => touch.fingerId == GearFingerId);
                if (GearFingerId >= 0 && touchIndex < 0)
                {
                    return;
                }
                // Only the y of the converted world point is used; x and z stay on the track.
                Vector3 mousePosV3_pushGear =
                    UIManager.Instance.UiCamera.ScreenToWorldPoint(touchIndex < 0 ? Input.mousePosition :
                        (Vector3)Input.GetTouch(touchIndex).position); //触摸屏幕，将摄像机坐标转化为世界坐标
                // The factor is deltaTime × 45, for example 0.02 × 45 = 0.9, so the handle closes
                // 90% of the gap to the pointer each step.
                Gear.transform.position = new Vector3(gearPosX,
                    Mathf.Lerp(Gear.transform.position.y, Mathf.Clamp(mousePosV3_pushGear.y, MinY, MaxY),
                        Time.deltaTime * InitGearMoveSpeed * 10), gearPosZ); //以上一步返回的世界坐标齐赋值给摇杆
                // Commits a gear as soon as the dragged handle comes near any slot, so the gear
                // can change mid-drag.
                SetGearStay();
            }
            catch (ArgumentException e)
            {
                // An ArgumentException inside the drag step is logged, and the rest of that drag
                // step is skipped.
                Debug.Log(e);
            }
        }

        // Lights refresh only while the handle is moving; on the step a glide lands the mode is
        // already None, so that step skips the refresh.
        if (gearControlMode != GearControlMode.None)
        {
            SetLight();
        }
    }

    /// <summary>
    /// Checks D, P, R, then N, so D wins where ranges overlap. Example: handle at y 0.9, P at 1.0,
    /// D at -1.0: the D gap of 1.9 fails, the P gap of 0.1 is under 0.3, so P lights. Near no slot,
    /// nothing changes.
    /// </summary>
    private void SetLight(bool isSetP = false)
    {
        if (Mathf.Abs(Gear.transform.position.y - GearD.transform.position.y) < LightShowDistance)
        {
            currentGearSelector = TransmissionGearSelector.D;
            if (lastGearSelector != currentGearSelector)
            {
                //震动
                CloseAllLight();
                GearDLight.alpha = 1;
                lastGearSelector = currentGearSelector;
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_ShiftGears);
                AndroidMethodManager.Instance.Vibrate(VibrateStrength);
            }
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearP.transform.position.y) < LightShowDistance ||
                 isSetP)
        {
            // With isSetP, this branch is taken from any height not near D, and the relight
            // happens even if P was already lit.
            currentGearSelector = TransmissionGearSelector.P;
            if (lastGearSelector != currentGearSelector || isSetP)
            {
                //震动
                CloseAllLight();
                GearPLight.alpha = 1;
                lastGearSelector = currentGearSelector;
                if (!isSetP)
                {
                    BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_ShiftGears);
                    AndroidMethodManager.Instance.Vibrate(VibrateStrength);
                }
            }
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearR.transform.position.y) < LightShowDistance)
        {
            currentGearSelector = TransmissionGearSelector.R;
            if (lastGearSelector != currentGearSelector)
            {
                CloseAllLight();
                GearRLight.alpha = 1;
                lastGearSelector = currentGearSelector;
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_ShiftGears);
                AndroidMethodManager.Instance.Vibrate(VibrateStrength);
            }
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearN.transform.position.y) < LightShowDistance)
        {
            currentGearSelector = TransmissionGearSelector.N;
            if (lastGearSelector != currentGearSelector)
            {
                CloseAllLight();
                GearNLight.alpha = 1;
                lastGearSelector = currentGearSelector;
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_ShiftGears);
                AndroidMethodManager.Instance.Vibrate(VibrateStrength);
            }
        }
    }

    #endregion

    #region Logic

    /// <summary>
    /// 设置车辆档位
    /// </summary>
    private void SetGearStay()
    {
        // If the handle is near no slot, nothing is reported and GearStayTrans keeps its previous
        // target.
        TransmissionGearSelector gearType = TransmissionGearSelector.P;
        // Uses the same order as SetLight, so the committed gear matches the lit slot; gearType's
        // initial P is replaced in every branch that goes on.
        if (Mathf.Abs(Gear.transform.position.y - GearD.transform.position.y) < LightShowDistance)
        {
            GearStayTrans = GearD.transform;
            gearType = TransmissionGearSelector.D;
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearP.transform.position.y) < LightShowDistance)
        {
            GearStayTrans = GearP.transform;
            gearType = TransmissionGearSelector.P;
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearR.transform.position.y) < LightShowDistance)
        {
            GearStayTrans = GearR.transform;
            gearType = TransmissionGearSelector.R;
        }
        else if (Mathf.Abs(Gear.transform.position.y - GearN.transform.position.y) < LightShowDistance)
        {
            GearStayTrans = GearN.transform;
            gearType = TransmissionGearSelector.N;
        }
        else
        {
            return;
        }

        // The check reads VehicleManager's current gear box, but the change goes to the input
        // object's GearBox, which keeps the previous gear as its last selector.
        if (VehicleManager.Instance.CurGearBox != null)
        {
            _carPhoneInput.GearBox.ChangeGearSelector(gearType);

            // Runs on every drag step while the handle stays near a slot, so subscribers can
            // receive the same gear many times in a row.
            if (OnShiftGearHandle != null)
            {
                OnShiftGearHandle.Invoke(gearType);
            }

            // The tracking calls run only when GameConfig.NoviceGuideType is 0, and only for P and
            // D.
            if (GameConfig.NoviceGuideType == 0)
            {
                //匡评分用的打点
                switch (gearType)
                {
                    case TransmissionGearSelector.P:
                        AlneNorAdManager.Instance.TrackEvent("3zqyp6", true);
                        break; //P档触发
                    case TransmissionGearSelector.D:
                        AlneNorAdManager.Instance.TrackEvent("kqk5d9", true);
                        break; //D档触发
                    default:
                    {
                        break;
                    }
                }
            }
        }
    }

    private void CloseAllLight()
    {
        GearDLight.alpha = 0;
        GearPLight.alpha = 0;
        GearRLight.alpha = 0;
        GearNLight.alpha = 0;
    }

    /// <summary>
    /// A press records the pointer and starts a drag; a release, or an exit during a drag, switches
    /// to Available so FixedUpdate glides the handle to the last slot reached.
    /// </summary>
    private void GearPointerEvent(PointerEventData eventData, EventState gearControlState)
    {
        // Locked on P, the lever takes no drag until UnlockOnP.
        if (isLockOnP)
        {
            return;
        }
        switch (gearControlState)
        {
            case EventState.PutDown:
            {
                GearFingerId = eventData.pointerId;
                gearControlMode = GearControlMode.Gear;
                break;
            }
            case EventState.Exit:
            {
                if (gearControlMode == GearControlMode.Gear)
                {
                    gearControlMode = GearControlMode.Available;
                }

                break;
            }
            case EventState.PutUp:
                gearControlMode = GearControlMode.Available;
                break;
        }
    }

    /// <summary>
    /// During a drag, entering a slot selects it at once; with no drag, pressing a slot selects it
    /// and switches to Free so the handle glides there; in Available mode, slot events are ignored.
    /// </summary>
    private void GearsPointerEvent(PointerEventData eventData, PointerHandleEvent pointerHandle,
        EventState gearControlState)
    {
        // Locked on P, no slot can be tapped either.
        if (isLockOnP)
        {
            return;
        }
        if (gearControlMode == GearControlMode.Gear)
        {
            if (gearControlState == EventState.Enter)
            {
                PointerHandleExcute(pointerHandle);
            }
        }
        else if (gearControlMode == GearControlMode.None ||
                 gearControlMode == GearControlMode.Free)
        {
            if (gearControlState == EventState.PutDown)
            {
                gearControlMode = GearControlMode.Free;
                PointerHandleExcute(pointerHandle);
            }
        }
    }

    /// <summary>
    /// Sets the target slot and current gear from the given slot, then sends the gear to the
    /// input's gear box and to subscribers; it does not move the handle itself.
    /// </summary>
    private void PointerHandleExcute(PointerHandleEvent pointerHandle)
    {
        if (pointerHandle == GearD)
        {
            currentGearSelector = TransmissionGearSelector.D;
            GearStayTrans = GearD.transform;
        }
        else if (pointerHandle == GearP)
        {
            currentGearSelector = TransmissionGearSelector.P;
            GearStayTrans = GearP.transform;
        }
        else if (pointerHandle == GearN)
        {
            currentGearSelector = TransmissionGearSelector.N;
            GearStayTrans = GearN.transform;
        }
        else if (pointerHandle == GearR)
        {
            currentGearSelector = TransmissionGearSelector.R;
            GearStayTrans = GearR.transform;
        }

        if (VehicleManager.Instance.CurGearBox != null)
        {
            _carPhoneInput.GearBox.ChangeGearSelector(currentGearSelector);
        }

        if (OnShiftGearHandle != null)
        {
            OnShiftGearHandle.Invoke(currentGearSelector);
        }

        if (GameConfig.NoviceGuideType == 0)
        {
            //匡评分用的打点
            if (pointerHandle == GearP)
            {
                AlneNorAdManager.Instance.TrackEvent("3zqyp6", true);
            } //P档触发
            else if (pointerHandle == GearD)
            {
                AlneNorAdManager.Instance.TrackEvent("kqk5d9", true);
            } //D档触发
        }
    }

    /// <summary>
    /// Stops the vehicle when the target slot opposes the direction of travel: D with negative
    /// speed, R with positive speed, or P at any speed.
    /// </summary>
    private void ShiftGearChangeSpeed()
    {
        if (GearStayTrans == GearD.transform)
        {
            if (VehicleManager.Instance.CurVehicleController.speed < 0)
            {
                VehicleManager.Instance.CurVehicleController.StopVehicle();
            }
        }
        else if (GearStayTrans == GearR.transform)
        {
            if (VehicleManager.Instance.CurVehicleController.speed > 0)
            {
                VehicleManager.Instance.CurVehicleController.StopVehicle();
            }
        }
        else if (GearStayTrans == GearP.transform)
        {
            VehicleManager.Instance.CurVehicleController.StopVehicle();
        }
    }

    #endregion
}
