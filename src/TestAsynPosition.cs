/*
 * Each frame copies Target's world position and rotation onto this object; nothing happens while
 * Target is unset.
 */
using UnityEngine;


public class TestAsynPosition : MonoBehaviour
{
    public Transform Target;
    void Start()
    {
        
    }

    void Update()
    {
        if (Target !=null)
        {
            transform.position = Target.position;
            transform.rotation = Target.rotation;
        }
    }
}
