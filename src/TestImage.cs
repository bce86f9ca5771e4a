using UnityEngine;

public class TestImage : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
    /// <summary>
    /// Logs when any camera starts or stops rendering this object.
    /// </summary>
    private void OnBecameVisible()
    {

        Debug.Log("visible");
    }
    private void OnBecameInvisible()
    {
        Debug.Log("Invisible");
    }
    // Update is called once per frame
    void Update () {
	
	}
}
