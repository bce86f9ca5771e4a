/// <summary>
/// The ad and analytics SDK bridge as AlneNorAdManager and AlneNorSdkManager call it.
/// </summary>
public interface IAlneNorSdk
{
    void ShowBanner(int anchor, string eventId);

    void HideBanner();

    /// <summary>
    /// HasInterstitial, HasVideo and HasNative each take the same pageType string as their Show
    /// method.
    /// </summary>
    bool HasInterstitial(string pageType);

    void ShowInterstitial(string pageType);

    bool HasVideo(string pageType);

    void ShowVideo(string pageType);

    bool HasNative(string pageType);

    void ShowCenterNative(int width, int height, string pageType);

    /// <summary>
    /// Unlike ShowCenterNative, which takes only int width and height, this takes float size and
    /// position, designer coordinates and a unity height.
    /// </summary>
    void ShowNative(float width, float height, float x, float y, float designerX, float designerY, float unityHeight, string pageType);

    void HideNative();

    void SetHomeInterstitial(bool state);

    void ShowExit();

    void ShowGoogleEvaluatePage();

    void TrackEvent(string key);

    void OnEvent(string eventId);

    void StartLevel(string levelId);

    void FinishLevel(string levelId);

    void FailLevel(string levelId);

    /// <summary>
    /// Buy and Pay take the same item, count and double price, and differ only by name.
    /// </summary>
    void Buy(string item, int number, double price);

    void Pay(string item, int number, double price);
}
