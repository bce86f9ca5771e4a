using System;

/// <summary>
/// Owns the platform SDK bridge and the pending rewarded-video callback, which the device's answer
/// (AlneNorSdkCallback) runs.
/// </summary>
public class AlneNorSdkManager
{
    /// <summary>
    /// When false, the SDK bridge calls nothing and answers defaults.
    /// </summary>
    public static bool ENABLE = true;

    private static AlneNorSdkManager _instance;

    public static AlneNorSdkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AlneNorSdkManager();
            }
            return _instance;
        }
    }

    public IAlneNorSdk CurAlneNorSdk { get; private set; }

    /// <summary>
    /// Kept from ShowVideo until the device reports the video watched.
    /// </summary>
    private Action<int> _onVedioFinish;

    private AlneNorSdkManager()
    {
        AlneNorSdk alneNorSdk = new AlneNorSdk();
        alneNorSdk.Init();
        CurAlneNorSdk = alneNorSdk;
    }

    public void ShowVideo(string pageType, Action<int> onFinish)
    {
        _onVedioFinish = onFinish;
        CurAlneNorSdk.ShowVideo(pageType);
    }

    /// <summary>
    /// Runs the kept video callback once.
    /// </summary>
    public void InvokeVedioCallback(int value)
    {
        Action<int> onFinish = _onVedioFinish;
        _onVedioFinish = null;
        if (onFinish != null)
        {
            onFinish(value);
        }
    }
}
