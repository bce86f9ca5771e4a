/*
 * Feeds a projector with a live image of one target. A child camera renders orthographically into
 * a screen-sized render texture, which becomes the projector material's _ShadowTex. LateUpdate
 * keeps the rig on the target's position. BuildBind attaches and sets up the component, and
 * ChangeTarget and ChangeTargetOne switch the followed vehicle and the layers the camera draws.
 */
using UnityEngine;
using EVP;

public class Projector_CameraFollow : MonoBehaviour {

	public const string PREFAB_PATH="Camera/Projector_Camera";

	public  Transform  Target;

	Camera _camera;

    public VehicleController VehicleController;

	public Projector _projector;

	public RenderTexture RenderTexture;

    private Vector3 Dir;

    public Transform tr;

    /// <summary>
    /// An existing component is returned as is, without Init; only a newly added one is kept across
    /// scene loads and has its camera enabled.
    /// </summary>
    public static Projector_CameraFollow BuildBind(GameObject parent)
    {
        Projector_CameraFollow projector_CameraFollow = parent.GetComponent<Projector_CameraFollow>();
        if (projector_CameraFollow != null)
        {
            Debug.Log(projector_CameraFollow);
            return projector_CameraFollow;
        }
        else
        {
            projector_CameraFollow = parent.AddComponent<Projector_CameraFollow>();
        }

        projector_CameraFollow.Init();
        return projector_CameraFollow;
    }

    private void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        CloseRender();
    }

    /// <summary>
    /// Calls EnableCamera with true, so the camera is switched on.
    /// </summary>
    public void CloseRender()
    {
        EnableCamera(true);
    }

    private void EnableCamera(bool isEnable)
    {
        if (_camera.enabled != isEnable)
        {
            _camera.enabled = isEnable;
        }
    }

    private void Awake()
    {
    	
		// Awake runs inside AddComponent, so these references exist before Init calls CloseRender.
		// Matching the camera's orthographic size to the projector's makes the rendered area and
		// the projected area cover the same ground.
		_camera = this.gameObject.GetComponentInChildren<Camera> () ;
		_projector =this.transform.GetChild(0).GetComponent<Projector>();
        tr = this.GetComponent<Transform>();
        _camera.orthographic = true;
        _camera.orthographicSize = _projector.orthographicSize;
        _camera.clearFlags = CameraClearFlags.SolidColor;
        //调整映射大小比例
        _projector.aspectRatio = (float)Screen.width / (float)Screen.height;
        // A texture that is already assigned is left alone, and the camera keeps its own target;
        // the projector always receives the camera's target texture.
        if (RenderTexture == null)
        {
            RenderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
            _camera.targetTexture = RenderTexture;
        }
        _projector.material.SetTexture("_ShadowTex", _camera.targetTexture);
    }


    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the rig follows where the target ended up
    /// this frame; only position is copied, not rotation.
    /// </summary>
    private void LateUpdate()
    {
        if (Target == null)
        {
            return;
        }
        tr.position = Target.position; 
    }

    public void SetVisble(bool isVisble)
    {
        if (this.gameObject.activeSelf != isVisble)
        {
            this.gameObject.SetActive(isVisble);
        }
    }
	
	public  void  ChangeTarget(EVP.VehicleController  vehicleController  ) 
	{
        SetVisble(true);
        VehicleController = vehicleController;
		Target= vehicleController.transform;
        tr.position = Target.position;
        // Outside Mall_18x18, the camera takes the scene light's rotation and sits 5 units back
        // from the target along its own forward, so it views the target from the light's
        // direction.
        if (LoadGameData.CurGameingScene != GamingSceneType.Mall_18x18)
        {
            _camera.transform.rotation = LoadGameData.DicGameObj[LoadGameData.CurGameingScene].GetComponent<SceneProjectorLight>().LightQuaternion;
            Vector3 eulerAngles = _camera.transform.forward;
            _camera.transform.position = Target.position + -1* eulerAngles * 5;
        }
        UtilsTools.SetCameraCullingMask(_camera, new int[] { LayerMask.NameToLayer("Vehicle") });
    }

    public void ChangeTargetOne(EVP.VehicleController vehicleController)
    {
        Target = vehicleController.transform;
        tr.position = new Vector3(Target.position.x, Target.position.y + 5, Target.position.z - 7);
        // Adds the Car layer to the culling mask and removes Vehicle, the reverse of
        // ChangeTarget's Vehicle layer setting.
        _camera.cullingMask |= 1 << LayerMask.NameToLayer("Car");
        _camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Vehicle"));
    }
}
