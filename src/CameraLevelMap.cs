/*
 * Wraps the level-map camera: BuildBind attaches or reuses the component, and setting the X axis
 * moves the camera within bounds while the Cloud child follows over a shorter range.
 */
using UnityEngine;

public class CameraLevelMap : MonoBehaviour
{
    private Camera _camera;

    private Transform _transCloud;

    public static string Prefab_Path = "Camera/LevelMapCamera";

    public Transform Transform => base.transform;

    /// <summary>
    /// An existing component is returned as it is; only a newly added one runs Init to fetch the
    /// Camera and the Cloud child.
    /// </summary>
    public static CameraLevelMap BuildBind(GameObject obj)
    {
        CameraLevelMap cameraLevelMap = obj.GetComponent<CameraLevelMap>();
        if (cameraLevelMap != null)
        {
            return cameraLevelMap;
        }
        cameraLevelMap = obj.AddComponent<CameraLevelMap>();
        cameraLevelMap.Init();
        return cameraLevelMap;
    }

    private void Init()
    {
        _camera = GetComponent<Camera>();
        _transCloud = base.transform.Find("Cloud");
    }

    public Camera Camera => _camera;

    public float SetCameraAxisX
    {
        set
        {
            // Camera X is clamped to 17–373 and mapped to cloud X 17–126 by the same fraction: 195
            // is halfway, so the cloud goes to 71.5.
            float clampedX = value;
            if (value < 17f)
            {
                clampedX = 17f;
            }
            if (value > 373f)
            {
                clampedX = 373f;
            }
            base.transform.position = new Vector3(clampedX, base.transform.position.y, base.transform.position.z);
            float progress = Mathf.InverseLerp(17f, 373f, clampedX);
            float cloudX = Mathf.Lerp(17f, 126f, progress);
            _transCloud.position = new Vector3(cloudX, _transCloud.position.y, _transCloud.position.z);
        }
    }

    public float GetCameraAxisX => base.transform.position.x;

    public void OpenRender()
    {
        Camera.enabled = true;
        base.gameObject.SetActive(true);
    }

    public void CloseRender()
    {
        Camera.enabled = false;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike OpenRender and CloseRender, this leaves Camera.enabled unchanged.
    /// </summary>
    public void SetVisble(bool isVisible)
    {
        base.gameObject.SetActive(isVisible);
    }
}
