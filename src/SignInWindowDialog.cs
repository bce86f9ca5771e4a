/*
 * Runs the daily sign-in window. Each time it is shown it rebuilds seven SignInItem entries, days
 * 1 to 3 under one node and 4 to 7 under another, takes the first item that returns content as the
 * current reward, and fills the image, texts and reward description from it. The receive button
 * shows only for money, energy or ticket rewards, and the double-reward video button only when a
 * video is ready. Claiming checks SaveDataManager, signs in every item (doubled on the video path)
 * and opens the obtain dialog; items call SignInCallBack to disable both buttons, and the out
 * clip's bound event hides the dialog.
 */
using System.Collections.Generic;
using CitySimulation;
using UnityEngine;
using UnityEngine.UI;

public class SignInWindowDialog : UIDialog<SignInWindowDialog>
{
    #region 常量
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    #endregion

    #region Node

    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnBtnVideo;
    private MultiImageButton _btnBtnReceive;
    private Animation _animBtnVideo;    //双倍奖励按钮动画
    private Animation _anim;


    private Transform _itemNode1;
    private Transform _itemNode2;
    private Image _imgShow;
    private Text _txtTitle;
    private Text _txtDetail;
    private Text _txtContent;
    private Text _txtDoubleReward;  
    private Text _txtReward;        //奖励按钮文本
    private Text _txtDailyReward;   //今日奖励文本
    #endregion
    #region 字段

    /// <summary>
    /// Set in AfterShow and read by ShowReceiveBtn and ShowMsg, so those rely on AfterShow having
    /// run first.
    /// </summary>
    private SignInContent _signInContent;       //当前天签到内容

    /// <summary>
    /// Rebuilt by InitSignInItem on every show, in day order 1 to 7.
    /// </summary>
    private readonly List<SignInItem> ListSignInItem = new List<SignInItem>();
    #endregion

    #region UIInterface

    public override void Init()
    {
        base.Init();

        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnBtnVideo = PanelTran.Find("UIWindow/BtnVideo").GetComponent<MultiImageButton>();
        _btnBtnReceive = PanelTran.Find("UIWindow/BtnReceive").GetComponent<MultiImageButton>();
        _animBtnVideo = PanelTran.Find("UIWindow/BtnVideo").GetComponent<Animation>();
        _anim = PanelTran.GetComponent<Animation>();

        _itemNode1 = PanelTran.Find("UIWindow/SignInList/SignIn1To3");
        _itemNode2 = PanelTran.Find("UIWindow/SignInList/SignIn4To7");
        _imgShow = PanelTran.Find("UIWindow/SignInInfo/ImagePart/Img").GetComponent<Image>();
        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtDetail = PanelTran.Find("UIWindow/SignInInfo/TxtValue").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtDoubleReward = PanelTran.Find("UIWindow/BtnVideo/Txt1").GetComponent<Text>();
        _txtReward = PanelTran.Find("UIWindow/BtnReceive/Txt1").GetComponent<Text>();
        _txtDailyReward = PanelTran.Find("UIWindow/SignInInfo/UITitle/TxtName").GetComponent<Text>();

        _btnBtnClose.onClick.AddListener(() => OnBtnClick(_btnBtnClose));
        _btnBtnVideo.onClick.AddListener(() => OnBtnClick(_btnBtnVideo));
        _btnBtnReceive.onClick.AddListener(() => OnBtnClick(_btnBtnReceive));

        // Binds AnimOutEnd to the out clip through an animation event, so the close button and
        // HideByAnim both end in Hide without calling it themselves.
        AnimationEventLoader aniLoader = AnimationEventLoader.BuildBind(_anim);
        aniLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
    }

    /// <summary>
    /// Recycles and clears the old items before creating new ones, so repeated shows do not stack
    /// duplicates; indexes 1 to 3 go under _itemNode1 and 4 to 7 under _itemNode2, seven items in
    /// all.
    /// </summary>
    void InitSignInItem()
    {
        foreach (var item in ListSignInItem)
        {
            item.Recycle();
        }
        ListSignInItem.Clear();

        for (int i = 1; i < 4; i++)
        {
            SignInItem item = UIComponet.CreateInstance<SignInItem>(UIComType.SignInItem, _itemNode1);
            item.SetCom(i, SignInCallBack);
            ListSignInItem.Add(item);
        }

        for (int i = 4; i < 8; i++)
        {
            SignInItem item = UIComponet.CreateInstance<SignInItem>(UIComType.SignInItem, _itemNode2);
            item.SetCom(i, SignInCallBack);
            ListSignInItem.Add(item);
        }
    }

    /// <summary>
    /// Handed to each item through SetCom; it disables both claim buttons.
    /// </summary>
    void SignInCallBack()
    {
        _btnBtnReceive.interactable = false;
        _btnBtnVideo.interactable = false;
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        PlayIn();
    }

    private void PlayIn()
    {
        _anim.Play(ANIM_UI_IN);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
    }
    
    /// <summary>
    /// Plays the out clip after the base call; the event bound in Init then calls Hide.
    /// </summary>
    public override void HideByAnim()
    {
        base.HideByAnim();
        _anim.Play(ANIM_UI_OUT);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // Items must be rebuilt before the search below, which reads their content.
        InitSignInItem();

        foreach (var signInItem in ListSignInItem) //根据所有物品找到配置内容
        {
	        // The first item with non-null content wins; if none has any, _signInContent keeps its
	        // value from an earlier show.
	        if (signInItem.CurContent() != null)
	        {
	            _signInContent = signInItem.CurContent();
                break;
	        }
        }

        // Hidden first so an earlier show's state does not carry over; ShowReceiveBtn decides
        // whether it comes back.
        _btnBtnReceive.gameObject.SetActive(false);

        if (ShowReceiveBtn())//根据奖品类型不同出现不一样的按钮
        {
            _btnBtnReceive.gameObject.SetActive(true);
        }
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_SIGNIN))
        {
            _btnBtnVideo.gameObject.SetActive(true);
            AlneNorAdManager.Instance.OnEvent("nco5q3", true);
        }
        else
        {
            _btnBtnVideo.gameObject.SetActive(false);
        }
        _imgShow.sprite = UtilsTools.LoadSprite(_signInContent.ImgPath);
        _txtTitle.text = LanguageManager.Instance.GetValue(1018001);
        _txtDailyReward.text = LanguageManager.Instance.GetValue(1018003);
        _txtDoubleReward.text = LanguageManager.Instance.GetValue(1018006);
        _txtReward.text = LanguageManager.Instance.GetValue(1018007);
        _txtContent.text = LanguageManager.Instance.GetValue(1018008);
        
        switch (_signInContent.AwardType)//不同的物品类型显示不通过的tip
            {
            case SignInContent.AwardTypeEnum.Money:
                    _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1018009, _signInContent.AmounOrId.ToString());
                    break;
            case SignInContent.AwardTypeEnum.Ticket:
                    _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1018010, _signInContent.AmounOrId.ToString());
                    break;
                case SignInContent.AwardTypeEnum.Vehicle:
                    // Vehicle rewards hold an enum value in AmounOrId, shown by its enum name,
                    // while Interior rewards hold a text key as a string in AmountDes that is
                    // parsed and then looked up.
                    _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1018004, ((VehicleManager.Vehicles)_signInContent.AmounOrId).ToString());
                break;
                case SignInContent.AwardTypeEnum.Interior:
                    _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1018005, LanguageManager.Instance.GetValue(int.Parse(_signInContent.AmountDes)));
                break;
            }
    }

    /// <summary>
    /// 根据数据显示不同按钮
    /// </summary>
    private bool ShowReceiveBtn()
    {
        if (_signInContent.AwardType == SignInContent.AwardTypeEnum.Money
           || _signInContent.AwardType == SignInContent.AwardTypeEnum.Energy
           || _signInContent.AwardType == SignInContent.AwardTypeEnum.Ticket)
        {
            return true;
        }
        return false;
    }

    private void AnimOutEnd()
    {
        Hide();
    }
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnBtnReceive)
        {
            if (!SaveDataManager.Instance.CanSignInCurDay()) //签到安全检查
            {
                return;
            }
            // Each item is signed in without doubling on this path.
            foreach (var item in ListSignInItem) //前面物品刷出
            {
                item.SignIn(false);
            }
            // Shows the single, not doubled, reward amount.
            ShowMsg();
        }
        else if (btn == _btnBtnClose)
        {
            // Only plays the clip; Hide comes from the animation event bound in Init.
            _anim.Play(ANIM_UI_OUT);
        }
        else if (btn == _btnBtnVideo)
        {
            if (!SaveDataManager.Instance.CanSignInCurDay()) //签到安全检查
            {
                return;
            }
            // Items are signed in with doubling, and the doubled message shown, only inside the
            // video callback; the value passed to it is not read.
            AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_SIGNIN, (value) =>
            {
                foreach (var item in ListSignInItem) //前面物品刷出
                {
	                item.SignIn(true);
	            }
	            ShowMsg(true);
	        },"se2jfa","yjri5w");
        }
    }
    /// <summary>
    /// For energy, ticket and money, isDouble doubles AmounOrId, so a 100-ticket reward shows 200
    /// in the obtain dialog; vehicle and interior pass AmounOrId unchanged as an id.
    /// </summary>
    private void ShowMsg(bool isDouble=false)
    {
        int count = _signInContent.AmounOrId;
        switch (_signInContent.AwardType)
        {
            //显示弹出框
            case SignInContent.AwardTypeEnum.Energy:
                if (isDouble)
                {
                    count *=2;
                }
                UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.energy, count);
                break;
            case SignInContent.AwardTypeEnum.Ticket:
                if (isDouble)
                {
                    count *= 2;
                }
                UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.ticket, count);
                break;
            case SignInContent.AwardTypeEnum.Money:
                if (isDouble)
                {
                    count *= 2;
                }
                UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.money, count);
                break;
            case SignInContent.AwardTypeEnum.Vehicle:
                UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.normalVehicle, _signInContent.AmounOrId);
                break;
            case SignInContent.AwardTypeEnum.Interior:
                UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.interior, _signInContent.AmounOrId);
	            break;
        }
    }
    #endregion
}
