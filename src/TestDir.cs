/*
 * Keeps a UI arrow image at the screen edge, pointing toward the cube whenever the cube is off
 * screen or behind the camera, and hides the arrow while the cube is visible. Start caches the
 * screen center, the half-diagonal and the image size. Each frame, Update projects the cube into
 * screen space, places the arrow and rotates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestDir : MonoBehaviour {

    public Transform cube;

    public Transform car;

    public Transform image;

    public Camera camera;

    private Vector3 cubeDir;

    private Vector3 carDir;

    private Vector2 screenCenter;

    private float imageWidth;

    private float imageHeight;

    private float distance;

    private Vector2 arrowDir;

    void Start()
    {
        // This is half the screen diagonal, so a direction scaled to it always reaches the screen
        // edge before clamping; on a 1920x1080 screen it is about 1101.5.
        distance = Mathf.Sqrt(Mathf.Pow(Screen.width / 2, 2) + Mathf.Pow(Screen.height / 2, 2));

        screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);

        imageWidth = image.GetComponent<RectTransform>().sizeDelta.x;

        imageHeight = image.GetComponent<RectTransform>().sizeDelta.y;

        arrowDir = Vector2.down;
    }

    // Update is called once per frame
    void Update ()
    {
        Vector3 target_screen_pos = camera.WorldToScreenPoint(cube.position);

        // A negative z means the cube is behind the camera, where its projected point comes out
        // mirrored.
        float flag = Mathf.Sign(target_screen_pos.z);

        Vector2 dis;

        if (flag >= 0)
        {
            if (target_screen_pos.x < 0 ||
                target_screen_pos.x > Screen.width ||
                target_screen_pos.y < 0 ||
                target_screen_pos.y > Screen.height)
            {
                image.gameObject.SetActive(true);

                dis = new Vector2(target_screen_pos.x, target_screen_pos.y) - screenCenter;
            }
            else
            {
                image.gameObject.SetActive(false);

                return;
            }
        }
        else
        {
            image.gameObject.SetActive(true);

            // Flips the projection through the screen so the arrow points to the side where the
            // target really lies.
            dis = new Vector2(Screen.width - target_screen_pos.x, Screen.height - target_screen_pos.y) - screenCenter;
        }

        Vector2 tempV = dis.normalized * distance;

        // Clamping by half the image size keeps the arrow within the screen. For example, a target
        // at (2500, 540) on 1920x1080 gives dis (1540, 0), which scales to x 1101.5 and clamps to
        // 960 minus half the image width.
        float x = Mathf.Clamp(tempV.x, -Screen.width / 2 + imageWidth / 2, Screen.width / 2 - imageWidth / 2);

        float y = Mathf.Clamp(tempV.y, -Screen.height / 2 + imageHeight / 2, Screen.height / 2 - imageHeight / 2);

        image.localPosition = new Vector2(x, y);

        // Vector2.Angle is unsigned, so the screen side sets the sign. In the example above, the
        // angle from down is 90 and x is positive, which turns the arrow to point right.
        float angle = Vector2.Angle(arrowDir, dis);

        int isLeft = ((x <= 0) ? -1 : 1);

        image.localEulerAngles = new Vector3(0, 0, angle * isLeft);
    }
}
