/*
 * Holds the game's cameras behind one singleton. Init keeps the manager across scene loads,
 * creates the vehicle third-person camera from a resource path and parents it under the manager,
 * and creates the projector follow camera. The overlook and garage cameras are not created here.
 * Their getters fetch them on first use through the components' own Instance properties, which
 * attach them to the scene's camera rigs.
 */
using UnityEngine;

public class CameraManager : BaseSinglton<CameraManager>
{
    VehicleTPCamera _cameraVehicleTP;
    CameraOverLook _cameraOverLook;
    CameraGarage _cameraGarage;
    Projector_CameraFollow _Projector_CameraFollow;

    /// <summary>
    /// Creates the camera if Init has not run, or if the stored object was destroyed, since Unity's
    /// == treats a destroyed object as null.
    /// </summary>
    public VehicleTPCamera VehicleTPCamera
    {
        get
        {
            if (_cameraVehicleTP == null)
            {
                _cameraVehicleTP = CreateCameraVehicleTP();
            }
            return _cameraVehicleTP;
        }
    }

    public CameraOverLook CameraOverLook
    {
        get
        {
            if (_cameraOverLook == null)
            {
                _cameraOverLook = BindCameraOverLook();
            }
            return _cameraOverLook;
        }
    }

    public CameraGarage CameraGarage
    {
        get
        {
            if (_cameraGarage == null)
            {
                _cameraGarage = BindGarageCamera();
            }
            return _cameraGarage;
        }
    }
    /// <summary>
    /// Set only by CreateCameraFollow, with no lazy creation, so it is null until Init or that
    /// method runs.
    /// </summary>
    public Projector_CameraFollow Projector_CameraFollow
    {
        get { return _Projector_CameraFollow; }
    }

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        _cameraVehicleTP = CreateCameraVehicleTP();
        CreateCameraFollow();
    }

    public override void Build()
    {
        base.Build();
    }

    /// <summary>
    /// Assigns the field before returning through the property, so the getter finds it non-null and
    /// returns it instead of calling back here.
    /// </summary>
    private VehicleTPCamera CreateCameraVehicleTP()
    {
        GameObject go = UtilsTools.LoadGameObject("Camera/VehicleTPCamera");
        _cameraVehicleTP = global::VehicleTPCamera.BuildBind(go);
        _cameraVehicleTP.CloseRender();
        _cameraVehicleTP.transform.SetParent(this.transform);
        return this.VehicleTPCamera;
    }

    private CameraOverLook BindCameraOverLook()
    {
        _cameraOverLook = global::CameraOverLook.Instance;
        return _cameraOverLook;
    }

    private CameraGarage BindGarageCamera()
    {
        _cameraGarage = global::CameraGarage.Instance;
        return _cameraGarage;
    }


    /// <summary>
    /// Each call replaces the stored reference with the component bound to the loaded object, and
    /// makes that object active.
    /// </summary>
    public void CreateCameraFollow()
    {
        GameObject go = UtilsTools.LoadGameObject("Camera/Projector_Camera");
        _Projector_CameraFollow = global::Projector_CameraFollow.BuildBind(go);
        _Projector_CameraFollow.SetVisble(true);
    }
}
