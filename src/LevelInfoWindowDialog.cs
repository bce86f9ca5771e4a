/*
 * Shows one level's details (title, reward, target count, optional time limit) and handles its
 * four buttons. ShowWithParam must store the level item before Show, because AfterShow reads it to
 * fill the texts. Play and Close both run the out clip, and the event bound to that clip's end
 * calls AnimOutEnd, which hides the dialog and, for Play only, loads the level. Check and Back
 * play the check-in and check-out clips, whose mid-clip events start and end a GameManager preview
 * of the level.
 */
using UnityEngine;
using UnityEngine.UI;
using Sound;

public class LevelInfoWindowDialog : UIDialog<LevelInfoWindowDialog>
{
    public const string ANIM_UI_IN="UIWindowIn";
    public const string ANIM_UI_OUT = "UIWindowOut";
    public const string ANIM_CHECK_IN = "UILevelInfoCheckIn";
    public const string ANIM_CHECK_OUT = "UILevelInfoCheckOut";
    /// <summary>
    /// Records which button started the out clip, so AnimOutEnd knows what to do; Exit has no case
    /// there and only hides.
    /// </summary>
    private enum DialogExitEnum
    {
        Play,
        Exit
    }

    #region 各对象变量

    private Text _txtTxtTitle;
    private Text _txtTxtBonus;
    private Text _txtTxtBonusValue;
    private Text _txtTxtRuleTarget;
    private Text _txtRuleTarget;
    private Text _txtTxtRulelimitTime;
    private Text _txtRulelimitTimeValue;
    private Text _txtPlay;
    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnBtnCheck;
    private MultiImageButton _btnBtnPlay;
    private MultiImageButton _btnCheckOut;
    private Animation _anim;

    private Pool_LevelItem _curLevelItem;

    private DialogExitEnum _exitType;
    #endregion
    public override void Init()
    {
        base.Init();
        // Paths follow the prefab hierarchy; a renamed child makes Find return null, and the
        // GetComponent call on it throws.
        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtTxtBonus = PanelTran.Find("UIWindow/LevelBonus/TxtBonus").GetComponent<Text>();
        _txtTxtBonusValue = PanelTran.Find("UIWindow/LevelBonus/TxtBonusValue").GetComponent<Text>();
        _txtTxtRuleTarget = PanelTran.Find("UIWindow/LevelRule/RuleTarget/TxtRuleTarget").GetComponent<Text>();
        _txtRuleTarget = PanelTran.Find("UIWindow/LevelRule/RuleTarget/TxtRuleTarget/TxtValue").GetComponent<Text>();
        _txtTxtRulelimitTime = PanelTran.Find("UIWindow/LevelRule/RulelimitTime/TxtRulelimitTime").GetComponent<Text>();
        _txtRulelimitTimeValue = PanelTran.Find("UIWindow/LevelRule/RulelimitTime/TxtRulelimitTime/TxtValue").GetComponent<Text>();
        _txtPlay = PanelTran.Find("UIWindow/BtnPlay/Txt1").GetComponent<Text>();
        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnBtnCheck = PanelTran.Find("UIWindow/BtnCheck").GetComponent<MultiImageButton>();
        _btnBtnPlay = PanelTran.Find("UIWindow/BtnPlay").GetComponent<MultiImageButton>();
        _btnCheckOut = PanelTran.Find("BtnBack").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();
        // Callbacks are attached to clip times (1 on the out clip, 0.5 on the check clips), so
        // button handlers only start clips and the real work runs when playback reaches those
        // points.
        var loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddEvent(_anim.GetClip(ANIM_UI_OUT),1f,AnimOutEnd);
        loader.AddEvent(_anim.GetClip(ANIM_CHECK_IN), 0.5f, AnimCheckIn);
        loader.AddEvent(_anim.GetClip(ANIM_CHECK_OUT), 0.5f, AnimCheckOut);
        // Every listener goes through OnBtnClick, which tells buttons apart by reference.
        _btnBtnClose.onClick.AddListener(()=>OnBtnClick(_btnBtnClose));
        _btnBtnCheck.onClick.AddListener(()=>OnBtnClick(_btnBtnCheck));
        _btnBtnPlay.onClick.AddListener(()=>OnBtnClick(_btnBtnPlay));
        _btnCheckOut.onClick.AddListener(()=>OnBtnClick(_btnCheckOut));
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTxtRuleTarget.text = LanguageManager.Instance.GetValue(1004006);
        _txtTxtRulelimitTime.text = LanguageManager.Instance.GetValue(1004009);
        _txtPlay.text = LanguageManager.Instance.GetValue(1005003);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    public void ShowWithParam(Pool_LevelItem item)
    {
        // The item must be stored before Show, because AfterShow reads _curLevelItem.levelID.
        _curLevelItem = item;
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);
        Show();
    }
    
    public override void AfterShow()
    {
        base.AfterShow();
        var data = UtilsTools.FindLevelContent(_curLevelItem.levelID);
        // Level ids start at 1000, so levelID 1005 shows "LEVEL5".
        _txtTxtTitle.text = "LEVEL" +(_curLevelItem.levelID-1000);
        _txtRuleTarget.text = data.TaskNums.ToString();
        if (SaveDataManager.Instance.Data.LevelDatas[_curLevelItem.levelID].IsPass)
        {
            _txtTxtBonus.text = LanguageManager.Instance.GetValue(1004005);//关卡已经通过 显示重玩奖励
            _txtTxtBonusValue.text = data.RePassReward.ToString();
        }
        else
        {
            _txtTxtBonus.text = LanguageManager.Instance.GetValue(1004004);//关卡未通过直接显示第一次通关奖励
            _txtTxtBonusValue.text = data.FirstPassReward.ToString();
        }

        // Zero or negative TimeLimit hides the whole time row; the value text is a child of the
        // label, so it hides with it.
        if (data.TimeLimit > 0)
        {
            _txtTxtRulelimitTime.gameObject.SetActive(true);
            _txtRulelimitTimeValue.text = UtilsTools.TimeToStringFormat(data.TimeLimit,true);
        }
        else
        {
            _txtTxtRulelimitTime.gameObject.SetActive(false);
        }
        AlneNorAdManager.Instance.OnEvent("LEVEL_INFO_SHOW_EVENT_TOKEN", false);
    }
    /// <summary>
    /// Runs from the event at the end of the out clip, so the game scene loads only after the
    /// window has animated away.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        switch (_exitType)
        {
            case DialogExitEnum.Play:
            {
                // The interstitial shows at most once per day, and never on the very first launch;
                // the flag is cleared right after.
                if (GameConfig.IsFirstInToday&&!GameConfig.IsFirstIn)
                {
                    AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_HOME,"");
                    PlayerPrefsTools.IsFirstInToday = false;
                }
                GameConfig.NewNoviceGuideType = NewNoviceGuideType.CompleteBaseGuide;
                // CurLevel is set before the scene is shown and Build is called.
                BaseSinglton<GameManager>.Instance.CurLevel = _curLevelItem.levelID;
                      
                LoadGameData.ShowGameScene();
                BaseSinglton<GameManager>.Instance.Build();
                UIDialog<LevelDialog>.Instance.Hide();
                break;
            }        
        }

    }
    /// <summary>
    /// Called halfway through the check-in clip, after the level list has started hiding, to
    /// preview this level.
    /// </summary>
    private void AnimCheckIn()
    {
        BaseSinglton<GameManager>.Instance.Preview(_curLevelItem.levelID);
        
    }
    private void AnimCheckOut()
    {
        BaseSinglton<GameManager>.Instance.ExitPreview();
    }
    protected override void OnBtnClick(Button btn)
    {
        if (btn == _btnBtnPlay)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);
            _anim.Play(ANIM_UI_OUT);
            _exitType = DialogExitEnum.Play;
            AlneNorAdManager.Instance.FBEvent("Startgame", false);
        }
        else if (btn == _btnBtnClose)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuOut);
            _anim.Play(ANIM_UI_OUT);
            _exitType = DialogExitEnum.Exit;
        }
        else if (btn == _btnBtnCheck)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            // The level list hides with its own animation while this window plays its check-in
            // clip.
            UIDialog<LevelDialog>.Instance.HideByAnim();
            _anim.Play(ANIM_CHECK_IN);
        }
        else if (btn == _btnCheckOut)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Back);
            UIDialog<LevelDialog>.Instance.Show();
            // Speed -1 and normalizedTime 1 make the clip play from its last frame back to its
            // first.
            _anim[ANIM_CHECK_OUT].speed = -1;
            _anim[ANIM_CHECK_OUT].normalizedTime = 1;
            _anim.Play(ANIM_CHECK_OUT);
        }
    }
}
