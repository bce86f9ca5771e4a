/*
 * Shows the level-complete screen with the pass time, best time, reward and next-level energy
 * cost. ShowByAnim stores the PassLevelInfo and opens the window, and AfterShow fills the texts,
 * records a new best time and every second success shows the video part that can double the
 * reward. Each button first opens the level gift window, and its callback sets endType and plays
 * the out clip. AnimOutEnd then runs the GameManager exit that endType selects. While the window
 * is visible, Update moves the shown reward toward _finalMoneyValue a few coins per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CitySimulation;
using Sound;

public class SuccessWindowDialog : UIDialog<SuccessWindowDialog>
{
    #region 文件变量
    //动画
    private const string ANIM_UI_IN = "UISuccessWindowIn";
    private const string ANIM_UI_OUT = "UISuccessWindowOut";

    /// <summary>
    /// 动画结束类型
    /// </summary>
    private enum AnimEndType
    {
        Back,           //返回
        Level,          //重玩
        Next,           //下一关
        DoubleAward,    //双倍
        OffRoad,        //离开越野
        PlayOffRoad,    //游玩越野
        NewChapter,     //新章节
    }
    #endregion

    #region 控件变量
    //文本
    private Text _txtTitle;         //标题
    private Text _txtNext;          //不需要广告下一关
    private Text _txtVideo;         //视频下一关
    private Text _txtMiddleTitle;
    private Text _txtBonus;         //普通背景“奖励”
    private Text _txtGameTime;      //游戏时间
    private Text _txtBestTimeText;  //等级时间
    private Text _txtBestTime;      //等级时间
    private Text _txtReward;        //普通获得奖励
    private Text _txtWorldRank;     //世界等级

    private Text _txtDoubleTitle;   //双倍标题
    private Text _txtDoubleContent; //双倍内容
    private Text _txtDouble;        //双倍奖励标签
    private Text _txtDoubleReward;  //双倍获得奖励

    private Text _txtNextLevelConsume;  //关卡消耗

    //按钮
    private MultiImageButton _btnExit;
    private MultiImageButton _btnNext;
    private MultiImageButton _btnWatchVideo;

    //部件
    private GameObject _objAdPart;      //广告部分
    private Animation _animUIBonusLight;    //光动画
    //其他
    private Animation _anim;    //动画
    #endregion

    #region 数据变量
    //动画
    private AnimEndType endType;
    //数据
    private PassLevelInfo _passLevelInfo;
    private TopPartItem _itemTopPart;   //顶部部件

    /// <summary>
    /// _curMoneyValue is what the reward text currently shows; Update moves it toward
    /// _finalMoneyValue, which the video reward raises to twice the pass reward.
    /// </summary>
    private int _curMoneyValue;     //展示的金钱值
    private int _finalMoneyValue;   //最后需要展示的值
    /// <summary>
    /// Passed to the level gift window on each button press and then set true, so only the first
    /// gift window opened from this screen receives false.
    /// </summary>
    private bool _hasClickBtn;      //是否点过按钮
    private int _intervalMoney;     //需要逐渐增长的金钱  
    private int _increasement;      //增长量
    /// <summary>
    /// Divisor for the reward count-up step: a larger value gives smaller steps and a slower count.
    /// </summary>
    private const int ChangeSpeed = 10; //原来为12个金币暂定改为10个
    #endregion

    #region 控件控制方法
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("TopPart/TxtTitle").GetComponent<Text>();
        _txtNext = PanelTran.Find("BottomPart/BtnNext/Txt1").GetComponent<Text>();
        _txtVideo = PanelTran.Find("VideoPart/BtnVideo/Txt1").GetComponent<Text>();
        _txtMiddleTitle = PanelTran.Find("MiddlePart/TxtTitle").GetComponent<Text>();
        _txtGameTime = PanelTran.Find("MiddlePart/TxtTime").GetComponent<Text>();
        _txtBestTimeText = PanelTran.Find("MiddlePart/TxtRecordTime").GetComponent<Text>();
        _txtBestTime = PanelTran.Find("MiddlePart/TxtRecordTime/TxtValue").GetComponent<Text>();
        _txtReward = PanelTran.Find("MiddlePart/TxtBonusValue").GetComponent<Text>();
        _txtBonus = PanelTran.Find("MiddlePart/TxtBonus").GetComponent<Text>();
        _txtWorldRank = PanelTran.Find("MiddlePart/TxtRanking").GetComponent<Text>();
        _txtDoubleTitle = PanelTran.Find("VideoPart/TxtTitle").GetComponent<Text>();
        _txtDoubleContent = PanelTran.Find("VideoPart/TxtInfo").GetComponent<Text>();
        _txtDouble = PanelTran.Find("VideoPart/TxtBonus").GetComponent<Text>();
        _txtDoubleReward = PanelTran.Find("VideoPart/TxtBonusValue").GetComponent<Text>();
        _txtNextLevelConsume = PanelTran.Find("BottomPart/BtnNext/Txt1/ImgEnergy/TxtValue").GetComponent<Text>();
        _btnExit = PanelTran.Find("TopPart/BtnBack").GetComponent<MultiImageButton>();
        _btnNext = PanelTran.Find("BottomPart/BtnNext").GetComponent<MultiImageButton>();
        _btnWatchVideo = PanelTran.Find("VideoPart/BtnVideo").GetComponent<MultiImageButton>();
        _objAdPart = PanelTran.Find("VideoPart").gameObject;
        _anim = PanelTran.GetComponent<Animation>();
        _btnExit.onClick.AddListener(() => OnBtnClick(_btnExit));
        _btnNext.onClick.AddListener(() => OnBtnClick(_btnNext));
        _btnWatchVideo.onClick.AddListener(() => OnBtnClick(_btnWatchVideo));
        AnimationEventLoader anim = AnimationEventLoader.BuildBind(_anim);
        anim.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
        anim.AddEvent(_anim.GetClip(ANIM_UI_IN), 1, AnimInEnd);

        _itemTopPart = new TopPartItem();
        _itemTopPart.BuildBind(PanelTran, true);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTitle.text = LanguageManager.Instance.GetValue(1010001);
        _txtNext.text = LanguageManager.Instance.GetValue(1010009);
        _txtVideo.text = LanguageManager.Instance.GetValue(1010008);
        _txtMiddleTitle.text = LanguageManager.Instance.GetValue(1010003);
        _txtBestTimeText.text = LanguageManager.Instance.GetValue(1010002);
        _txtWorldRank.text = LanguageManager.Instance.GetValue(1010004);
        _txtDoubleTitle.text = LanguageManager.Instance.GetValue(1010010);
        _txtDoubleContent.text = LanguageManager.Instance.GetValue(1010012);
        _txtDouble.text = LanguageManager.Instance.GetValue(1010011);
    }

    /// <summary>
    /// Reads _passLevelInfo, so it depends on ShowByAnim having set it before Show.
    /// </summary>
    public override void AfterShow()        //在显示后调用
    {
        base.AfterShow();
        GameConfig.FailedTimes = 0;

        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Clap);
        _txtGameTime.text = UtilsTools.TimeToStringFormat(_passLevelInfo.PassTime, true);

        // There is no next button on the last level of its type. Any other level shows the energy
        // its next level will cost.
        if (BaseSinglton<GameManager>.Instance.CurLevel != UtilsTools.MaxLevel(BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType))
        {
            _btnNext.gameObject.SetActive(true);
            _txtNextLevelConsume.text = UtilsTools.FindLevelContent(BaseSinglton<GameManager>.Instance.CurLevel + 1).ConsumeEnergy.ToString();
        }
        else
        {
            _btnNext.gameObject.SetActive(false);
        }

        _itemTopPart.Show();

        // On a new best time the current time is saved and shown as the best; otherwise the stored
        // best time is formatted and shown.
        bool isBest = SaveDataManager.Instance.IsBestTime(BaseSinglton<GameManager>.Instance.CurLevel, _passLevelInfo.PassTime);
        if (isBest)
        {
            _txtBestTime.text = _txtGameTime.text;
            SaveDataManager.Instance.SetBestTime(BaseSinglton<GameManager>.Instance.CurLevel, _passLevelInfo.PassTime);
        }
        else
        {
            _txtBestTime.text = UtilsTools.TimeToStringFormat(SaveDataManager.Instance.GetBestTime(BaseSinglton<GameManager>.Instance.CurLevel), true);
        }

        if (_passLevelInfo.IsFirstPass)
        {
            _txtBonus.text = LanguageManager.Instance.GetValue(1010005);
        }
        else
        {
            _txtBonus.text = LanguageManager.Instance.GetValue(1010006);
        }

        _txtReward.text = _passLevelInfo.PassReward.ToString();
        // Current and final values start equal, so Update shows no count-up until the video reward
        // raises the final value.
        _curMoneyValue = _passLevelInfo.PassReward;
        _finalMoneyValue = _passLevelInfo.PassReward;
        _txtDoubleReward.text = (_passLevelInfo.PassReward * 2).ToString();
        // The counter goes up once per success; when it reaches 2 the video part is shown and the
        // counter goes back to 0, so the double-reward offer appears every second success.
        GameConfig.SuccessTimes++;
        if (GameConfig.SuccessTimes < 2)
        {
            _objAdPart.SetActive(false);
        }
        else
        {
            _objAdPart.SetActive(true);

            /// <summary>
            /// 奇讯广告奖励场景展示，奇迅播放接口
            /// </summary>
            AlneNorAdManager.Instance.OnEvent("rlr81i",true);

            GameConfig.SuccessTimes = 0;
        }
        // Paired with the unsubscribe in AfterHide, so the reward count-up runs only while the
        // window is visible.
        TimerManager.Instance.UpdateEvent += Update;


        /// <summary>
        /// 成功界面Banner显示
        /// </summary>
        AlneNorAdManager.Instance.ShowBanner(AlneNorSdk.TOP, "1zwjrs");
    }

    /// <summary>
    /// This is the entry point: it stores the level result and clears the button flag before Show,
    /// because AfterShow reads both.
    /// </summary>
    public void ShowByAnim(PassLevelInfo passLevelInfo)
    {
        _passLevelInfo = passLevelInfo;
        _hasClickBtn = false;
        Show();
        _anim.Play(ANIM_UI_IN);
    }
    #endregion

    #region 动画方法
    /// <summary>
    /// Runs from the UISuccessWindowOut clip event. DoubleAward has no case, so for it the window
    /// only hides.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        switch (endType)
        {
            // Back and Level take the same path: leave the level for the menu and show the game
            // scene.
            case AnimEndType.Back:
                BaseSinglton<GameManager>.Instance.ExitGameToMenu();
                LoadGameData.ShowGameScene();
                break;
            case AnimEndType.Level:
                BaseSinglton<GameManager>.Instance.ExitGameToMenu();
                LoadGameData.ShowGameScene();
                break;
            case AnimEndType.Next:
                BaseSinglton<GameManager>.Instance.Build();
                break;
            case AnimEndType.OffRoad:
                BaseSinglton<GameManager>.Instance.ExitGameToMode();
                break;
            case AnimEndType.PlayOffRoad:
                BaseSinglton<GameManager>.Instance.ExitGameToOffRoad();
                break;
            case AnimEndType.NewChapter:
                BaseSinglton<GameManager>.Instance.ExitGameToMenu(true);
                LoadGameData.ShowGarageScene();
                break;
        }
    }

    /// <summary>
    /// Runs from the UISuccessWindowIn clip event. On a first pass of a chapter's last normal level
    /// it chains the new-chapter tip, then the gift window, then a move to the next level.
    /// </summary>
    private void AnimInEnd()
    {
        if (_passLevelInfo.IsFirstPass)
        {
            List<int> chapterLevel = UtilsTools.FindLastNormalLevelPerChapter();
            if (chapterLevel.Contains(BaseSinglton<GameManager>.Instance.CurLevel))
            {
                UIDialog<TipsWindowDialog>.Instance.Show(TipsWindowDialog.TipsType.NewChapter, () =>
                {
                    UIDialog<LevelGiftWindowDialog>.Instance.Show(_passLevelInfo.IsFirstPass, _hasClickBtn, () =>
                    {
                        // The level is advanced before the out animation, so the NewChapter case
                        // in AnimOutEnd works from the next level.
                        BaseSinglton<GameManager>.Instance.CurLevel += 1;
                        endType = AnimEndType.NewChapter;
                        _anim.Play(ANIM_UI_OUT);
                        UIDialog<GameDialog>.Instance.Hide();
                    });
                    _hasClickBtn = true;
                });
            }
        }
        // The sign-in window opens only when the base guide is done, this is the sign-in level,
        // sign-in is on and this is the first visit today; the flag is then cleared so it does not
        // open again today.
        if (GameConfig.NoviceGuideType == NoviceGuideType.CompleteBaseGuide && BaseSinglton<GameManager>.Instance.CurLevel == GameConfig.OpenSignInLevel && GameConfig.IsOpenSignIn && GameConfig.IsFirstInToday)
        {
            UIDialog<SignInWindowDialog>.Instance.Show();
            PlayerPrefsTools.IsFirstInToday = false;
        }
    }
    #endregion

    #region 按钮功能
    /// <summary>
    /// Reverses what AfterShow set up: the top part, the Update subscription and the banner.
    /// </summary>
    public override void AfterHide()		//在隐藏后调用
    {
        base.AfterHide();
        _itemTopPart.Hide();
        TimerManager.Instance.UpdateEvent -= Update;
        AlneNorAdManager.Instance.HideBanner();

    }

    /// <summary>
    /// Exit and next both wait for the level gift window and do their work in its callback; the
    /// video button gives its reward in the video callback.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnExit)
        {
            if (GameConfig.IsShowNextLevelAd)
            {
                AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_SUCCESS, "qo7nim");
            }

            UIDialog<LevelGiftWindowDialog>.Instance.Show(_passLevelInfo.IsFirstPass, _hasClickBtn, () =>
            {
                endType = AnimEndType.Back;
                _anim.Play(ANIM_UI_OUT);
                UIDialog<GameDialog>.Instance.Hide();
            });
            _hasClickBtn = true;
        }
        if (btn == _btnNext)
        {
            if (GameConfig.IsShowNextLevelAd)
            {
                AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_SUCCESS, "gmjhcz");
            }

            UIDialog<LevelGiftWindowDialog>.Instance.Show(_passLevelInfo.IsFirstPass, _hasClickBtn, () =>
            {
                // If the current vehicle's level is not allowed on the next level, the screen
                // returns to the menu instead of starting that level.
                VehicleContent.VehicleLevels vehicleLevel = VehicleManager.Instance.DicVehicleData[BaseSinglton<GameManager>.Instance.CurVehicle].VehicleLevel;
                if (!UtilsTools.FindLevelContent(BaseSinglton<GameManager>.Instance.CurLevel + 1).VehicleLevelLimit.Contains(vehicleLevel))
                {
                    endType = AnimEndType.Back;
                    _anim.Play(ANIM_UI_OUT);
                    UIDialog<GameDialog>.Instance.Hide();
                    return;
                }

                // CurLevel is raised first so that GetCurLevelConsumeEnergy returns the next
                // level's cost. If spending that energy fails, the level is set back and the
                // recharge window opens.
                BaseSinglton<GameManager>.Instance.CurLevel += 1;
                int consume = BaseSinglton<GameManager>.Instance.GetCurLevelConsumeEnergy();
                if (SaveDataManager.Instance.EnergyPlusOrMinus(-consume))
                {
                    endType = AnimEndType.Next;
                    _anim.Play(ANIM_UI_OUT);
                }
                else
                {
                    BaseSinglton<GameManager>.Instance.CurLevel -= 1;
                    UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.EnergyNotEnough);
                }
            });
            _hasClickBtn = true;
        }
        else if (btn == _btnWatchVideo)
        {
            AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_DOUBLE, delegate (int value)
            {
                _objAdPart.SetActive(false);
                // The player gets one more PassReward, so the total is twice the reward; raising
                // _finalMoneyValue lets Update count the shown value up to match.
                PlayerPrefsTools.MoneyPlusOrMinus(_passLevelInfo.PassReward);
                _finalMoneyValue = _passLevelInfo.PassReward * 2;
            }, "7ds857", "maimyo");
        }
    }

    /// <summary>
    /// Both exits hide the game dialog now and let AnimOutEnd make the mode change once the out
    /// clip ends.
    /// </summary>
    public void ExitToOffRoad()
    {
        endType = AnimEndType.PlayOffRoad;
        _anim.Play(ANIM_UI_OUT);
        UIDialog<GameDialog>.Instance.Hide();
    }

    public void ExitToMode()
    {
        endType = AnimEndType.OffRoad;
        _anim.Play(ANIM_UI_OUT);
        UIDialog<GameDialog>.Instance.Hide();
    }
    #endregion

    /// <summary>
    /// Moves the shown reward one random step per frame toward the final value. The upper bound of
    /// the int Random.Range is excluded, so a positive step is 1 to 1 + gap / ChangeSpeed. That
    /// step is never larger than the gap, so the count cannot pass the target.
    /// </summary>
    public override void Update()
    {
        if (_curMoneyValue != _finalMoneyValue)
        {
            _intervalMoney = _finalMoneyValue - _curMoneyValue;

            if (_intervalMoney > 0)
            {
                // Example: reward 100 doubled to 200 gives a gap of 100, so the range is (1, 12)
                // and the step is 1 to 11; with a gap of 5 the range is (1, 2) and the step is
                // exactly 1.
                _increasement = Random.Range(1, 2 + _intervalMoney / ChangeSpeed);
            }
            else
            {
                _increasement = Random.Range(-1, -2 + _intervalMoney / ChangeSpeed);
            }
            _curMoneyValue += _increasement;
            _txtReward.text = _curMoneyValue.ToString();
        }
    }
}
