/*
 * A yes/no confirmation window. Init finds the title, body and button labels under the panel and
 * sends all three buttons to OnBtnClick. LoadStaticInfo fills the texts from localized keys.
 * Show(action) stores the confirm callback, hides the native ad and opens the panel, and the
 * panel's show logic plays the in clip. Close and No play the out clip and hide the panel when it
 * ends, while Yes does the same and also calls the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConfirmWindowDialog : UIDialog<ConfirmWindowDialog>
{
	const string ANIM_UI_IN = "UIWindowIn";
	const string ANIM_UI_OUT = "UIWindowOut";
	
	Text _txtTxtTitle;
	Text _txtContent;
	Text _txtYes;
	Text _txtNo;
	MultiImageButton _btnBtnClose;
	MultiImageButton _btnBtnYes;
	MultiImageButton _btnBtnNo;

	Animation _anim;

	/// <summary>
	/// Each Show call sets this, and only the Yes branch calls it. It may be null, and that branch
	/// checks for null.
	/// </summary>
	System.Action ConfirmHandle;
	
	// Init
	public override void Init()
	{
		base.Init();
		
		_txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
		_txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
		_txtYes = PanelTran.Find("UIWindow/BtnYes/Txt1").GetComponent<Text>();
		_txtNo = PanelTran.Find("UIWindow/BtnNo/Txt1").GetComponent<Text>();

		_anim = PanelTran.GetComponent<Animation>();
		
		_btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
		_btnBtnYes = PanelTran.Find("UIWindow/BtnYes").GetComponent<MultiImageButton>();
		_btnBtnNo = PanelTran.Find("UIWindow/BtnNo").GetComponent<MultiImageButton>();
		
		_btnBtnClose.onClick.AddListener(() => { OnBtnClick(_btnBtnClose); });
		_btnBtnYes.onClick.AddListener(() => { OnBtnClick(_btnBtnYes); });
		_btnBtnNo.onClick.AddListener(() => { OnBtnClick(_btnBtnNo); });
	}

	/// <summary>
	/// Canvas the show logic.
	/// </summary>
	public override void CanvasShowLogic()
	{
		base.CanvasShowLogic();
		TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1f, null));
	}
	
	public void Show(System.Action actionConfirm)
	{
		ConfirmHandle = actionConfirm;
		AlneNorAdManager.Instance.HideNative();
		Show(true);
	}

	public override void LoadStaticInfo()
	{
		base.LoadStaticInfo();

		_txtTxtTitle.text = LanguageManager.Instance.GetValue(1008001);
		_txtContent.text = LanguageManager.Instance.GetValue(1008002);
		_txtNo.text = LanguageManager.Instance.GetValue(1008003);
		_txtYes.text = LanguageManager.Instance.GetValue(1008004);
	}

	public override void AfterShow()
	{
		base.AfterShow();
	}
	
	protected override void OnBtnClick(Button btn)
	{
		base.OnBtnClick(btn);
		if (btn == _btnBtnClose || btn == _btnBtnNo)
		{
			TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () => { 
				Hide();
			}));
		}
		else if (btn == _btnBtnYes)
		{
			TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () =>
			{
				Hide();
			}));
			// The callback runs at once, while the out clip is still playing. Hide runs only
			// later, from the animation's completion callback.
			if (ConfirmHandle != null)
			{
				ConfirmHandle();
			}
		}
	}
}
