/*
 * Shows one shop offer built from recharge content. A priced offer shows its price and starts a
 * purchase by content Id. A free offer (Cost 0) is a rewarded-video offer, shown only while a
 * video is available and the stored ad count is under its limit: 1 for money and tickets, 2 for
 * energy. SetCom binds the content and sets the image, amount and visibility, and ReSetAdCom
 * re-runs only the free-offer visibility check. After a video grants its reward and the count
 * reaches the limit, the item hides itself and reports through the show-state callback.
 */
using DataVersion10;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class RechargeItem : UIComponet
{
    /// <summary>
    /// Set by SetCom; LoadStaticInfo, ReSetAdCom and the button handler all need it to be bound
    /// first.
    /// </summary>
    RechargeContent rechargeContent;
    /// <summary>
    /// Stays true except when a free offer is hidden because no video is available or its limit is
    /// reached.
    /// </summary>
    public bool IsShow { get; private set; }
    Text _txtTitle;
    Text _txtCost;
    Text _txtOriginalCost;
    Text _txtBuy;
    Text _txtWatchAd;
    Text _txtGetNums;
    Image _imgItem;
    Transform _littleMoney;
    Transform _muchMoney;
    Transform _littleEnergy;
    Transform _muchEnergy;
    Transform _cost;
    Transform _free;
    MultiImageButton _btnBuy;
    MultiImageButton _btnWatchAd;
    /// <summary>
    /// 显示状态变化回调
    /// </summary>
    Action<RechargeContent.RechargeType, RechargeItem> _onShowHandle;

    public override void Init()
    {
        base.Init();
        _txtTitle = ComTran.Find("UITitle/TxtName").GetComponent<Text>();
        _txtCost = ComTran.Find("Cost/TxtPrice").GetComponent<Text>();
        _txtGetNums = ComTran.Find("TxtValue").GetComponent<Text>();
        _imgItem = ComTran.Find("ImgItem").GetComponent<Image>();
        _littleMoney = ComTran.Find("ImgItem/ImgMoneyItem");
        _muchMoney = ComTran.Find("ImgItem/ImgMultiMoneyItem");
        _littleEnergy = ComTran.Find("ImgItem/ImgEnergyItem");
        _muchEnergy = ComTran.Find("ImgItem/ImgMultiEnergyItem");
        _cost = ComTran.Find("Cost");
        _free = ComTran.Find("Free");
        _txtBuy = ComTran.Find("Cost/BtnBuy/Txt1").GetComponent<Text>();
        _txtWatchAd = ComTran.Find("Free/BtnVideo/Txt1").GetComponent<Text>();
        _btnBuy = ComTran.Find("Cost/BtnBuy").GetComponent<MultiImageButton>();
        _btnWatchAd = ComTran.Find("Free/BtnVideo").GetComponent<MultiImageButton>();
        _btnBuy.onClick.AddListener(() => { OnBtnClick(_btnBuy); });
        _btnWatchAd.onClick.AddListener(() => { OnBtnClick(_btnWatchAd); });

    }

    /// <summary>
    /// 设置更新组件
    /// </summary>
    /// <param name="IdIndex"></param>
    /// <param name="onShowHandle"></param>
    public RechargeContent.RechargeType SetCom(int IdIndex, Action<RechargeContent.RechargeType, RechargeItem> onShowHandle)
    {
        rechargeContent = ContentManager.Instance.DicRechargeContents[IdIndex];
        _onShowHandle = onShowHandle;
        IsShow = true;
        ShowImg();
        // The raw GetNums is shown first; money offers then show GetNums times ChapterCoe,
        // truncated to an int, so 1000 × 1.35 shows as 1350.
        _txtGetNums.text = rechargeContent.GetNums.ToString();
        if (rechargeContent.Type == RechargeContent.RechargeType.Money)
        {
            _txtGetNums.text = ((int)(rechargeContent.GetNums * GameManager.Instance.ChapterCoe())).ToString();
        }

        // A cost of zero marks the offer as a free video offer, so the video face replaces the
        // price face.
        if (rechargeContent.Cost == 0)
        {
            _free.gameObject.SetActive(true);
            _cost.gameObject.SetActive(false);

            if (rechargeContent.Type == RechargeContent.RechargeType.Money)
            {
                // The money offer shows only when a video is available and Times_FreeMoney is
                // still 0; showing it also sends an event through OnEvent.
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREEMONEY) && GameConfig.Times_FreeMoney < 1)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("8jlbcw", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
            if (rechargeContent.Type == RechargeContent.RechargeType.Ticket)
            {
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREETICKET) && GameConfig.Times_FreeTicket < 1)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("d5s3vc", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
            if (rechargeContent.Type == RechargeContent.RechargeType.Energy)
            {
                // Energy allows two views: counts 0 and 1 keep the offer visible, and 2 hides it.
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREEENERGY) && GameConfig.Times_FreeEnergy < 2)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("bmop7a", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
        }
        else
        {
            _cost.gameObject.SetActive(true);
            _free.gameObject.SetActive(false);
            // The price text is GameConfig.CurrencySign followed by Cost in its default string
            // form.
            _txtCost.text = GameConfig.CurrencySign + rechargeContent.Cost.ToString();
        }
        // The content type is returned whatever visibility was chosen above.
        return rechargeContent.Type;

    }

    /// <summary>
    /// Sets IsShow back to true and repeats only the free-offer checks, leaving image, amount and
    /// price untouched; a priced offer just ends up with IsShow true.
    /// </summary>
    public void ReSetAdCom()
    {
        IsShow = true;
        if (rechargeContent.Cost == 0)
        {
            _free.gameObject.SetActive(true);
            _cost.gameObject.SetActive(false);

            if (rechargeContent.Type == RechargeContent.RechargeType.Money)
            {
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREEMONEY) && GameConfig.Times_FreeMoney < 1)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("8jlbcw", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
            if (rechargeContent.Type == RechargeContent.RechargeType.Ticket)
            {
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREETICKET) && GameConfig.Times_FreeTicket < 1)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("d5s3vc", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
            if (rechargeContent.Type == RechargeContent.RechargeType.Energy)
            {
                if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREEENERGY) && GameConfig.Times_FreeEnergy < 2)
                {
                    ComGo.SetActive(true);
                    AlneNorAdManager.Instance.OnEvent("bmop7a", true);
                }
                else
                {
                    ComGo.SetActive(false);
                    IsShow = false;
                }
            }
        }
    }


    /// <summary>
    /// 加载静态的内容
    /// </summary>
    public void LoadStaticInfo()
    {
        // The content Name is used as the language key for the title.
        _txtTitle.text = LanguageManager.Instance.GetValue(rechargeContent.Name);
        _txtBuy.text = LanguageManager.Instance.GetValue(1006013);
        _txtWatchAd.text = LanguageManager.Instance.GetValue(1006012);
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    private void ShowImg()
    {


        // An image type with no case here leaves the sprite from any earlier binding.
        switch (rechargeContent.ImgType)
        {
            case RechargeContent.RechargeImgType.MoneyS:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Money_1");
                break;
            case RechargeContent.RechargeImgType.MoneyM:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Money_2");
                break;
            case RechargeContent.RechargeImgType.MoneyL:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Money_3");
                break;
            case RechargeContent.RechargeImgType.EnergyS:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Energy_1");
                break;
            case RechargeContent.RechargeImgType.EnergyM:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Energy_2");
                break;
            case RechargeContent.RechargeImgType.EnergyL:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Energy_3");
                break;
            case RechargeContent.RechargeImgType.TicketS:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Ticket_1");
                break;
            case RechargeContent.RechargeImgType.TicketM:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Ticket_2");
                break;
            case RechargeContent.RechargeImgType.TicketL:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Ticket_3");
                break;
        }
    }


    /// <summary>
    /// 按钮点击
    /// </summary>
    private void OnBtnClick(Button btn)
    {
        if (btn == _btnBuy)
        {
            // All three types make the same InPurchasing call with the content Id; any other type
            // does nothing.
            switch (rechargeContent.Type)
            {
                case RechargeContent.RechargeType.Money:
                    AlneNorAdManager.Instance.InPurchasing(rechargeContent.Id);
                    break;
                case RechargeContent.RechargeType.Energy:
                    AlneNorAdManager.Instance.InPurchasing(rechargeContent.Id);
                    break;
                case RechargeContent.RechargeType.Ticket:
                    AlneNorAdManager.Instance.InPurchasing(rechargeContent.Id);
                    break;
            }

        }
        else if (btn == _btnWatchAd)
        {

            if (rechargeContent.Type == RechargeContent.RechargeType.Money)
            {
                // After the video, the callback records one more free-money view, grants a fixed
                // 500 money and opens the obtain window. Once Times_FreeMoney reaches 1, the item
                // hides and reports its type and itself to the show-state callback.
                AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_FREEMONEY, delegate (int value)
                {
                    PlayerPrefsTools.AddAdTimes("TimesFreeMoney");
                    PlayerPrefsTools.MoneyPlusOrMinus(500);
                    UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.money, 500);
                    if (GameConfig.Times_FreeMoney >= 1)
                    {
                        ComGo.SetActive(false);
                        if (_onShowHandle != null)
                        {
                            _onShowHandle(rechargeContent.Type, this);
                        }
                    }



                }, "3kfj83", "gmt7pa");
            }
            else if (rechargeContent.Type == RechargeContent.RechargeType.Ticket)
            {
                // The ticket reward is a fixed 20, with the same limit of one view as money.
                AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_FREETICKET, delegate (int value)
                {
                    PlayerPrefsTools.AddAdTimes("TimesFreeTicket");
                    PlayerPrefsTools.TicketPlusOrMinus(20);
                    UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.ticket, 20);
                    if (GameConfig.Times_FreeTicket >= 1)
                    {
                        ComGo.SetActive(false);
                        if (_onShowHandle != null)
                        {
                            _onShowHandle(rechargeContent.Type, this);
                        }
                    }


                }, "kjkpez", "vc4mcp");
            }
            else if (rechargeContent.Type == RechargeContent.RechargeType.Energy)
            {
                // The energy reward is a fixed 5. After the first view the count is 1 and the
                // offer stays visible; after the second it hides and reports.
                AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_FREEENERGY, delegate (int value)
                {
                    PlayerPrefsTools.AddAdTimes("TimesFreeEnergy");
                    SaveDataManager.Instance.EnergyPlusOrMinus(5);
                    UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.energy, 5);
                    if (GameConfig.Times_FreeEnergy >= 2)
                    {
                        ComGo.SetActive(false);
                        if (_onShowHandle != null)
                        {
                            _onShowHandle(rechargeContent.Type, this);
                        }
                    }


                }, "9y7qpd", "e6cb08");
            }
        }
    }


}
