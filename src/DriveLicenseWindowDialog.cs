/*
 * Shows a timed notice dialog whose texts come from LanguageManager, and then moves the game on to
 * the next level. After the show, Update is hooked to TimerManager's update event and counts frame
 * time. Once the count passes Close_Time it plays the "UIWindowOut" clip. An animation event on
 * that clip calls AnimOutEnd, which hides the dialog and calls GameManager's ExitGameToNextLevel.
 */
using UnityEngine.UI;
using UnityEngine;

public class DriveLicenseWindowDialog : UIDialog<DriveLicenseWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";
    
    /// <summary>
    /// Countdown length in seconds, measured from AfterShow; the comparison is strict, so it must
    /// exceed 3.
    /// </summary>
    private const float Close_Time = 3;
    
    private Text _txtTxtTitle;
    private Text _txtContent1;
    private Text _txtContent2;
    private Text _txtSure;

    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnBtnSure;

    private Animation _anim;

    private float curTime = 0;
    private bool startCountDown;
    
    public override void Init()
    {
        base.Init();
        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent1 = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtContent2 = PanelTran.Find("UIWindow/Txt2").GetComponent<Text>();
        _txtSure = PanelTran.Find("UIWindow/BtnSure/Txt1").GetComponent<Text>();

        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnBtnSure =  PanelTran.Find("UIWindow/BtnSure").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();
        _btnBtnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnBtnClose);
        });
        _btnBtnSure.onClick.AddListener(() =>
        {
            OnBtnClick(_btnBtnSure);
        });

        // The event sits at time 1 of the out clip, so the dialog hides and the level advances
        // when playback reaches that point.
        AnimationEventLoader.BuildBind(_anim, true).AddEvent(_anim.GetClip(ANIM_UI_OUT),1f,AnimOutEnd);
        
        // The countdown is reset here, so it stays idle until AfterShow arms it.
        curTime = 0;
        startCountDown = false;
    }

    public override void CanvasShowLogic()
    {
        // The canvas group starts fully transparent when the in clip begins playing.
        _canvasGroup.alpha = 0;
        _anim.Play(ANIM_UI_IN);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTxtTitle.text = LanguageManager.Instance.GetValue(4001003);
        _txtContent1.text = LanguageManager.Instance.GetValue(4001002);
        _txtContent2.text = LanguageManager.Instance.GetValue(4001022);
        _txtSure.text = LanguageManager.Instance.GetValue(1014002);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        startCountDown = true;
        // Each show adds Update to the timer event and AfterHide removes it, so the countdown only
        // ticks while the dialog is shown.
        TimerManager.Instance.UpdateEvent += Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
    }

    void AnimOutEnd()
    {
        // The dialog is hidden before the next level is requested.
        Hide();
        
        //开启下一关

        BaseSinglton<GameManager>.Instance.ExitGameToNextLevel();
    }

    public override void Update()
    {
        base.Update();
        if (!startCountDown) return;
        // Time.deltaTime is summed, so the delay is wall-clock seconds regardless of frame rate.
        curTime += Time.deltaTime;
        // Once 3 seconds pass after the show, the out animation plays, once.
        if(curTime > Close_Time){
            curTime = 0;
            startCountDown = false;
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
