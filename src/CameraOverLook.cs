/*
 * Slowly spins the game camera rig while rotation is on. The component sits on the game camera's
 * parent and is found or added there through Instance. StartRotate and StopRotate toggle the flag
 * that Update checks.
 */
using UnityEngine;

public class CameraOverLook : MonoBehaviour
{
    public static Transform GameCameraTrans
    {
        get
        {
            if (_cameraTrans == null)
            {
                _cameraTrans = LoadGameData.GameCamera.transform.parent;
            }
            return _cameraTrans;
        }
    }

    public static CameraOverLook Instance
    {
        get
        {
            CameraOverLook _cameraGarage = GameCameraTrans.GetComponent<CameraOverLook>();
            if (_cameraGarage == null)
            {
                _cameraGarage = GameCameraTrans.gameObject.AddComponent<CameraOverLook>();
            }
            return _cameraGarage;
        }
    }

    /// <summary>
    /// Awake sets this to true when the component is added, so a StopRotate right after stays.
    /// </summary>
    bool IsRotate;

    private static Transform _cameraTrans;
    public Transform CameraTransform
    {
        get
        {
            return GameCameraTrans;
        }
    }

    public void StopRotate()
    {
        IsRotate = false;
    }
    public void StartRotate()
    {
        IsRotate = true;
    }

    void Awake()
    {
        IsRotate = true;
    }

    void Update()
    {
        if (IsRotate)
        {
            // Rotate works in local space by default; at 2 degrees per second a full turn takes
            // 180 seconds.
            this.transform.Rotate(Vector3.up, Time.deltaTime * 2);
        }
    }
}
