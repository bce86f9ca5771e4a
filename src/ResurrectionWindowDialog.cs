/*
 * Runs the revive prompt: AfterShow pauses the game, lowers the music, starts an eight-second
 * countdown driven by TimerManager's update event, and decides whether the video button is
 * offered. The player can watch a video, pay 50 tickets or close. Each choice blocks input,
 * restores the music and plays the out animation, and AnimOutEnd then hides the dialog, resumes
 * the game and either revives through GameManager or reports a failed revive. With too few tickets
 * the recharge dialog opens on its ticket tab instead, and AfterHide unsubscribes Update so the
 * countdown stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResurrectionWindowDialog : UIDialog<ResurrectionWindowDialog>
{
    #region 常量
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";
    #endregion

    #region Node

    private Text _txtTitle;
    private Text _txtWindow;
    private Text _txtTicketValue;
    private Text _txtVideo;
    private Text _txtPay;
    private Text _txtCountDownTime;
    private Image _imgUIBlack;

    private MultiImageButton _btnWatchVideo;
    private MultiImageButton _btnClose;
    private MultiImageButton _btnPay;
    private Animation _anim;
    #endregion

    #region 字段
    /// <summary>
    /// Decreased by unscaled time, because the game is paused while this dialog is up.
    /// </summary>
    private float _countDownTime;        //倒计时
    /// <summary>
    /// Collects elapsed time so the countdown label is rewritten about once a second rather than
    /// every frame.
    /// </summary>
    private float _intervalTime;       //计时间隔

    /// <summary>
    /// Cleared by Update once the countdown reaches zero; after that Update returns at once.
    /// </summary>
    private bool _isCountDown;
    #endregion

    #region UIInterface
    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtWindow = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtTicketValue = PanelTran.Find("UIWindow/BtnPart/BtnPay/Txt1/ImgTicket/TxtValue").GetComponent<Text>();
        _txtVideo = PanelTran.Find("UIWindow/BtnPart/BtnVideo/Txt1").GetComponent<Text>();
        _txtCountDownTime = PanelTran.Find("UIWindow/TxtTime").GetComponent<Text>();
        _txtPay = PanelTran.Find("UIWindow/BtnPart/BtnPay/Txt1").GetComponent<Text>();
        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();

        _btnWatchVideo = PanelTran.Find("UIWindow/BtnPart/BtnVideo").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnPay = PanelTran.Find("UIWindow/BtnPart/BtnPay").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnPay.onClick.AddListener(() => OnBtnClick(_btnPay));
        _btnWatchVideo.onClick.AddListener(() => OnBtnClick(_btnWatchVideo));
        _btnClose.onClick.AddListener(() => OnBtnClick(_btnClose));
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTitle.text = LanguageManager.Instance.GetValue(1011001);   
        _txtWindow.text = LanguageManager.Instance.GetValue(1011002);
        _txtVideo.text = LanguageManager.Instance.GetValue(1011003);
        _txtPay.text = LanguageManager.Instance.GetValue(1007004);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The price shown matches the 50 tickets passed to TicketPlusOrMinus in OnBtnClick.
        _txtTicketValue.text = 50.ToString();
        UtilsTools.SetBgmVolumeWhenPopSecondaryWin();
        UtilsTools.PauseGame();
        // Paired with the removal in AfterHide, so Update runs only while the dialog is shown.
        TimerManager.Instance.UpdateEvent += Update;
        // The label and the timer both start at 8, and _intervalTime starts at 0, so the first
        // label change comes one second later.
        _txtCountDownTime.text = 8f.ToString("f0");
        _countDownTime = 8f;
        _intervalTime = 0f;
        _isCountDown = true;
        // Hides the video button when GameConfig.Times_FreeResurrection is at least 9999 or no
        // video is ready; otherwise it reports an event to the ad manager and shows the button.
        if (GameConfig.Times_FreeResurrection >= 9999 || !AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_RESURRECTION))
        {
            _btnWatchVideo.gameObject.SetActive(false);
        }
        else
        {
            AlneNorAdManager.Instance.OnEvent("ps8yio", true);
            _btnWatchVideo.gameObject.SetActive(true);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1f, null));
    }

    /// <summary>
    /// Runs after the out animation, and always hides and resumes the game first. Video and pay
    /// both refresh the revive count and revive, and video also adds to the stored ad count; close
    /// ends the run with the ResurrectFailed reason.
    /// </summary>
    void AnimOutEnd(Button btn)
    {
        Hide();
        UtilsTools.ResumeGame();
        if (btn == _btnWatchVideo)
        {
            BaseSinglton<GameManager>.Instance.RefreshResurrectionTimes();
            BaseSinglton<GameManager>.Instance.Resurrection();
            PlayerPrefsTools.AddAdTimes("TimesFreeResurrection");
        }
        else if (btn == _btnPay)
        {
            BaseSinglton<GameManager>.Instance.RefreshResurrectionTimes();
            BaseSinglton<GameManager>.Instance.Resurrection();
        }
        else if (btn == _btnClose)
        {
            BaseSinglton<GameManager>.Instance.GameFailed(GameManager.FailReason.ResurrectFailed);
        }
    }    
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnWatchVideo)
        {
            // The closing steps run inside the callback given to ShowVideo, and the value passed
            // to that callback is not read.
            AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_RESURRECTION, (value) =>
            {
                // No tap reaches the dialog during its out animation; Show lets taps in again.
                _canvasGroup.blocksRaycasts = false;
                UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
                TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () =>
                {
                    AnimOutEnd(_btnWatchVideo);
                }));      
            }, 
                "o0c49n", "z7gbgd");
        }
        else if (btn == _btnClose)
        {
            _canvasGroup.blocksRaycasts = false;
            UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () =>
            {
                AnimOutEnd(_btnClose);
            }));
        }
        else if (btn == _btnPay)
        {
            // When TicketPlusOrMinus(-50) returns false, this dialog stays open with the game
            // still paused, and the recharge window opens on its ticket tab above it.
            if (PlayerPrefsTools.TicketPlusOrMinus(-50))
            {
                _canvasGroup.blocksRaycasts = false;
                UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
                TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () =>
                {
                    AnimOutEnd(_btnPay);
                }));
            }
            else
            {
                UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.TicketNotEnough);
            }
        }
    }

    /// <summary>
    /// Ticks only while _isCountDown is set. Time left goes down by unscaled frame time; once it is
    /// at or below zero it is set to 0 and ticking stops, and in this method reaching zero does
    /// nothing more. The label uses f0 rounding, so 7.4 seconds left shows as 7 and 7.6 as 8.
    /// </summary>
    public override void Update()
    {
        if (!_isCountDown)
        {
            return;
        }
        if (_countDownTime > 0)
        {
            _countDownTime -= Time.unscaledDeltaTime;
        }
        else
        {
            _isCountDown = false;
            _countDownTime = 0;
        }

        _intervalTime += Time.unscaledDeltaTime;
        if (_intervalTime >= 1f)
        {
            _intervalTime = 0f;
            _txtCountDownTime.text = _countDownTime.ToString("f0");
        }
    }
    #endregion
}
