using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class testLevelDialog : MonoBehaviour
{
    PointerHandleEvent pointer;
    public Transform cameraTransform;

    Vector3 moveDistance;

    float RatioAcceleration = 0.005f;
    float initSpeed = 0.1f;
    float IntervalTimeRatio;
    void Start()
    {
        pointer = transform.Find("ScrollArea").GetComponent<PointerHandleEvent>();
        pointer.OnDragEvent += Drag;
        moveDistance = cameraTransform.position;
    }

    void Drag(PointerEventData eventData)
    {
        // Drag moves the camera's target at 0.3 world units per pixel, clamped to x between 17
        // and 373; each drag starts the easing slow again.
        float distance = moveDistance.x + eventData.delta.x * 0.3f;
        IntervalTimeRatio = 0;
        if (distance < 17 )
        {
            distance = 17;
        }
        if (distance > 373)
        {
            distance = 373;
        }

        moveDistance = new Vector3(distance, cameraTransform.position.y, cameraTransform.position.z);

    }

    void Down(PointerEventData eventData)
    {
    }

    void Update()
    {
        // The lerp factor grows by 0.005 per second from 0.1 since the last drag, so easing
        // toward the drag target speeds up as the camera settles.
        IntervalTimeRatio += Time.deltaTime * RatioAcceleration;
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, moveDistance, initSpeed + IntervalTimeRatio);
    }

}
