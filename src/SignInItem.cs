using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 签到物品信息
/// </summary>
public class SignInItem : UIComponet
{
	/// <summary>
	/// The sign in content.
	/// </summary>
	SignInContent signInContent;
	
	/// <summary>
	/// The _txt award.
	/// </summary>
	Text _txtAward;

	/// <summary>
	/// The _txt day.
	/// </summary>
	Text _txtDay;

	/// <summary>
	/// The _img gift.
	/// </summary>
	Image _imgGift;

	/// <summary>
	/// The _obj complete.
	/// </summary>
	GameObject _objComplete;

	/// <summary>
	/// The _img state.
	/// </summary>
	Image _imgState;

	/// <summary>
	/// The _day identifier.
	/// </summary>
	int _dayId;

	/// <summary>
	/// The _on sign in handle.
	/// </summary>
	System.Action _onSignInHandle;

	/// <summary>
	/// Title-strip tint for tiles already signed; line 56 is today's tint and line 58 is for every
	/// other day.
	/// </summary>
	private readonly Color Color_Complete = new Color(0.6627451f, 0.92156863f, 0.0627451f, 1);

	private readonly Color Color_CurDay = new Color(0.99607843f, 0.68235296f, 0f, 1);

	private readonly Color Color_OtherDay = new Color(0.5764706f, 0.5764706f, 0.5764706f, 1);

	/// <summary>
	/// Gets the txt detail.
	/// </summary>
	/// <value>The txt detail.</value>
	public string TxtDetail { get; private set; }

	/// <summary>
	/// Gets the image path.
	/// </summary>
	/// <value>The image path.</value>
	public string ImgPath { get; private set; }

	/// <summary>
	/// Gets the type of the award.
	/// </summary>
	/// <value>The type of the award.</value>
	public SignInContent.AwardTypeEnum AwardType { get; private set; }

	// 是否是当天
	bool _isSignDay;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		// The child paths below must match the tile prefab, or Find returns null and GetComponent
		// throws.
		base.Init();
		_txtAward = ComTran.Find("TxtValue").GetComponent<Text>();
		_txtDay = ComTran.Find("UITitle/TxtName").GetComponent<Text>();
		_imgGift = ComTran.Find("ImagePart/Img").GetComponent<Image>();
		_objComplete = ComTran.Find("UIComplete").gameObject;
		_imgState = ComTran.Find("UITitle").GetComponent<Image>();
		_isSignDay = false;
	}

	/// <summary>
	/// Sets the COM.
	/// </summary>
	/// <param name="dayId">Day identifier.</param>
	/// <param name="OnSignInHandle">On sign in handle.</param>
	public void SetCom(int dayId, System.Action OnSignInHandle)
	{
		_dayId = dayId;
		_onSignInHandle = OnSignInHandle;
		// The indexer throws if the sign-in table has no entry for this day.
		signInContent = ContentManager.Instance.DicSignInContents[dayId];
		ImgShow();
		_txtDay.text = LanguageManager.Instance.GetValueToFormat(1018002, dayId.ToString());
		if (signInContent.AwardType == SignInContent.AwardTypeEnum.Money || signInContent.AwardType == SignInContent.AwardTypeEnum.Ticket ||
		    signInContent.AwardType == SignInContent.AwardTypeEnum.Vehicle)
		{
			_txtAward.text = signInContent.AmountDes;
		}
		else
		{
			// For the other award types AmountDes holds a numeric language key rather than display
			// text, so a non-numeric value throws here.
			_txtAward.text = LanguageManager.Instance.GetValue(int.Parse(signInContent.AmountDes));
		}

		TxtDetail = LanguageManager.Instance.GetValue(signInContent.DetailDes);
		ImgPath = signInContent.ImgPath;
		AwardType = signInContent.AwardType;
		// Before today's sign-in the stored total is the index of today's tile. After it, the
		// total is one past that tile, so one is subtracted. The sign-in callback is then invoked
		// during setup so the owner sees the already-signed state.
		if (SaveDataManager.Instance.CanSignInCurDay())
		{
			ShowSignInDayText(SaveDataManager.Instance.GetTotalSignInDay);
		}
		else
		{
			ShowSignInDayText(SaveDataManager.Instance.GetTotalSignInDay - 1);
			if (_onSignInHandle != null)
			{
				OnSignInHandle();
			}
		}
	}

	/// <summary>
	/// Shows the sign in day text.
	/// </summary>
	/// <param name="curDay">Current day.</param>
	void ShowSignInDayText(int curDay)
	{
		// 当用是哪一天的奖励
		if (_dayId == curDay)
		{
			// Overrides the "day N" text set in SetCom.
			_txtDay.text = "今天";
			_imgState.color = Color_CurDay;
			_isSignDay = true;
			// Today's tile gets the complete mark only when today has already been signed.
			if (!SaveDataManager.Instance.CanSignInCurDay())
			{
				_objComplete.gameObject.SetActive(true);
			}
		}
		else if (_dayId == curDay + 1)
		{
			_txtDay.text = "明天";
			_imgState.color = Color_OtherDay;
		}
		else if (_dayId < curDay)
		{
			// 已经签到
			_objComplete.SetActive(true);
			_imgState.color = Color_Complete;
			_objComplete.gameObject.SetActive(true);
		}
		else
		{
			_imgState.color = Color_OtherDay;
		}
	}

	/// <summary>
	/// Shows the image.
	/// </summary>
	private void ImgShow()
	{
		_imgGift.sprite = UtilsTools.LoadSprite(signInContent.ImgPath);
	}

	/// <summary>
	/// 签到
	/// </summary>
	public void SignIn(bool isDouble)
	{
		// Only the tile marked as today in ShowSignInDayText grants anything; calls on other tiles
		// do nothing.
		if (_isSignDay)
		{
			_objComplete.SetActive(true);
			_imgState.color = Color_Complete;
			// The sign-in is recorded before the reward is granted, and the callback runs after
			// both.
			SaveDataManager.Instance.SignInCurDay();
			GiveReward(isDouble);
			if (_onSignInHandle != null)
			{
				_onSignInHandle();
			}
		}
	}

	public SignInContent CurContent()
	{
		// Non-today tiles return null, so callers must check for it.
		if (_isSignDay)
		{
			return signInContent;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Gives the reward.
	/// </summary>
	/// <param name="isDouble">If set to <c>true</c> is double.</param>
	void GiveReward(bool isDouble)
	{
		// isDouble only affects Money and Ticket, by granting the amount a second time. Energy
		// grants nothing. Interior and Vehicle grant once and treat AmounOrId as an id.
		switch (signInContent.AwardType)
		{
			case SignInContent.AwardTypeEnum.Money: //金币
				PlayerPrefsTools.MoneyPlusOrMinus(signInContent.AmounOrId);
				if (isDouble)
				{
					PlayerPrefsTools.MoneyPlusOrMinus(signInContent.AmounOrId);
				}

				break;
			case SignInContent.AwardTypeEnum.Energy: //体力
				break;
			case SignInContent.AwardTypeEnum.Ticket: //钻石
				PlayerPrefsTools.TicketPlusOrMinus(signInContent.AmounOrId);
				if (isDouble)
				{
					PlayerPrefsTools.TicketPlusOrMinus(signInContent.AmounOrId);
				}

				break;
			case SignInContent.AwardTypeEnum.Interior: //装修
				SaveDataManager.Instance.InteriorBuy(signInContent.AmounOrId);
				break;
			case SignInContent.AwardTypeEnum.Vehicle:
				SaveDataManager.Instance.OwnVehicle(
					(CitySimulation.VehicleManager.Vehicles) signInContent.AmounOrId);
				break;
		}
	} //私有void GiveReward
} //公共类结束
