/*
 * Forwards Unity's renderer visibility callbacks to two events, so subscribers can start or stop
 * work as the object enters or leaves any camera's view. ClearEvent removes every subscriber at
 * once.
 */
using UnityEngine;

public class VisibleOrInVisible : MonoBehaviour
{
    const string Anim_Float = "LevelItem_Float";
    const string Anim_Current = "LevelItem_Current";
    
    public event System.Action OnPlayAnimEvent;
    public event System.Action OnStopAnimEvent;
    Animation anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
    }
    /// <summary>
    /// Unity calls these only if a Renderer is on this same GameObject.
    /// </summary>
    private void OnBecameVisible() {
        if (OnPlayAnimEvent!=null)
        {
            OnPlayAnimEvent();
        }
    }

    private void OnBecameInvisible() {
        if (OnStopAnimEvent!=null)
        {
            OnStopAnimEvent();
        }
        
    }
    public void ClearEvent()
    {
        OnPlayAnimEvent = null;
        OnStopAnimEvent = null;
    }

    public void PlayFloat()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
