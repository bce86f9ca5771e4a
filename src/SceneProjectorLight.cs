/*
 * Caches the world rotation of the child named BakedLight. Start reads it, or the getter reads it
 * if it is asked for first.
 */
using UnityEngine;

public class SceneProjectorLight : MonoBehaviour
{
    private Quaternion lightQuaternion = Quaternion.identity;

    public Quaternion LightQuaternion
    {
        get
        {
            // Identity marks a rotation that has not been read yet, so a BakedLight whose rotation
            // really is identity gets looked up again on every access.
            if (lightQuaternion == Quaternion.identity)
            {
                lightQuaternion = transform.Find ("BakedLight").rotation;
            }
            
            return lightQuaternion;
        }
    }

    // Use this for initialization
    void Start()
    {
        lightQuaternion = transform.Find ("BakedLight").rotation;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
