/*
 * Drives the garage view camera, which is a rig transform (the garage camera's parent) with the
 * camera as its child. Animations on the rig play the entry, check-in and get-car moves, and
 * events bound to clips call back into the class. When the check-in clip ends, AnimEnd captures
 * the child's start pose and an orbit point at the shown vehicle, then turns on touch input.
 * FixedUpdate turns one-finger drags into orbit and tilt and two-finger pinches into clamped zoom.
 * CheckOut stops input and eases rig and child back to the poses AnimEnd captured.
 */
using UnityEngine;
using System;

public class CameraGarage : MonoBehaviour
{
    #region 动画编辑器常量
    /// <summary>
    /// Clip names looked up in the rig's Animation component; the Play calls and the event bindings
    /// need clips with exactly these names.
    /// </summary>
    private const string ANIM_CHECK_IN = "Camera_Garage_CheckIn"; //检查界面

    private const string ANIM_GARAGE_IN = "GarageCameraIn"; //从第一人称进入

    private const string ANIM_GETCAR_IN = "Camera_Garage_GetCar"; //从取车界面返回
    #endregion

    /// <summary>
    /// Cached in a static field after the first access, so every instance shares it; it is the
    /// garage camera's parent, so moving it carries the camera along.
    /// </summary>
    public static Transform GarageCameraTrans
    {
        get
        {
            if (_cameraTrans == null)
            {
                _cameraTrans = LoadGameData.GarageCamera.transform.parent;
            }
            return _cameraTrans;
        }
    }

    /// <summary>
    /// Not cached: each access looks up the component on the rig and adds one only if absent, so
    /// repeated calls return the same component.
    /// </summary>
    public static CameraGarage Instance
    {
        get
        {
            CameraGarage _cameraGarage = GarageCameraTrans.GetComponent<CameraGarage>();
            if (_cameraGarage == null)
            {
                _cameraGarage = GarageCameraTrans.gameObject.AddComponent<CameraGarage>();
            }
            return _cameraGarage;
        }
    }

    /// <summary>
    /// _canRotate gates touch handling; only AnimEnd sets it and CheckOut clears it. _isZooming
    /// marks that a pinch baseline has been taken.
    /// </summary>
    bool _canRotate;
    bool _isZooming;
    bool _isRecover;
    /// <summary>
    /// Blend rate for recovery; CheckOut sets it to 0.4 and each physics step adds 0.4, so the ease
    /// speeds up as it goes.
    /// </summary>
    float _lerpRecover;

    /// <summary>
    /// Finger spread in screen pixels at the previous and current pinch steps; their difference
    /// drives the zoom.
    /// </summary>
    float _lastFingersDis;
    float _currentFingersDis;

    /// <summary>
    /// Identity rotation the rig slerps back to; the two fields below hold the child camera's local
    /// pose captured in AnimEnd.
    /// </summary>
    Quaternion _targetRotation;
    Vector3 CamOriLocalPos;
    Quaternion CamOriLocalRotate;

    private static Transform _cameraTrans;
    Animation _anim;

    /// <summary>
    /// Invoked when the clip started by PlayGarageCameraIn reaches the event bound in Start.
    /// </summary>
    public Action OnGarageInHandle;

    void Start()
    {
        _canRotate = false;
        _isRecover = false;
        _isZooming = false;
        _targetRotation = Quaternion.Euler(Vector3.zero);

        // A rig that had the component before any Play method loads its animation here.
        LoadAnimation();
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddEvent(_anim.GetClip(ANIM_GARAGE_IN), 1, AnimInEnd);
    }

    /// <summary>
    /// The body runs once per component; the null check keeps the check-in event from being bound
    /// again on every Play call.
    /// </summary>
    private void LoadAnimation()
    {
        if (_anim == null)
        {
            _anim = GarageCameraTrans.GetComponent<Animation>();
            AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
            loader.AddEvent(_anim.GetClip(ANIM_CHECK_IN), 1, AnimEnd);
        }
    }

    void AnimInEnd()
    {
        if (OnGarageInHandle != null)
        {
            OnGarageInHandle();
        }
    }

    public void PlayCheckInAnim()
    {
        LoadAnimation();
        _anim.Play(ANIM_CHECK_IN);
    }

    public void PlayGarageCameraIn()
    {
        LoadAnimation();
        _anim.Play(ANIM_GARAGE_IN);
    }

    /// <summary>
    /// True plays the clip forward from its start; false sets speed -1 and starts at the end, so
    /// the same clip runs in reverse back to its first frame.
    /// </summary>
    public void PlayGetCarAnim(bool isGetCarIn)
    {
        LoadAnimation();
        if (isGetCarIn)
        {
            _anim[ANIM_GETCAR_IN].speed = 1;
            _anim[ANIM_GETCAR_IN].normalizedTime = 0;
            _anim.Play(ANIM_GETCAR_IN);
        }
        else
        {

            _anim[ANIM_GETCAR_IN].speed = -1;
            _anim[ANIM_GETCAR_IN].normalizedTime = 1;
            _anim.Play(ANIM_GETCAR_IN);
        }
    }

    /// <summary>
    /// Starts the ease back to the start pose in FixedUpdate and turns off touch input so drags do
    /// not fight the return.
    /// </summary>
    public void CheckOut()
    {
        _isRecover = true;
        _canRotate = false;
        _lerpRecover = 0.4f;
    }

    /// <summary>
    /// Called by the check-in clip's event. Stores the child camera's local pose as the recovery
    /// target. Sets the orbit point 0.3 above ground at the shown vehicle's x and z, or at the
    /// origin with no vehicle. Stores the unit direction from camera to that point, which zoom
    /// moves along.
    /// </summary>
    void AnimEnd()
    {
        _canRotate = true;
        _zoomTrans = LoadGameData.GarageCamera.transform;
        CamOriLocalPos = _zoomTrans.localPosition;
        CamOriLocalRotate = _zoomTrans.localRotation;
        GameObject vehicle = CitySimulation.VehicleManager.Instance.CurExhibitionVehicleObj;
        if (vehicle != null)
        {
            _targetVector = new Vector3(vehicle.transform.position.x, 0.3f, vehicle.transform.position.z);
        }
        else
        {
            _targetVector = new Vector3(0, 0.3f, 0);
        }
        _targetDir = (_targetVector - _zoomTrans.position).normalized;
    }

    /// <summary>
    /// Snaps the rig to the origin at once; unlike the CheckOut ease, it leaves the child camera's
    /// local pose unchanged.
    /// </summary>
    public void Recover()
    {
        GarageCameraTrans.position = Vector3.zero;
        GarageCameraTrans.eulerAngles = Vector3.zero;
    }

    Transform _zoomTrans;
    Vector3 _targetVector;
    Vector3 _targetDir;

    /// <summary>
    /// Bounds, in world units, on the child camera's distance to the orbit point.
    /// </summary>
    const float MinDistance = 3.4f;
    const float MaxDistance = 5f;
    void FixedUpdate()
    {
        if (_canRotate)
        {
            //=================================转动=================================
            if (BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Count == 1)
            {
                // Exactly one tracked touch orbits. Its stored value is used as an Input.GetTouch
                // index; if that raises ArgumentException, the rest of the step is skipped.
                try
                {
                    int touchId = BaseSinglton<GameManager>.Instance.ListGarageTouchArea[0];
                    if (Input.GetTouch(touchId).phase == TouchPhase.Moved)
                    {
                        Vector2 touchDeltaVec = Input.GetTouch(touchId).deltaPosition;
                        // Horizontal drag spins the rig about a vertical line through the orbit
                        // point; a 10 pixel drag at a 0.02 s step gives 10 × 0.02 × 8 = 1.6
                        // degrees.
                        GarageCameraTrans.RotateAround(_targetVector, Vector3.up, touchDeltaVec.x * Time.fixedDeltaTime * 8f);
                        //检测上下是否旋转到了最远端
                        Vector3 RotateAroundVec = Vector3.ProjectOnPlane(_zoomTrans.right, Vector3.up);
                        // The angle is measured against the world's up axis, so 90 to 135 degrees
                        // keeps the view between level and 45 degrees down.
                        float forwardAngleRecord = Mathf.Acos(Vector3.Dot(_zoomTrans.forward.normalized, Vector3.up)) * Mathf.Rad2Deg;
                        // Vertical drag tilts the child camera about a horizontal axis through the
                        // orbit point, namely its right vector flattened onto the ground plane.
                        _zoomTrans.RotateAround(_targetVector, RotateAroundVec, touchDeltaVec.y * Time.fixedDeltaTime * 8f);
                        float forwardAngle = Mathf.Acos(Vector3.Dot(_zoomTrans.forward.normalized, Vector3.up)) * Mathf.Rad2Deg;
                        Debug.Log(forwardAngle);
                        // Past a limit, the tilt is undone and a fraction t of it is reapplied so
                        // the view lands on the limit: going from 95 to 85 degrees, t = (90 − 95)
                        // / (85 − 95) = 0.5, so half the step is kept and the angle ends near 90.
                        if (forwardAngle < 90)
                        {
                            //如果角度小于90度，则使视角返回到forwardAngleRecord
                            _zoomTrans.RotateAround(_targetVector, RotateAroundVec, -touchDeltaVec.y * Time.fixedDeltaTime * 8f);
                            float t = Mathf.InverseLerp(forwardAngleRecord, forwardAngle, 90);
                            float angleVMax = Mathf.Lerp(0, touchDeltaVec.y * Time.fixedDeltaTime * 8f, t);
                            _zoomTrans.RotateAround(_targetVector, RotateAroundVec, angleVMax);
                        }
                        else if (forwardAngle > 135)
                        {
                            //如果角度大于135，则使视角返回到forwardAngleRecord
                            _zoomTrans.RotateAround(_targetVector, RotateAroundVec, -touchDeltaVec.y * Time.fixedDeltaTime * 8f);
                            // Same clamp at the 135 degree limit: going from 130 to 140 gives t =
                            // 0.5.
                            float t = Mathf.InverseLerp(forwardAngleRecord, forwardAngle, 135);
                            float angleVMax = Mathf.Lerp(0, touchDeltaVec.y * Time.fixedDeltaTime * 8f, t);
                            _zoomTrans.RotateAround(_targetVector, RotateAroundVec, angleVMax);
                        }
                        // Refreshed so later zoom moves along the new line of sight.
                        _targetDir = (_targetVector - _zoomTrans.position).normalized;
                    }
                }
                catch (ArgumentException e)
                {

                }
                // Clearing this makes the next pinch take a fresh baseline instead of comparing
                // against a spread from an older gesture.
                _isZooming = false;

            }
            //=================================缩放=================================
            else if (BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Count == 2)
            {
                try
                {
                    Debug.Log("two");
                    int touchId0 = BaseSinglton<GameManager>.Instance.ListGarageTouchArea[0];
                    int touchId1 = BaseSinglton<GameManager>.Instance.ListGarageTouchArea[1];
                    if (Input.GetTouch(touchId0).phase == TouchPhase.Moved ||
                        Input.GetTouch(touchId1).phase == TouchPhase.Moved)
                    {
                        var touchOne = Input.GetTouch(touchId0);
                        var touchTwo = Input.GetTouch(touchId1);
                        _currentFingersDis = Vector2.Distance(touchOne.position, touchTwo.position);
                        // The first moved step of a pinch sets the baseline to the current spread,
                        // so the offset is 0 and the camera does not jump.
                        if (!_isZooming)
                        {
                            _lastFingersDis = _currentFingersDis;
                            _isZooming = true;
                        }
                        var offest = _currentFingersDis - _lastFingersDis;
                        if (offest != 0)
                        {
                            float tempDis = Vector3.Distance(_zoomTrans.position, _targetVector);
                            // Spreading the fingers (positive offset) moves toward the orbit
                            // point; a 50 pixel change at a 0.02 s step moves 50 × 0.02 × 0.3 =
                            // 0.3 units.
                            _zoomTrans.position += _targetDir * offest * Time.fixedDeltaTime * 0.3f;
                            float currentDis = Vector3.Distance(_zoomTrans.position, _targetVector);
                            // Overshoot is clamped like the tilt: going from 3.6 to 3.3 gives t =
                            // (3.4 − 3.6) / (3.3 − 3.6) ≈ 0.67, which leaves the camera at about
                            // 3.4.
                            if (currentDis < MinDistance)
                            {
                                _zoomTrans.position -= _targetDir * offest * Time.fixedDeltaTime * 0.3f;
                                float t = Mathf.InverseLerp(tempDis, currentDis, MinDistance);
                                _zoomTrans.position += _targetDir * offest * Time.fixedDeltaTime * 0.3f * t;
                            }
                            else if (currentDis > MaxDistance)
                            {
                                _zoomTrans.position -= _targetDir * offest * Time.fixedDeltaTime * 0.3f;
                                float t = Mathf.InverseLerp(tempDis, currentDis, MaxDistance);
                                _zoomTrans.position += _targetDir * offest * Time.fixedDeltaTime * 0.3f * t;
                            }
                        }
                    }

                    // Stored each step so the offset measures only the change since the previous
                    // step.
                    _lastFingersDis = _currentFingersDis;

                }
                catch (ArgumentException e)
                {

                }
            }
            else
            {
                // Any other touch count ends the pinch.
                _isZooming = false;
            }
        }

        if (_isRecover)
        {
            // Each value moves a fraction fixedDeltaTime × _lerpRecover of the remaining way. At a
            // 0.02 s step that fraction starts at 0.008 and reaches 1 after about 125 steps. Lerp
            // and Slerp clamp it to 1, so from then on the values land on their targets.
            GarageCameraTrans.position = new Vector3(Mathf.Lerp(GarageCameraTrans.position.x, 0, Time.fixedDeltaTime * _lerpRecover),
                Mathf.Lerp(GarageCameraTrans.position.y, 0, Time.fixedDeltaTime * _lerpRecover),
                Mathf.Lerp(GarageCameraTrans.position.z, 0, Time.fixedDeltaTime * _lerpRecover));
            GarageCameraTrans.rotation = Quaternion.Slerp(GarageCameraTrans.rotation, _targetRotation, _lerpRecover * Time.fixedDeltaTime);
            _zoomTrans.localPosition = new Vector3(Mathf.Lerp(_zoomTrans.localPosition.x, CamOriLocalPos.x, Time.fixedDeltaTime * _lerpRecover),
                Mathf.Lerp(_zoomTrans.localPosition.y, CamOriLocalPos.y, Time.fixedDeltaTime * _lerpRecover),
                Mathf.Lerp(_zoomTrans.localPosition.z, CamOriLocalPos.z, Time.fixedDeltaTime * _lerpRecover));
            _zoomTrans.localRotation = Quaternion.Slerp(_zoomTrans.localRotation, CamOriLocalRotate, _lerpRecover * Time.fixedDeltaTime);
            _lerpRecover += 0.4f;
            // Unity's Vector3 and Quaternion == compare approximately, so recovery ends once the
            // clamped blend has reached the targets.
            if (GarageCameraTrans.position == Vector3.zero && GarageCameraTrans.eulerAngles == Vector3.zero &&
                _zoomTrans.localPosition == CamOriLocalPos && _zoomTrans.localRotation == CamOriLocalRotate)
            {
                _isRecover = false;
            }
        }
    }
}
