using UnityEngine;

/// <summary>
/// Calls Java methods by name on the device's current activity.
/// </summary>
public class AndroidHandle
{
    private AndroidJavaObject _activity;

    public AndroidHandle()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void CallMethod(string methodName, params object[] args)
    {
        _activity.Call(methodName, args);
    }

    public T CallMethod<T>(string methodName, params object[] args)
    {
        return _activity.Call<T>(methodName, args);
    }
}
