/*
 * The failure dialog shown when a level is lost. Show(reason) stores the reason and opens the
 * dialog; AfterShow then fills in the reason text, shows a native ad and decides whether to offer
 * the video-restart button. Each button click records an _animEndType and plays the out clip. An
 * animation event on that clip calls AnimOutEnd, which hides the dialog and acts on the stored
 * type: back to the menu scene, to the garage scene, or rebuilding the level. The end type must
 * therefore be set before the out clip is played.
 */
using UnityEngine;
using UnityEngine.UI;
//失败窗口
public class FailureWindowDialog : UIDialog<FailureWindowDialog>
{
    #region  变量
    private const string ANIM_UI_IN = "UIFailureWindowIn";  //UI动画 进入
    private const string ANIM_UI_OUT = "UIFailureWindowOut";  //UI动画 离开

    private Text _txtTitle;  //文本 标题
    private Text _txtContent;  //文本 内容
    private Text _txtRestart;  //文本 重新开始
    private Text _txtTime;  //文本 时间
    private Text _txtFreeRestart;  //文本 免费重新开始

    private Animation _anim;  //动画

    private MultiImageButton _btnExit;  //按钮 退出
    private MultiImageButton _btnRestart;  //按钮 重新开始
    private MultiImageButton _btnAd;  //视频按钮

    /// <summary>
    /// Starts as Back and is never reset by AnimOutEnd, so it keeps the last value set until the
    /// next button click overwrites it.
    /// </summary>
    private AnimEndType _animEndType = AnimEndType.Back;  //动画完成类型
    /// <summary>
    /// Written by Show before the dialog opens and read by SetFailText during AfterShow.
    /// </summary>
    private GameManager.FailReason _failReason;  //失败原因

    private TopPartItem _itemTopPart;  //顶部物件

    /// <summary>
    /// 动画完成类型
    /// </summary>
    private enum AnimEndType
    {
        Back,  //返回
        Garage,  //车库
        Restart,  //继续
    }
    #endregion

    #region  功能方法
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();

        //查找对象
        _txtTitle = PanelTran.Find("TopPart/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("MiddlePart/TxtTime").GetComponent<Text>();
        _txtRestart = PanelTran.Find("BottomPart/BtnRestart/Txt1").GetComponent<Text>();
        _txtTime = PanelTran.Find("MiddlePart/TxtTime").GetComponent<Text>();
        _txtFreeRestart = PanelTran.Find("BottomPart/BtnAd/Txt1").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnExit = PanelTran.Find("TopPart/BtnBack").GetComponent<MultiImageButton>();
        _btnRestart = PanelTran.Find("BottomPart/BtnRestart").GetComponent<MultiImageButton>();
        _btnAd = PanelTran.Find("BottomPart/BtnAd").GetComponent<MultiImageButton>();

        //添加监听
        _btnExit.onClick.AddListener(() => OnBtnClick(_btnExit));  //添加监听 退出
        _btnRestart.onClick.AddListener(() => OnBtnClick(_btnRestart));  //添加监听 重新开始
        _btnAd.onClick.AddListener(() => OnBtnClick(_btnAd));  //广告视频按钮

        // Registers AnimOutEnd on the out clip, so every exit path, whether back or restart,
        // finishes through AnimOutEnd once the clip reaches that event.
        AnimationEventLoader animEvent = AnimationEventLoader.BuildBind(_anim);
        animEvent.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);

        _itemTopPart = new TopPartItem();
        _itemTopPart.BuildBind(PanelTran, true);
    }

    /// <summary>
    /// 加载静态信息
    /// </summary>
    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();

        //设置语言内容
        _txtTitle.text = LanguageManager.Instance.GetValue(1009001);
        _txtRestart.text = LanguageManager.Instance.GetValue(1009004);
        _txtFreeRestart.text = LanguageManager.Instance.GetValue(1009007);
    }

    /// <summary>
    /// 显示后
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        // Paired with the Hide in AfterHide, so the top part is visible exactly while this dialog
        // is.
        _itemTopPart.Show();
        SetFailText();

        //显示原生广告
        AlneNorAdManager.Instance.ShowCenterNative(Screen.width / 2, Screen.height / 2, AlneNorSdk.PAGE_PAUSE, "26pouo");

        // Counted on every showing of this dialog, before the offer check. It starts at 2, so a run's
        // first failure qualifies; the first failure after a reset to 0 never does.
        GameConfig.FailedTimes++;
        // All three conditions must hold. Because the counter is reset only when the button is
        // offered, after an offer the next failure brings it to 1 (no button) and the one after
        // that brings it to 2, which qualifies again if a video is ready and fewer than 5
        // fail-restarts have been used.
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FAIL) && GameConfig.Times_FailRestart < 5 && GameConfig.FailedTimes >= 2)
        {
            _btnAd.gameObject.SetActive(true);
            AlneNorAdManager.Instance.OnEvent("ut6oxh", true);
            GameConfig.FailedTimes = 0;
        }
        else
        {
            _btnAd.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置失败文本
    /// </summary>
    private void SetFailText()
    {
        // Impact selects one message; every other fail reason shares the second message.
        if (_failReason == GameManager.FailReason.Impact)
        {
            _txtContent.text = LanguageManager.Instance.GetValue(1009005);
        }
        else
        {
            _txtContent.text = LanguageManager.Instance.GetValue(1009006);
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show(GameManager.FailReason failReason)
    {
        _failReason = failReason;  //赋值失败原因
        // The reason is assigned before showing so that AfterShow reads the current failure rather
        // than the previous one.
        this.Show(true, 0);
    }

    /// <summary>
    /// Canvas显示逻辑
    /// </summary>
    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_UI_IN);  //播放UI进入动画
    }

    /// <summary>
    /// 动画离开结束
    /// </summary>
    private void AnimOutEnd()
    {
        // Hiding first lets AfterHide remove the top part and the native ad before the scene
        // switch or level rebuild below.
        Hide();  //隐藏

        if (_animEndType == AnimEndType.Back)  //动画完成类型 返回
        {
            GameDialog.Instance.Hide();  //游戏主界面隐藏
            GameManager.Instance.ExitGameToMenu(false);  //游戏管理器退出游戏去菜单 是否游戏中
            LoadGameData.ShowGameScene();
        }
        else if (_animEndType == AnimEndType.Garage)  //动画完成类型 车库
        {
            GameDialog.Instance.Hide();  //游戏主界面隐藏
            GameManager.Instance.ExitGameToMenu(true);  //游戏管理器退出游戏去菜单 是否游戏中

            LoadGameData.ShowGarageScene();
        }
        else if (_animEndType == AnimEndType.Restart)  //动画完成类型 继续
        {
            GameManager.Instance.Build();
        }
    }

    /// <summary>
    /// 隐藏后
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();

        _itemTopPart.Hide();

        //隐藏原生广告
        AlneNorAdManager.Instance.HideNative();
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnExit)  //按钮退出
        {
            ShowInterstitial("9xohs8");
            _animEndType = AnimEndType.Back;
            _anim.Play(ANIM_UI_OUT);  //播放UI离开动画
        }
        else if (btn == _btnRestart)  //按钮继续关卡
        {
            // Runs before the energy check, so the interstitial counter advances even when the
            // restart is refused.
            ShowInterstitial("r8uop8");

            int energyValue = GameManager.Instance.GetCurLevelConsumeEnergy();  //游戏管理器获取当前关卡消耗体力
            // Passes the cost as a negative amount. The result is used as success: on false the
            // recharge dialog opens, this dialog stays open and the end type is left unchanged.
            bool isRele = SaveDataManager.Instance.EnergyPlusOrMinus(-energyValue);  //存档管理器体力正负 负的 值
            if (isRele)
            {
                _animEndType = AnimEndType.Restart;
                _anim.Play(ANIM_UI_OUT);  //播放UI离开动画
            }
            else
            {
                RechargeWindowDialog.Instance.Show(RechargeWindowDialog.ShowType.EnergyNotEnough);
            }
        }
        else if (btn == _btnAd)  //视频按钮
        {
            //增加广告次数
            AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_FAIL, (int id) =>
            {
                // Runs only inside the callback given to ShowVideo, so this restart path spends no
                // energy and also records an ad use under this key.
                PlayerPrefsTools.AddAdTimes("TimesFailRestart");
                _animEndType = AnimEndType.Restart;
                _anim.Play(ANIM_UI_OUT);  //播放UI离开动画
            }, new string[] { "xm4y2s", "53k9ei" });
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    private void ShowInterstitial(string eventId)
    {
        // Keeps a per-level click counter that only advances while the flag is on. For a level,
        // the first exit or restart click makes the count 1 with no ad; the second makes it 2,
        // shows the interstitial and resets it to 0. The dictionary must already hold CurLevel,
        // because the indexer throws KeyNotFoundException for a missing key.
        if (GameConfig.IsShowNextLevelAd)
        {
            GameConfig.DicLevelFailedTimes[GameManager.Instance.CurLevel]++;
            if (GameConfig.DicLevelFailedTimes[GameManager.Instance.CurLevel] >= 2)
            {
                AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_FAIL, eventId);
                GameConfig.DicLevelFailedTimes[GameManager.Instance.CurLevel] = 0;
            }
        }
    }
    #endregion
}
