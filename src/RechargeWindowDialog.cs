/*
 * Runs the recharge window, which builds one RechargeItem per key in ContentManager's recharge
 * table and sorts them into money, energy and ticket lists, showing only the list of the selected
 * tab. Init finds the nodes, wires the buttons and builds the items once; LoadStaticInfo fills the
 * tab labels and every item's texts. Show(ShowType) maps the request to a recharge type and calls
 * SetItemShow, and the tab buttons call SetItemShow again only when the type changes. Closing
 * plays the out animation, after which AnimOutEnd hides the dialog, opens the obtain dialog if
 * HideToObtain asked for it, and brings back the centered native ad while the failure dialog is
 * visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RechargeWindowDialog : UIDialog<RechargeWindowDialog>
{
    #region 常量
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    /// <summary>
    /// The selected tab gets a fully transparent tint (alpha 0) and the others stay opaque white;
    /// SetItemShow resets all three to UnselectColor before tinting the chosen one.
    /// </summary>
    private static readonly Color SelectColor = new Color(1f, 1f, 1f, 0f);
    private static readonly Color UnselectColor = new Color(1f, 1f, 1f, 1f);
    #endregion

    #region 枚举
    /// <summary>
    /// Read by AnimOutEnd after hiding: close only hides, while openObtain also shows the obtain
    /// dialog with the stored _obtainType and _count.
    /// </summary>
    private enum HideType
    {
        close = 0,
        openObtain = 1,
    }

    /// <summary>
    /// Each Default and NotEnough pair selects the same tab in Show; the shown code treats the two
    /// members of a pair the same way.
    /// </summary>
    public enum ShowType
    {
        MoneyDefault = 0,
        EnergyDefault = 1,
        TicketDefault = 2,
        MoneyNotEnough = 3,
        EnergyNotEnough = 4,
        TicketNotEnough = 5,
    }
    #endregion

    #region Node

    private Text _txtTxtTitle;
    private Text _txtContent;
    private Text _txtTxtMoney;
    private Text _txtTicket;
    private Text _txtTxtEnergy;

    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnMoney;
    private MultiImageButton _btnEnergy;
    private MultiImageButton _btnTicket;

    private Image _imgMoney;
    private Image _imgEnergy;
    private Image _imgTicket;
    private Animation _anim;

    private Transform _itemNode;
    #endregion

    #region 字段
    /// <summary>
    /// Set to None in InitRechargeItem, so the first Show switches to a real tab; the tab buttons
    /// compare against it to skip refreshing a tab that is already selected.
    /// </summary>
    private RechargeContent.RechargeType _curRechargeType;   //当前充值类型
    /// <summary>
    /// These three are written by HideToObtain or the close button and read later by AnimOutEnd,
    /// once the out animation has finished.
    /// </summary>
    private HideType _hideType;
    private int _count;
    private ObtainWindowDialog.ObtainType _obtainType;

    /// <summary>
    /// Filled once in InitRechargeItem; ChangeState can remove an item from its list, after which
    /// SetItemShow no longer activates it.
    /// </summary>
    private readonly List<RechargeItem> ListRechargeMoneyItem = new List<RechargeItem>();
    private readonly List<RechargeItem> ListRechargeEnergyItem = new List<RechargeItem>();
    private readonly List<RechargeItem> ListRechargeTicketItem = new List<RechargeItem>();
    #endregion

    #region UIInterface

    public override void Init()
    {
        base.Init();

        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtTxtMoney = PanelTran.Find("UIWindow/Switch/TxtMoney").GetComponent<Text>();
        _txtTicket = PanelTran.Find("UIWindow/Switch/TxtTicket").GetComponent<Text>();
        _txtTxtEnergy = PanelTran.Find("UIWindow/Switch/TxtEnergy").GetComponent<Text>();

        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnMoney = PanelTran.Find("UIWindow/Switch/UIBottomMoney").GetComponent<MultiImageButton>();
        _btnEnergy = PanelTran.Find("UIWindow/Switch/UIBottomEnergy").GetComponent<MultiImageButton>();
        _btnTicket = PanelTran.Find("UIWindow/Switch/UIBottomTicket").GetComponent<MultiImageButton>();

        // Taken from the same nodes as the tab buttons, so SetItemShow's tint changes the buttons'
        // own images.
        _imgMoney = PanelTran.Find("UIWindow/Switch/UIBottomMoney").GetComponent<Image>();
        _imgEnergy = PanelTran.Find("UIWindow/Switch/UIBottomEnergy").GetComponent<Image>();
        _imgTicket = PanelTran.Find("UIWindow/Switch/UIBottomTicket").GetComponent<Image>();
        _anim = PanelTran.GetComponent<Animation>();

        _itemNode = PanelTran.Find("UIWindow/RechargeList/Viewport/Rect");

        // Each listener passes its own button to OnBtnClick, which tells the buttons apart by
        // reference.
        _btnBtnClose.onClick.AddListener(() => OnBtnClick(_btnBtnClose));
        _btnMoney.onClick.AddListener(() => OnBtnClick(_btnMoney));
        _btnEnergy.onClick.AddListener(() => OnBtnClick(_btnEnergy));
        _btnTicket.onClick.AddListener(() => OnBtnClick(_btnTicket));

        // Runs after _itemNode is found, because every item is created under that node.
        InitRechargeItem();
    }

    private void InitRechargeItem()
    {
        _curRechargeType = RechargeContent.RechargeType.None;
        // One item per table key. SetCom returns the item's type and registers ChangeState as its
        // callback; items start inactive, and an item whose type is none of the three goes into no
        // list, so this dialog never activates it.
        foreach (var pair in ContentManager.Instance.DicRechargeContents)
        {
            RechargeItem item = UIComponet.CreateInstance<RechargeItem>(UIComType.RechargeItem, _itemNode);
            RechargeContent.RechargeType type = item.SetCom(pair.Key, ChangeState);
            item.ComGo.SetActive(false);
            if (type == RechargeContent.RechargeType.Money)
            {
                ListRechargeMoneyItem.Add(item);
            }
            else if (type == RechargeContent.RechargeType.Energy)
            {
                ListRechargeEnergyItem.Add(item);
            }
            else if (type == RechargeContent.RechargeType.Ticket)
            {
                ListRechargeTicketItem.Add(item);
            }
        }
    }

    /// <summary>
    /// Callback given to each item through SetCom. Removing the item from its type's list keeps
    /// later SetItemShow calls from activating it; the Contains check makes a repeated call do
    /// nothing, and other types fall through the switch.
    /// </summary>
    private void ChangeState(RechargeContent.RechargeType rechargeType, RechargeItem rechargeItem)
    {
        switch (rechargeType)
        {
            case RechargeContent.RechargeType.Money:
                if (ListRechargeMoneyItem.Contains(rechargeItem))
                {
                    ListRechargeMoneyItem.Remove(rechargeItem);
                }
                break;
            case RechargeContent.RechargeType.Ticket:
                if (ListRechargeTicketItem.Contains(rechargeItem))
                {
                    ListRechargeTicketItem.Remove(rechargeItem);
                }
                break;
            case RechargeContent.RechargeType.Energy:
                if (ListRechargeEnergyItem.Contains(rechargeItem))
                {
                    ListRechargeEnergyItem.Remove(rechargeItem);
                }
                break;
        }
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTxtTitle.text = LanguageManager.Instance.GetValue(1006007);
        _txtTxtMoney.text = LanguageManager.Instance.GetValue(1006008);
        _txtTicket.text = LanguageManager.Instance.GetValue(1006009);
        _txtTxtEnergy.text = LanguageManager.Instance.GetValue(1006010);
        // Reloads texts for the items in all three lists, including hidden ones, so switching tabs
        // later needs no text reload.
        ItemTextShow(ListRechargeMoneyItem, ListRechargeTicketItem, ListRechargeEnergyItem);
    }

    private void ItemTextShow(params List<RechargeItem>[] tempLists)
    {
        foreach (var list in tempLists)
        {
            foreach (var item in list)
            {
                item.LoadStaticInfo();
            }
        }
    }

    /// <summary>
    /// Hides the native ad, opens the dialog and selects the tab for showType; for example
    /// TicketNotEnough, sent by the resurrection dialog when tickets run short, selects Ticket.
    /// SetItemShow runs even when the tab is unchanged, so each Show refreshes the visible items.
    /// </summary>
    public void Show(ShowType showType)
    {
        AlneNorAdManager.Instance.HideNative();
        Show(true, 0);
        if (showType == ShowType.MoneyDefault || showType == ShowType.MoneyNotEnough)
        {
            if (_curRechargeType != RechargeContent.RechargeType.Money)
            {
                _curRechargeType = RechargeContent.RechargeType.Money;
            }
        }
        else if (showType == ShowType.EnergyDefault || showType == ShowType.EnergyNotEnough)
        {
            if (_curRechargeType != RechargeContent.RechargeType.Energy)
            {
                _curRechargeType = RechargeContent.RechargeType.Energy;
            }
        }
        else if (showType == ShowType.TicketDefault || showType == ShowType.TicketNotEnough)
        {
            if (_curRechargeType != RechargeContent.RechargeType.Ticket)
            {
                _curRechargeType = RechargeContent.RechargeType.Ticket;
            }
        }
        SetItemShow(_curRechargeType);
    }

    /// <summary>
    /// 根据充值类型显示对应物品
    /// </summary>
    private void SetItemShow(RechargeContent.RechargeType rechargeType)
    {
        // Clears every tab tint and deactivates every item first, so only the chosen list ends up
        // visible.
        _imgMoney.color = UnselectColor;
        _imgEnergy.color = UnselectColor;
        _imgTicket.color = UnselectColor;

        foreach (var item in ListRechargeEnergyItem)
        {
            item.ComGo.SetActive(false);
        }
        foreach (var item in ListRechargeMoneyItem)
        {
            item.ComGo.SetActive(false);
        }
        foreach (var item in ListRechargeTicketItem)
        {
            item.ComGo.SetActive(false);
        }

        // If rechargeType is None, no case matches, so no tab is highlighted and no item is
        // activated.
        List<RechargeItem> showList = new List<RechargeItem>();
        string typeName = string.Empty;
        switch (rechargeType)
        {
            case RechargeContent.RechargeType.Money:
                typeName = LanguageManager.Instance.GetValue(1006008);
                _imgMoney.color = SelectColor;
                showList = ListRechargeMoneyItem;
                break;
            case RechargeContent.RechargeType.Energy:
                typeName = LanguageManager.Instance.GetValue(1006010);
                _imgEnergy.color = SelectColor;
                showList = ListRechargeEnergyItem;
                break;
            case RechargeContent.RechargeType.Ticket:
                typeName = LanguageManager.Instance.GetValue(1006009);
                _imgTicket.color = SelectColor;
                showList = ListRechargeTicketItem;
                break;
        }
        // Fills the content line's format text with the selected tab's label.
        _txtContent.text = LanguageManager.Instance.GetValueToFormat(1006011, typeName);

        foreach (var item in showList)
        {
            // ReSetAdCom runs on every item of the chosen list, but only items whose IsShow is
            // true are activated.
            item.ReSetAdCom();
            if (item.IsShow)
            {
                item.ComGo.SetActive(true);
            }
        }
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        PlayIn();
    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    private void PlayIn()
    {
        // The coroutine runs on TimerManager rather than on this dialog, and its completion
        // callback does nothing.
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1f, () => { }));
    }

    /// <summary>
    /// Hides first, then opens the obtain dialog when HideToObtain asked for it; if the failure
    /// dialog is still visible, the native ad is shown again at screen center, undoing the
    /// HideNative call in Show.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        if (_hideType == HideType.openObtain)
        {
            UIDialog<ObtainWindowDialog>.Instance.Show(_obtainType, _count);
        }
        if (UIDialog<FailureWindowDialog>.Instance.IsVisble)
        {
            AlneNorAdManager.Instance.ShowCenterNative(Screen.width / 2, Screen.height / 2, AlneNorSdk.PAGE_PAUSE, string.Empty);
        }
    }

    /// <summary>
    /// Stores the reward type and count for AnimOutEnd, then starts the out clip directly rather
    /// than through the coroutine helper.
    /// </summary>
    public void HideToObtain(ObtainWindowDialog.ObtainType obtainType, int count, GameObject gameObject = null)
    {
        _hideType = HideType.openObtain;
        _obtainType = obtainType;
        _count = count;
        _anim.Play(ANIM_UI_OUT);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnBtnClose)
        {
            // Reset to close before animating, so an openObtain left by an earlier HideToObtain
            // cannot open the obtain dialog here.
            _hideType = HideType.close;
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1f, () =>
            {
                AnimOutEnd();
            }));
        }
        else if (btn == _btnMoney)
        {
            // Clicking the tab that is already selected returns without refreshing; the energy and
            // ticket branches work the same way.
            if (_curRechargeType == RechargeContent.RechargeType.Money)
            {
                return;
            }
            _curRechargeType = RechargeContent.RechargeType.Money;
            SetItemShow(_curRechargeType);
        }
        else if (btn == _btnEnergy)
        {
            if (_curRechargeType == RechargeContent.RechargeType.Energy)
            {
                return;
            }
            _curRechargeType = RechargeContent.RechargeType.Energy;
            SetItemShow(_curRechargeType);
        }
        else if (btn == _btnTicket)
        {
            if (_curRechargeType == RechargeContent.RechargeType.Ticket)
            {
                return;
            }
            _curRechargeType = RechargeContent.RechargeType.Ticket;
            SetItemShow(_curRechargeType);
        }
    }
    #endregion
}
