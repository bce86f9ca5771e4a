/*
 * Both Start and Update are empty, so this component does nothing.
 */
using UnityEngine;

public class TestLevelCamera : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
