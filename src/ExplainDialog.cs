/*
 * A timed hint panel whose look and lifetime depend on an ExplainType. Show stores the type and an
 * optional callback, then opens the panel. After showing, Update is hooked to the timer's update
 * event and counts down the type's exist time, then plays the out clip, whose event at time 1
 * calls Hide. AfterHide unhooks Update and runs the stored callback, so the callback fires only
 * after the out clip reaches that event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class ExplainDialog : UIDialog<ExplainDialog>
{
	const string ANIM_UI_IN = "UIExplainIn";
	const string ANIM_UI_OUT = "UIExplainOut";
	
	Text _txtTxt1;

	Animation _anim;

	ExplainType _explainType;

	GameObject _mask;

	private const float GuideGearExistTime = 3;
	private const float MultiTargetExistTime = 4F;

	private float _existTime;
	
	private  static Action go;

	private System.Action OnShowHandle;
	
	// Init
	public override void Init()
	{
		base.Init();
		
		_txtTxt1 = PanelTran.Find("Txt1").GetComponent<Text>();
		_anim = PanelTran.GetComponent<Animation>();
		_mask = PanelTran.Find("AnimationMask").gameObject;

		AnimationEventLoader animationEventLoader = AnimationEventLoader.BuildBind(_anim);
		animationEventLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
	}
	
	/// <summary>
	/// 显示该界面(OnShowHandle,隐藏界面该界面的回调方法)
	/// </summary>
	/// <param name="action"></param>
	public void Show(ExplainType explainType, System.Action action = null)
	{
		_explainType = explainType;
		OnShowHandle = action;
		Show(true);
	}
	
	public override void CanvasShowLogic()
	{
		base.CanvasShowLogic();
		
		if (_explainType == ExplainType.GuideGear)
		{
			_anim.Play(ANIM_UI_IN);
		}
		else
		{
			TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1f, () => { }));
		}
	}
	
	public override void LoadStaticInfo()
	{
		base.LoadStaticInfo();
	}

	private void AnimOutEnd()
	{
		Hide();
	}

	public override void AfterShow()
	{
		base.AfterShow();

		TimerManager.Instance.UpdateEvent += Update;

		switch (_explainType)
		{
			case ExplainType.GuideGear:
				_existTime = GuideGearExistTime;
				_mask.gameObject.SetActive(true);
				// GuideGear shows the mask and blocks input for its 3 seconds. MultiTarget below
				// hides the mask and lets clicks pass through.
				_canvasGroup.blocksRaycasts = true;
				_txtTxt1.text = LanguageManager.Instance.GetValue(4001007);
				break;
			case ExplainType.MultiTarget:
				_existTime = MultiTargetExistTime;
				_mask.gameObject.SetActive(false);
				_canvasGroup.blocksRaycasts = false;
				_txtTxt1.text = LanguageManager.Instance.GetValue(4001008);
				break;
		}
	}

	public override void AfterHide()
	{
		base.AfterHide();

		TimerManager.Instance.UpdateEvent -= Update;

		if (OnShowHandle != null)
		{
			OnShowHandle();
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		// Example: GuideGear starts at 3, so at 60 frames per second the out clip starts after
		// about 180 frames.
		if (_existTime > 0)
		{
			_existTime -= Time.deltaTime;
		}
		else
		{
			_anim.Play(ANIM_UI_OUT);
			// Unhooking here keeps the out clip from being replayed every frame. AfterHide removes
			// the handler again, which does nothing on an event that no longer holds it.
			TimerManager.Instance.UpdateEvent -= Update;
		}
	}
}
