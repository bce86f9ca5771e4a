/*
 * Implements IAlneNorSdk by turning each ad, analytics and level call into a named call on an
 * AndroidHandle, passing the arguments along unchanged. Init must run before any call, because the
 * constructor leaves androidHandle unset. Every call first checks AlneNorSdkManager.ENABLE; when
 * it is off, void calls do nothing and queries return default values, so every Has... check
 * reports false. The string constants are page type names passed as pageType.
 */
using UnityEngine;

public class AlneNorSdk : IAlneNorSdk
{
	public static int TOP			= 0;
	public static int BOTTOM		= 1;

	public static string PAGE_GIFT = "gift";
	public static string PAGE_HOME = "home";
	public static string PAGE_MAIN = "main";
	public static string PAGE_PAUSE = "pause";
	public static string PAGE_EXIT = "exit";
	public static string PAGE_LOADING = "loading";
	public static string PAGE_SWITCHIN = "switchin";
	public static string PAGE_APPOUT = "appout";
	public static string PAGE_SUCCESS = "success";
	public static string PAGE_FAIL = "failed";
	public static string PAGE_DOUBLE = "double";
	public static string PAGE_EVALUATION = "evaluate";
	public static string PAGE_CLUBINFO = "clubinfo";
	public static string PAGE_FREEMONEY = "freemoney";
	public static string PAGE_FREETICKET = "freeticket";
	public static string PAGE_FREEENERGY = "freeenergy";
	public static string PAGE_RESURRECTION = "resurrection";
	public static string PAGE_EXTRATIME = "extratime";
	public static string PAGE_FREEMONEYTICKET = "freemoneyticket";
	public static string PAGE_SIGNIN = "signin";

	private AndroidHandle androidHandle;

	public AlneNorSdk ()
	{
	}

	public bool enable
	{
		get;
		set;
	}

	/// <summary>
	/// The name string is handed to AndroidHandle as is, so its spelling and the argument order
	/// must match what the receiving side expects.
	/// </summary>
	public void CallMethod(string name, params object[] agrus) {
		if (!AlneNorSdkManager.ENABLE) {
			return;
		}
		androidHandle.CallMethod(name, agrus);
	}

	/// <summary>
	/// Variant for methods that return a value; it gives default(T), such as false or null, when
	/// disabled.
	/// </summary>
	public T CallMethod<T>(string name, params object[] agrus) {
		if (!AlneNorSdkManager.ENABLE) {
			return default(T);
		}
		return androidHandle.CallMethod<T>(name, agrus);
	}

	public void Init()
	{
		androidHandle = new AndroidHandle ();
	}

	public void ShowInterstitial(string pageType)
	{
		CallMethod ("ShowInterstitial",pageType);
	}

	/// <summary>
	/// The only virtual member, so a subclass can change how banners are shown.
	/// </summary>
	public virtual void ShowBanner(int anchor,string eventId)
	{
		CallMethod ("ShowBanner", anchor,eventId);
	}

	public void HideBanner()
	{
		CallMethod ("HideBanner");
	}

	public bool HasBanner()
	{
		return CallMethod <bool>("HasBanner");
	}

	public void ShowVideo(string pageType)
	{
		CallMethod ("ShowVideo",pageType);
	}

	public bool HasVideo(string pageType)
	{
		return CallMethod <bool>("HasVideo",pageType);
	}

	public void ShowMore(string pageType)
	{
		CallMethod ("ShowMore",pageType);
	}

	public bool HasMore(string pageType)
	{
		return CallMethod <bool>("HasMore", pageType);
	}

	public void ShowNative(float width,float height,float x,float y,float designerX,float designerY,float unityHeight,string pageType)
	{
		CallMethod ("ShowNative", width,height,x,y,designerX,designerY,unityHeight, pageType);
	}

	public void ShowCenterNative(int width,int height,string pageType)
	{
		CallMethod ("ShowCenterNative", width, height, pageType);
	}

	public bool HasNative(string pageType)
	{
		return CallMethod<bool> ("HasNative", pageType);
	}

	public void HideNative()
	{
		CallMethod ("HideNative");
	}

	public bool HasInterstitial(string pageType)
	{
		return CallMethod <bool>("HasInterstitial",pageType);
	}

	/// <summary>
	/// Sent under the name TrackAdjustEvent, not TrackEvent.
	/// </summary>
	public void TrackEvent(string key)
	{
		CallMethod ("TrackAdjustEvent", key);
	}

	public void ShowExit()
	{
		CallMethod ("ShowExit");
	}

	public void SetLevel(int level)
	{
		CallMethod ("SetLevel", level);
	}

	public void ShowGoogleEvaluatePage()
	{
		CallMethod ("ShowGoogleEvaluatePage");
	}

	public void VerifyPurchase(string orderId,string itemSku,string itemToken,string developerPayload,double price,string priceCurrencyCode)
	{
		CallMethod ("verifyPurchase");
	}

	public void SetHomeInterstitial(bool state)
	{
		
		CallMethod ("SetHomeInterstitial",state);
	}

	public void OnEvent(string eventId)
	{
		// Sent under the name UMengOnEvent.
		CallMethod ("UMengOnEvent",eventId);
	}

	public void StartLevel(string levelId)
	{
		CallMethod ("StartLevel",levelId);
	}

	public void FinishLevel(string levelId)
	{
		CallMethod ("FinishLevel",levelId);
	}

	public void FailLevel(string levelId)
	{
		CallMethod ("FailLevel",levelId);
	}

	public void Buy(string item,int number,double price)
	{
		CallMethod ("Buy",item,number,price);
	}

	public void Pay(string item,int number,double price)
	{
		CallMethod ("Pay",item,number,price);
	}
}
