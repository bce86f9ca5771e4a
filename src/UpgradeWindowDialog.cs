/*
 * Presents a purchase window for upgrading the current vehicle's impact count or game-time bonus.
 * Show stores the upgrade type and callback and looks up the current vehicle's VehicleData;
 * AfterShow then fills the progress text, prices and icon and chooses which buy button is visible.
 * A buy click passes the negated cost to PlayerPrefsTools. On success it reports the type and true
 * to the caller, refreshes the progress text and plays the out animation, whose event hides the
 * dialog; on failure it opens the recharge window instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CitySimulation;

public class UpgradeWindowDialog : UIDialog<UpgradeWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    private Text _txtTxtTitle;
    private Text _txtTxtValue;
    private Text _txtContent;
    private Text _txtMoneyValue;
    private Text _txtTicketValue;
    private Image _imgType;
    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnTicket;
    private MultiImageButton _btnMoney;
    private Animation _anim;

    /// <summary>
    /// Receives the upgrade type and true after a successful purchase; this dialog never calls it
    /// with false.
    /// </summary>
    private Action<GarageDialog.UpgradeType, bool> _actionCallBack;
    private GarageDialog.UpgradeType _upgradeType;

    /// <summary>
    /// Reference taken in Show; every price and progress value shown or charged comes from it, so
    /// Show must run before AfterShow.
    /// </summary>
    private VehicleData _curVehicleData;

    public override void Init()
    {
        base.Init();
        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtTxtValue = PanelTran.Find("UIWindow/TxtValue").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtMoneyValue = PanelTran.Find("UIWindow/BtnBuy1/TxtValue").GetComponent<Text>();
        _txtTicketValue = PanelTran.Find("UIWindow/BtnBuy2/TxtValue").GetComponent<Text>();
        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnTicket = PanelTran.Find("UIWindow/BtnBuy2").GetComponent<MultiImageButton>();
        _btnMoney = PanelTran.Find("UIWindow/BtnBuy1").GetComponent<MultiImageButton>();
        _imgType = PanelTran.Find("UIWindow/TxtValue/ImgIcon").GetComponent<Image>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnBtnClose.onClick.AddListener(() => OnBtnClick(_btnBtnClose));
        _btnTicket.onClick.AddListener(() => OnBtnClick(_btnTicket));
        _btnMoney.onClick.AddListener(() => OnBtnClick(_btnMoney));
        AnimationEventLoader eventLoader = AnimationEventLoader.BuildBind(_anim);
        // The out clip's event at 1f runs AnimOutEnd, so the dialog hides only once UIWindowOut
        // reaches that point.
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1f, AnimOutEnd);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    private void AnimOutEnd()
    {
        Hide();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        UpgradeValueShow();
        _txtTxtTitle.text = LanguageManager.Instance.GetValue(1005011);
        switch (_upgradeType)
        {
            case GarageDialog.UpgradeType.Impact:
                // Appending string.Empty turns the int cost into text. Both prices are filled,
                // though only the ticket button stays active for Impact and only the money button
                // for Time.
                _txtMoneyValue.text = _curVehicleData.UpgradeImpactTimesMoneyCost + string.Empty;
                _txtTicketValue.text = _curVehicleData.UpgradeImpactTimesTicketCost + string.Empty;
                _txtContent.text = LanguageManager.Instance.GetValue(1005012);
                _imgType.sprite = UtilsTools.LoadSprite("UISprites/Image_Icon_Durable");
                _btnMoney.gameObject.SetActive(false);
                _btnTicket.gameObject.SetActive(true);
                break;
            case GarageDialog.UpgradeType.Time:
                _txtMoneyValue.text = _curVehicleData.UpgradeIncreaseTimesMoneyCost + string.Empty;
                _txtTicketValue.text = _curVehicleData.UpgradeIncreaseTimesTicketCost + string.Empty;
                _txtContent.text = LanguageManager.Instance.GetValue(1005013);
                _imgType.sprite = UtilsTools.LoadSprite("UISprites/Image_Icon_TimeAddition");
                _btnMoney.gameObject.SetActive(true);
                _btnTicket.gameObject.SetActive(false);
                break;
        }
    }

    public void Show(GarageDialog.UpgradeType upgradeType, Action<GarageDialog.UpgradeType, bool> callBack)
    {
        _upgradeType = upgradeType;
        _actionCallBack = callBack;
        // The vehicle is resolved at Show time from GameManager.Instance.CurVehicle, so the dialog
        // keeps using this entry even if the current vehicle changes while it is open.
        _curVehicleData = VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle];
        Show(true);
    }

    private void UpgradeValueShow()
    {
        switch (_upgradeType)
        {
            case GarageDialog.UpgradeType.Impact:
                // With ImpactTimes 3 and MaxImpactTimes 5 this yields
                // "<color=#A9EB10FF>3</color>/5", the rich-text tag tinting only the current
                // value.
                _txtTxtValue.text = string.Format("<color=#A9EB10FF>{0}</color>/{1}", _curVehicleData.ImpactTimes, _curVehicleData.MaxImpactTimes);
                break;
            case GarageDialog.UpgradeType.Time:
                // Time values get a percent sign, so 10 and 50 give a tinted "10%" followed by
                // "/50%".
                _txtTxtValue.text = string.Format("<color=#A9EB10FF>{0}</color>/{1}", _curVehicleData.IncreaseGameTimes + "%", _curVehicleData.MaxIncreaseGameTimes + "%");
                break;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnMoney)
        {
            // cost stays 0 for any UpgradeType value not matched below.
            int cost = 0;
            switch (_upgradeType)
            {
                case GarageDialog.UpgradeType.Impact:
                    cost = _curVehicleData.UpgradeImpactTimesMoneyCost;
                    break;
                case GarageDialog.UpgradeType.Time:
                    cost = _curVehicleData.UpgradeIncreaseTimesMoneyCost;
                    break;
            }
            // A negative amount asks to spend; a false result leads to the MoneyNotEnough recharge
            // prompt and leaves this window open.
            if (PlayerPrefsTools.MoneyPlusOrMinus(-cost))
            {
                if (null != _actionCallBack)
                {
                    _actionCallBack(_upgradeType, true);
                    // Refreshing after the callback shows any change it made to _curVehicleData
                    // while the out animation plays.
                    UpgradeValueShow();
                    _anim.Play(ANIM_UI_OUT);
                }
            }
            else
            {
                UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.MoneyNotEnough);
            }
        }
        else if (btn == _btnTicket)
        {
            // Mirrors the money branch, using ticket costs and the TicketNotEnough prompt.
            int cost = 0;
            switch (_upgradeType)
            {
                case GarageDialog.UpgradeType.Impact:
                    cost = _curVehicleData.UpgradeImpactTimesTicketCost;
                    break;
                case GarageDialog.UpgradeType.Time:
                    cost = _curVehicleData.UpgradeIncreaseTimesTicketCost;
                    break;
            }
            if (PlayerPrefsTools.TicketPlusOrMinus(-cost))
            {
                if (null != _actionCallBack)
                {
                    _actionCallBack(_upgradeType, true);
                    UpgradeValueShow();
                    _anim.Play(ANIM_UI_OUT);
                }
            }
            else
            {
                
                UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.TicketNotEnough);
            }
        }
        else if (btn == _btnBtnClose)
        {
            // Closing plays the out animation without calling _actionCallBack.
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
