/*
 * Gives the game one Unity component for ads, analytics and in-app purchases. Ad and analytics
 * calls go to AlneNorSdkManager.Instance.CurAlneNorSdk, often after checking that an ad of that
 * page type is available and logging an event id. Purchases run through IAPManager: IapInit builds
 * consumable store items from the recharge table, InPurchasing buys one by table id, and
 * PurchaseSuccess looks that id up again to grant money, tickets or energy and open a reward
 * dialog. Event ids can be sent on every call or once per device, with PlayerPrefs flags recording
 * what was already sent.
 */
using UnityEngine;
using System.Collections.Generic;
public class AlneNorAdManager : MonoBehaviour
{
	private static readonly object _lock = new object();
	private static AlneNorAdManager _instace;

	/// <summary>
	/// Creates the component lazily on a GameObject named (SingleTon)AndroidManager, reusing an
	/// existing object of that name. AndroidMethodManager looks up the same name, so both
	/// components can end up on one object, which is kept across scene loads.
	/// </summary>
	public static AlneNorAdManager Instance
	{
		get
		{
			if (_instace == null)
			{
				lock (_lock)
				{
					GameObject go = GameObject.Find("(SingleTon)AndroidManager");
					if (go == null)
					{
						go = new GameObject("(SingleTon)AndroidManager");
					}
					_instace = go.AddComponent<AlneNorAdManager>();
					DontDestroyOnLoad(go);
				}
			}
			return _instace;
		}
	}
	/// <summary>
	/// Static store item list that IapInit fills only while it is empty.
	/// </summary>
	private static List<IAPItem> iapItems = new List<IAPItem>();
	public void IapInit()
	{
		// The empty check keeps a second call from appending the recharge items again and calling
		// IAPManager.Init again.
		if (iapItems.Count == 0) 
		{
			Instance.AddPurchasingItem (iapItems);
			IAPManager.instance.Init(iapItems);
		}
	}
	private bool isFocus = true;

	/// <summary>
	/// Sends the fixed event id each time the app regains focus after losing it; the first focus at
	/// startup does not count because isFocus starts true.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (!isFocus && focus) {
			OnEvent ("u83z5s", true);
		}
		isFocus = focus;
	}

	public void ShowBanner(int anchor,string eventId)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.ShowBanner(anchor,eventId);
	}

	public void ShowInterstitial(string PageTypes,string onEventId = "")
	{
		// The event is sent only when an interstitial for this page type is available and an id
		// was given, and then on every such call.
		if (AlneNorSdkManager.Instance.CurAlneNorSdk.HasInterstitial(PageTypes)) 
		{ 
			
			if(onEventId != string.Empty)OnEvent (onEventId, true);
			AlneNorSdkManager.Instance.CurAlneNorSdk.ShowInterstitial (PageTypes);
		}
	}

	public void InPurchasing(int ProductId)
	{
		// The table id is sent as a string, matching the productId that AddPurchasingItem
		// registered. The success callback grants the reward; the second callback runs on a failed
		// or unrecognised purchase and the third when purchasing is not yet initialised, and both
		// only log.
		IAPManager.instance.BuyProductID (ProductId.ToString(), (onSuccess) => {
		
			PurchaseSuccess(onSuccess);
		}, () => {
			Debug.Log("@#purchase failed");
		},()=>{
			Debug.Log("网络链接失败");
		});
	}

	void PurchaseSuccess(IAPItem item)
	{
		RechargeContent rechargeContent = null;
		List<RechargeContent> rechargesList = ContentManager.Instance.DataToList<RechargeContent> (ContentManager.Instance.DicRechargeContents);
		// Linear search for the recharge row whose Id, as text, equals the purchased productId; if
		// none matches, nothing is granted and no dialog opens.
		for(int i = 0;i < rechargesList.Count;i ++)
		{
			if(rechargesList[i].Id.ToString() == item.productId)
			{
				rechargeContent = rechargesList[i];
				break;
			}
		}
		if(rechargeContent != null)
		{
			switch(rechargeContent.Type)
			{
			case RechargeContent.RechargeType.Money:
				// Only money is scaled by the chapter coefficient, and the int cast drops any
				// fraction: 99 with a coefficient of 1.5 gives 148.5, granted as 148.
				int money = (int)(rechargeContent.GetNums * GameManager.Instance.ChapterCoe ());
				PlayerPrefsTools.MoneyPlusOrMinus (money);
				UIDialog<ObtainWindowDialog>.Instance.Show (ObtainWindowDialog.ObtainType.money,money);
				break;

			case RechargeContent.RechargeType.Ticket:
				// Tickets and energy are granted at the table amount, without the coefficient.
				PlayerPrefsTools.TicketPlusOrMinus (rechargeContent.GetNums);
				UIDialog<ObtainWindowDialog>.Instance.Show (ObtainWindowDialog.ObtainType.ticket,rechargeContent.GetNums);
				break;

			case RechargeContent.RechargeType.Energy:
				SaveDataManager.Instance.EnergyPlusOrMinus (rechargeContent.GetNums);
				UIDialog<ObtainWindowDialog>.Instance.Show (ObtainWindowDialog.ObtainType.energy,rechargeContent.GetNums);
				break;
			}
		}
	}

	/// <summary>
	/// Appends one consumable store item per recharge row with a positive Cost; rows with a Cost of
	/// zero or less are skipped. The parameter hides the static list of the same name, so items go
	/// into whatever list the caller passes.
	/// </summary>
	public void AddPurchasingItem(List<IAPItem> iapItems)
	{
		List<RechargeContent> rechargesList = ContentManager.Instance.DataToList<RechargeContent> (ContentManager.Instance.DicRechargeContents);
		for(int i = 0;i < rechargesList.Count;i ++)
		{
			if (rechargesList [i].Cost > 0) {
				IAPItem item = new IAPItem ();
				item.productId = rechargesList [i].Id.ToString ();
				// The same store product id is registered for both Google Play and the Apple
				// store.
				item.idGooglePlayStore = rechargesList [i].ProductId;
				item.idAppleStore = rechargesList [i].ProductId;
				item.productType = UnityEngine.Purchasing.ProductType.Consumable;	
				iapItems.Add (item);
			}
		}
	}

	public bool HaveVideo(string pageType)
	{
		return AlneNorSdkManager.Instance.CurAlneNorSdk.HasVideo (pageType);
	}

	/// <summary>
	/// Events are sent only if a video is ready: the first id on every call, the second only once
	/// per device. The video request and onFinish go to AlneNorSdkManager whether or not a video
	/// was ready.
	/// </summary>
	public void ShowVideo(string pageType,System.Action<int> onFinish,params string[] eventIds)
	{
		if (HaveVideo (pageType)) {

			if(eventIds.Length > 0)OnEvent (eventIds[0], true);
			if(eventIds.Length > 1)OnEvent (eventIds[1], false);
		}
		AlneNorSdkManager.Instance.ShowVideo (pageType, onFinish);
	}

	public void ShowExit()
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.ShowExit ();
	}

	public void HideBanner()
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.HideBanner ();
	}

	public void ShowGoogleEvaluatePage()
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.ShowGoogleEvaluatePage ();
	}

	public void ShowCenterNative(int width,int height,string pageType,string eventId = "")
	{
		if(AlneNorSdkManager.Instance.CurAlneNorSdk.HasNative(pageType) && eventId != string.Empty)OnEvent (eventId, true);
		AlneNorSdkManager.Instance.CurAlneNorSdk.ShowCenterNative (width,height,pageType);
	}

	public void ShowNative(float width,float height,float x,float y,string pageType,string eventId = "")
	{
		if(AlneNorSdkManager.Instance.CurAlneNorSdk.HasNative(pageType) && eventId != string.Empty)OnEvent (eventId, true);
		// The fixed 1920 and 1080 are passed as designerX and designerY, with the current
		// Screen.height as unityHeight.
		AlneNorSdkManager.Instance.CurAlneNorSdk.ShowNative (width,height,x,y,1920,1080,Screen.height,pageType);
	}

	public void HideNative()
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.HideNative ();
	}

	public void SetHomeInterstitial(bool state)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.SetHomeInterstitial (state);
	}

	/// <summary>
	/// Ids "0" and "None" are dropped. With isCountDeviceNums set, the event is sent only once per
	/// device, remembered under the PlayerPrefs key "EventID" plus the id.
	/// </summary>
	public void TrackEvent(string eventId, bool isCountDeviceNums = false)
	{
		if (eventId == "0" || eventId == "None")
			return;
		if (!isCountDeviceNums) {
			AlneNorSdkManager.Instance.CurAlneNorSdk.TrackEvent (eventId);
		} else if (PlayerPrefs.GetInt ("EventID" + eventId, 0) == 0) {
			AlneNorSdkManager.Instance.CurAlneNorSdk.TrackEvent (eventId);
			PlayerPrefs.SetInt ("EventID" + eventId, 1);
		}
	}

	public void OnUmengEvent(string eventId)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.OnEvent (eventId);
	}

	public void StartLevel(string levelId)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.StartLevel (levelId);
	}

	public void FinishLevel(string levelId)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.FinishLevel (levelId);
	}

	public void FailLevel(string levelId)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.FailLevel (levelId);
	}

	public void Buy(string item,int number,double price)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.Buy (item,number,price);
	}

	public void Pay(string item,int number,double price)
	{
		AlneNorSdkManager.Instance.CurAlneNorSdk.Pay (item,number,price);
	}

	/// <summary>
	/// Sends to both OnUmengEvent and TrackEvent. With isCountDevice false it sends only once per
	/// device, flagged under the bare event id as the PlayerPrefs key, which is separate from
	/// TrackEvent's key. TrackEvent still skips "0" and "None" here, while OnUmengEvent does not.
	/// </summary>
	public void OnEvent(string eventId, bool isCountDevice = true)
	{
		if (isCountDevice) {
			OnUmengEvent(eventId);
			TrackEvent(eventId, false);
		} else if (PlayerPrefs.GetInt (eventId, 0) == 0) {
			OnUmengEvent(eventId);
			TrackEvent(eventId, false);
			PlayerPrefs.SetInt (eventId, 1);
		}
	}

	/// <summary>
	/// An analytics event, sent like OnEvent.
	/// </summary>
	public void FBEvent(string eventId, bool isCountDevice)
	{
		OnEvent (eventId, isCountDevice);
	}
}
