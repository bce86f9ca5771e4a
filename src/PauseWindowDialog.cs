/*
 * Pause menu over a running game. Showing it pauses the game, lowers the background music and
 * shows a native ad, and the end of the in animation requests an interstitial. Hiding resumes the
 * game and removes the native ad. Continue and Exit both leave through the out animation, and
 * endType, set before that starts, tells AnimOutEnd whether to just close or to leave for the
 * garage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseWindowDialog : UIDialog<PauseWindowDialog >
{
    /// <summary>
    /// What to do once the out animation finishes: Game just closes, Garage ends the run.
    /// </summary>
    enum AnimEndType
    {
        Game,
        Garage,
    }

    const string ANIM_UI_IN = "UIPauseWindowIn";
    const string ANIM_UI_OUT = "UIPauseWindowOut";

    private Text _txtTitle;
    private Text _txtContinue;
    private Text _txtOptions;
    private Text _txtExit;

    private Image _imgUIBlack;
    private Image _imgImgIcon;
    private Image _imgUILight;

    private MultiImageButton _btnContinue;
    private MultiImageButton _btnOptions;
    private MultiImageButton _btnExit;

    private Animation _anim;

    /// <summary>
    /// Set by Continue or Exit before HideByAnim. Exit sets Garage before the confirm dialog, so a
    /// declined confirm leaves Garage stored until Continue resets it to Game.
    /// </summary>
    private AnimEndType endType;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("TopPart/TxtTitle").GetComponent<Text>();
        _txtContinue = PanelTran.Find("BottomPart/BtnContinue/Txt1").GetComponent<Text>();
        _txtOptions = PanelTran.Find("BottomPart/BtnOptions/Txt1").GetComponent<Text>();
        _txtExit = PanelTran.Find("BottomPart/BtnExit/Txt1").GetComponent<Text>();

        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();
        _imgImgIcon = PanelTran.Find("TopPart/ImgIcon").GetComponent<Image>();
        _imgUILight = PanelTran.Find("BottomPart/BtnContinue/UILight").GetComponent<Image>();

        _btnContinue = PanelTran.Find("BottomPart/BtnContinue").GetComponent<MultiImageButton>();
        _btnOptions = PanelTran.Find("BottomPart/BtnOptions").GetComponent<MultiImageButton>();
        _btnExit = PanelTran.Find("BottomPart/BtnExit").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnContinue.onClick.AddListener(() => { OnBtnClick(_btnContinue); });
        _btnOptions.onClick.AddListener(() => { OnBtnClick(_btnOptions); });
        _btnExit.onClick.AddListener(() => { OnBtnClick(_btnExit); });
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTitle.text = LanguageManager.Instance.GetValue(1007001);
        _txtContinue.text = LanguageManager.Instance.GetValue(1007004);
        _txtOptions.text = LanguageManager.Instance.GetValue(1007003);
        _txtExit.text = LanguageManager.Instance.GetValue(1007002);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        UtilsTools.PauseGame();
        UtilsTools.SetBgmVolumeWhenPopSecondaryWin();
        AlneNorAdManager.Instance.ShowCenterNative(Screen.width / 2, Screen.height / 2, AlneNorSdk.PAGE_PAUSE, "65ugt0");
    }

    public override void AfterHide()
    {
        // Pairs with AfterShow, undoing the pause and the native ad that it started.
        base.AfterHide();
        UtilsTools.ResumeGame();
        AlneNorAdManager.Instance.HideNative();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        PlayIn();
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }

    private void HideByAnim()
    {
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, AnimOutEnd));
    }

    private void PlayIn()
    {
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1.0f, AnimInEnd));
    }

    private void AnimInEnd()
    {
        AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_PAUSE, onEventId: "4xa4yz");
    }

    private void AnimOutEnd()
    {
        Hide();
        // Hide runs first. For Garage, the distance task is completed before the run exits to the
        // menu with the garage flag and the garage scene loads.
        switch (endType)
        {
            case AnimEndType.Game:
                break;
            case AnimEndType.Garage:
                BaseSinglton<GameManager>.Instance.CompleteDistanceTask();
                BaseSinglton<GameManager>.Instance.ExitGameToMenu(isExitToGarage: true);
                LoadGameData.ShowGarageScene();
                break;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnContinue)
        {
            UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
            endType = AnimEndType.Game;
            HideByAnim();
        }
        else if (btn == _btnOptions)
        {
            // The native ad is removed before the options window opens over this one.
            // OptionsWindowDialog shows the ad again in its AfterHide because it is opened with
            // ShowFromType.Game, and this window stays open with the game paused.
            AlneNorAdManager.Instance.HideNative();
            UIDialog<OptionsWindowDialog>.Instance.Show(OptionsWindowDialog.ShowFromType.Game);
        }
        else if (btn == _btnExit)
        {
            endType = AnimEndType.Garage;
            // Nothing happens until the confirm callback runs. It restores the background volume,
            // hides GameDialog and then plays the out animation.
            UIDialog<ConfirmWindowDialog>.Instance.Show(() =>
            {
                UtilsTools.SetBgmVolumeWhenCloseSecondaryWin();
                UIDialog<GameDialog>.Instance.Hide();
                HideByAnim();
            });
        }
    }
}
