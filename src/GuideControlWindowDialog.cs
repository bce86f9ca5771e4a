/*
 * Shows a panel of localized labels for the car controls and runs an optional callback once the
 * player dismisses it. Show(Action) stores the callback and then shows the dialog, which plays the
 * in clip. AfterShow fills the eight labels and tracks an event. The button tracks a second event
 * and plays the out clip. That clip's end event hides the dialog and then invokes the stored
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuideControlWindowDialog : UIDialog<GuideControlWindowDialog>
{
    private const string ANIM_UI_IN = "GuideControlWindowIn";
    private const string ANIM_UI_OUT = "GuideControlWindowOut";

    private Text _txtTxtBrake;
    private Text _txtTxtGas;
    private Text _txtTxtSteeringWheel;
    private Text _txtTxtGearP;
    private Text _txtTxtGearR;
    private Text _txtTxtGearN;
    private Text _txtTxtGearD;
    private Text _txtTxtCamera;

    private Animation _anim;

    private MultiImageButton _btn;

    /// <summary>
    /// Callback set by Show(Action). It is kept after it runs, so a later plain Show() replays the
    /// previous callback when the dialog closes.
    /// </summary>
    private Action OnAnimEndHandle;

    public override void Init()
    {
        base.Init();

        _txtTxtBrake = PanelTran.Find("TxtBrake").GetComponent<Text>();
        _txtTxtGas = PanelTran.Find("TxtGas").GetComponent<Text>();
        _txtTxtSteeringWheel = PanelTran.Find("TxtSteeringWheel").GetComponent<Text>();
        _txtTxtGearP = PanelTran.Find("TxtGearP").GetComponent<Text>();
        _txtTxtGearR = PanelTran.Find("TxtGearR").GetComponent<Text>();
        _txtTxtGearN = PanelTran.Find("TxtGearN").GetComponent<Text>();
        _txtTxtGearD = PanelTran.Find("TxtGearD").GetComponent<Text>();
        _txtTxtCamera = PanelTran.Find("TxtCamera").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();

        _btn = PanelTran.Find("Btn").GetComponent<MultiImageButton>();

        _btn.onClick.AddListener(() => { OnBtnClick(_btn); });
        var eventLoader = AnimationEventLoader.BuildBind(_anim);
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_IN), 1, AnimInEnd);
    }

    /// <summary>
    /// Stores the callback before showing, so it is already in place when the out clip's event
    /// fires. Passing null means nothing extra runs when the dialog closes.
    /// </summary>
    public void Show(Action action)
    {
        OnAnimEndHandle = action;
        Show();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    void AnimInEnd()
    {

    }

    public override void AfterShow()
    {
        base.AfterShow();

        // The labels are set here, not in LoadStaticInfo, so they are rewritten from
        // LanguageManager each time the dialog is shown.
        _txtTxtBrake.text = LanguageManager.Instance.GetValue(4001010);
        _txtTxtGas.text = LanguageManager.Instance.GetValue(4001011);
        _txtTxtSteeringWheel.text = LanguageManager.Instance.GetValue(4001016);
        _txtTxtGearP.text = LanguageManager.Instance.GetValue(4001012);
        _txtTxtGearR.text = LanguageManager.Instance.GetValue(4001013);
        _txtTxtGearN.text = LanguageManager.Instance.GetValue(4001014);
        _txtTxtGearD.text = LanguageManager.Instance.GetValue(4001015);
        _txtTxtCamera.text = LanguageManager.Instance.GetValue(4001009);

        AlneNorAdManager.Instance.TrackEvent("61o6u6", false);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btn)
        {
            AlneNorAdManager.Instance.TrackEvent("u50m9m", true);
            _anim.Play(ANIM_UI_OUT);
        }
    }

    void AnimOutEnd()
    {
        // Hide runs first, so the callback finds this dialog already hidden and may open other UI
        // or show this one again.
        Hide();

        if(OnAnimEndHandle != null)
        {
            OnAnimEndHandle();
        }
    }
}
