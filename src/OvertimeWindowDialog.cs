/*
 * Time-up window that pauses the game and offers three outcomes. Close fails the mission for
 * timeout, Pay spends 35 tickets for more mission time, and the video button gives the same
 * extension after a rewarded video. Each choice plays the out animation and then AnimOutEnd, which
 * hides the window, resumes the game and calls GameManager according to the button that started
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OvertimeWindowDialog : UIDialog<OvertimeWindowDialog>
{
    const string ANIM_UI_IN = "UIWindowIn";
    const string ANIM_UI_OUT = "UIWindowOut";

    private Text _txtTitle;
    private Text _txtContent;
    private Text _txtPay;
    private Text _txtMoney;
    private Text _txtVideo;

    private MultiImageButton _btnClose;
    private MultiImageButton _btnPay;
    private MultiImageButton _btnVideo;

    private Animation _animBtnPay;
    private Animation _animBtnVideo;

    private Animation _anim;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtPay = PanelTran.Find("UIWindow/BtnPart/BtnPay/Txt1").GetComponent<Text>();
        _txtMoney = PanelTran.Find("UIWindow/BtnPart/BtnPay/Txt1/ImgTicket/TxtValue").GetComponent<Text>();
        _txtVideo = PanelTran.Find("UIWindow/BtnPart/BtnVideo/Txt1").GetComponent<Text>();

        _btnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnPay = PanelTran.Find("UIWindow/BtnPart/BtnPay").GetComponent<MultiImageButton>();
        _btnVideo = PanelTran.Find("UIWindow/BtnPart/BtnVideo").GetComponent<MultiImageButton>();

        _animBtnPay = PanelTran.Find("UIWindow/BtnPart/BtnPay").GetComponent<Animation>();
        _animBtnVideo = PanelTran.Find("UIWindow/BtnPart/BtnVideo").GetComponent<Animation>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnPay.onClick.AddListener(() => { OnBtnClick(_btnPay); });
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTitle.text = LanguageManager.Instance.GetValue(1012001);
        _txtContent.text = LanguageManager.Instance.GetValueToFormat(1012002, "30");
        _txtVideo.text = LanguageManager.Instance.GetValue(1012003);
        _txtPay.text = LanguageManager.Instance.GetValue(1007004);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        UtilsTools.PauseGame();
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1.0f, null));
    }

    public override void AfterShow()
    {
        base.AfterShow();
        UtilsTools.SetBgmVolumeWhenPopSecondaryWin();

        // The price shown must match the -35 passed to TicketPlusOrMinus in OnBtnClick; nothing
        // ties the two together.
        _txtMoney.text = 35.ToString();

        // The video button appears only when Times_FreeExtraTime is below 9999 and the ad manager
        // reports a video for the extra-time page. Otherwise only Close and Pay remain.
        if (GameConfig.Times_FreeExtraTime >= 9999 || !AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_EXTRATIME))
        {
            _btnVideo.gameObject.SetActive(false);
        }
        else
        {
            AlneNorAdManager.Instance.OnEvent("ll5ot5", true);
            _btnVideo.gameObject.SetActive(true);
        }
    }

    private void AnimInEnd()
    {
    }

    /// <summary>
    /// Runs after the out clip. Hide and ResumeGame come first, so GameFailed or AddMissionTime run
    /// with the window gone and the game resumed.
    /// </summary>
    private void AnimOutEnd(Button btn)
    {
        Hide();
        UtilsTools.ResumeGame();
        if (btn == _btnClose)
        {
            BaseSinglton<GameManager>.Instance.GameFailed(GameManager.FailReason.TimeOut);
        }
        else if (btn == _btnPay)
        {
            BaseSinglton<GameManager>.Instance.AddMissionTime();
        }
        else if (btn == _btnVideo)
        {
            BaseSinglton<GameManager>.Instance.AddMissionTime();
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
            // Restores the background volume lowered in AfterShow before the out clip; the mission
            // then ends as a timeout.
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, () => { AnimOutEnd(_btnClose); }));
        }
        else if (btn == _btnPay)
        {
            // A true result from TicketPlusOrMinus(-35) counts as a successful charge. On false,
            // the recharge window opens on top, and this window stays shown with the game still
            // paused.
            if(PlayerPrefsTools.TicketPlusOrMinus(-35))
            {
                UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
                TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, () => { AnimOutEnd(_btnPay); }));
            }
            else
            {
                UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.TicketNotEnough);
            }
        }
        else if (btn == _btnVideo)
        {
            // Time is added only from the callback passed to ShowVideo; its int argument is
            // ignored.
            AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_EXTRATIME, (int value) =>
            {
                TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, () => { AnimOutEnd(_btnVideo); }));
            }, new string[] { "3262ys", "9sy7ty" });
        }
    }
}
