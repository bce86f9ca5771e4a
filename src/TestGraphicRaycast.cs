/*
 * Start subscribes Down to the OnDown event of a PointerHandleEvent on the same object; each down
 * event logs "show".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class testGraphicRaycast : MonoBehaviour
{
    PointerHandleEvent pointerHandle;
    void Start()
    {
        pointerHandle = GetComponent<PointerHandleEvent>();
        pointerHandle.OnDown += Down;
    }

    void Down(PointerEventData handleEvent)
    {
        Debug.Log("show");
    }

    void Update()
    {
        
    }
}
