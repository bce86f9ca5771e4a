using UnityEngine;

public class TestCameraRay : MonoBehaviour
{
    Ray ray;
    Camera camera;
    void Start()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        // Casts from the centre of the screen each frame and logs the first collider hit.
        ray = camera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        // DrawLine takes an end point, so the line ends 100 units along the ray.
        Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            Debug.Log(hit.collider.name);
        }
        Debug.Log(ray.origin);
    }
}
