/*
 * Ensures a GameObject carries this component plus a Unity AudioListener, adding both only on the
 * first BuildBind call for that object.
 */
using UnityEngine;

public class AudioListenerInstance : MonoBehaviour {

    public static AudioListenerInstance BuildBind(GameObject obj)
    {
        AudioListenerInstance listener = obj.GetComponent<AudioListenerInstance>();
        if (listener != null)
        {
            return listener;
        }
        // Init runs only here, so an AudioListener is added only when this component is newly
        // attached.
        listener = obj.AddComponent<AudioListenerInstance>();
        listener.Init();
        return listener;
    }

    private void Init()
    {
        gameObject.AddComponent<AudioListener>();
    }
}
