/*
 * Reward popup. Show(type, count) stores both values and opens the dialog, and AfterShow calls
 * ImgShowOrHide(true) to pick the sprite and message for that type. Both in and out clips play
 * through UtilsTools.AnimPlayWhenGamePause coroutines started on TimerManager. Either button plays
 * the out clip, then AnimOutEnd hides the popup, runs ImgShowOrHide(false) and closes the sign-in
 * window if it is visible.
 */
using UnityEngine;

using UnityEngine.UI;

public class ObtainWindowDialog : UIDialog<ObtainWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    private Text _txtTitle;
    private Text _txtContent;
    private Text _txtConfirm;
    private MultiImageButton _btnBtnClose;
    private MultiImageButton _btnBtnSure;
    private Image _imgItem;
    private Transform _imgNormalVehicle;
    private Transform _imgLuxuriousVehicle;
    private Transform _imgInterior;
    private Animation _animBtnSure;
    private Animation _anim;

    public enum ObtainType
    {
        money,
        energy,
        ticket,
        normalVehicle,
        luxuriousVehicle,
        interior,
    }

    /// <summary>
    /// Read by ImgShowOrHide to pick the sprite and text branch.
    /// </summary>
    private ObtainType _obtainType;
    /// <summary>
    /// Meaning depends on the type. For money, energy and ticket it is the amount; for
    /// normalVehicle and luxuriousVehicle it is the vehicle id passed to FindVehicleContent; for
    /// interior it selects the item: 2, 4 or 6.
    /// </summary>
    private int _count;
    private GameObject _objInteriorClone;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtConfirm = PanelTran.Find("UIWindow/BtnSure/Txt1").GetComponent<Text>();
        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnBtnSure = PanelTran.Find("UIWindow/BtnSure").GetComponent<MultiImageButton>();
        _imgItem = PanelTran.Find("UIWindow/ImagePart/ImgItem").GetComponent<Image>();
        _imgNormalVehicle = PanelTran.Find("UIWindow/ImagePart/ImgNormalCar");
        _imgLuxuriousVehicle = PanelTran.Find("UIWindow/ImagePart/ImgLuxuryCar");
        _imgInterior = PanelTran.Find("UIWindow/ImagePart/ImgInterior");

        _animBtnSure = PanelTran.Find("UIWindow/BtnSure").GetComponent<Animation>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnBtnClose.onClick.AddListener(() => { OnBtnClick(_btnBtnClose); });
        _btnBtnSure.onClick.AddListener(() => { OnBtnClick(_btnBtnSure); });
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTitle.text = LanguageManager.Instance.GetValue(1016001);
        _txtConfirm.text = LanguageManager.Instance.GetValue(1016003);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        // The in clip's completion callback does nothing. Only the out clip triggers follow-up
        // work.
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1, () =>
        {
            return;
        }));
    }

    /// <summary>
    /// The fields are set before Show(true, 0) because AfterShow reads them through ImgShowOrHide.
    /// </summary>
    public void Show(ObtainType obtainType, int count)
    {
        this._obtainType = obtainType;
        this._count = count;

        Show(true, 0);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        ImgShowOrHide(true);
    }

    private void AnimOutEnd()
    {
        Hide();

        // Passing false turns the luxurious vehicle image off again. The text and sprite are
        // rewritten for the current type, but the next Show overwrites them anyway.
        ImgShowOrHide(false);

        // Closing this popup also closes the sign-in window when that window is visible.
        if (UIDialog<SignInWindowDialog>.Instance.IsVisble)
        {
            UIDialog<SignInWindowDialog>.Instance.HideByAnim();
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        // The close and confirm buttons do the same thing: play the out clip, then run AnimOutEnd.
        if (btn == _btnBtnClose)
        {
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1, () =>
            {
                AnimOutEnd();
            }));
        }
        else if (btn == _btnBtnSure)
        {
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1, () =>
            {
                AnimOutEnd();
            }));
        }
    }


    /// <summary>
    /// Money, energy and ticket only choose a sprite and a unit key; the final block writes their
    /// text. Vehicles use the name from FindVehicleContent(_count). Only luxuriousVehicle toggles
    /// its image with isShow. Interior maps _count 2, 4 or 6 to a sprite and label.
    /// </summary>
    private void ImgShowOrHide(bool isShow)
    {
        int textKey = 0;
        
        switch (_obtainType)
        {
            case ObtainType.money:
                textKey = 1006008;
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Money_1");
                break;
            case ObtainType.energy:
                textKey = 1006010;
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Energy_1");
                break;
            case ObtainType.ticket:
                textKey = 1006009;
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Ticket_1");
                break;
            case ObtainType.normalVehicle:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Sign-In_Gift_1");
                _txtContent.text = LanguageManager.Instance.GetValueToFormat(1016002, new string[] { UtilsTools.FindVehicleContent(this._count).Name });
                break;
            case ObtainType.luxuriousVehicle:
                _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Sign-In_Gift_1");
                _txtContent.text = LanguageManager.Instance.GetValueToFormat(1016002, new string[] { UtilsTools.FindVehicleContent(this._count).Name });
                _imgLuxuriousVehicle.gameObject.SetActive(isShow);
                break;
            case ObtainType.interior:
                string tempStr = string.Empty;
                // For any other count, the sprite stays as it was and the label is empty, so
                // 1018005 is formatted with an empty string.
                switch(_count)
                {
                    case 4:
                        _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Sign-In_Gift_2");
                        tempStr = LanguageManager.Instance.GetValue(1017003);
                        break;
                    case 2:
                        _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Sign-In_Gift_3");
                        tempStr = LanguageManager.Instance.GetValue(1017002);
                        break;
                    case 6:
                        _imgItem.sprite = UtilsTools.LoadSprite("UISprites/Image_Sign-In_Gift_4");
                        tempStr = LanguageManager.Instance.GetValue(1017004);
                        break;
                    default:
                        break;
                }

                string interiorDes = LanguageManager.Instance.GetValueToFormat(1018005, new string[] { tempStr });
                _txtContent.text = LanguageManager.Instance.GetValueToFormat(1016002, new string[] { interiorDes });
                break;
            default:
                break;
        }


        // A nonzero textKey means a counted item. For example, money with 500 formats 1016002 with
        // " 500 " followed by the text of key 1006008. The vehicle and interior branches leave
        // textKey at 0 and keep their own text.
        if(textKey != 0)
        {
            _txtContent.text = LanguageManager.Instance.GetValueToFormat(1016002, new string[] { " " + _count.ToString() +" " + LanguageManager.Instance.GetValue(textKey) });
        }
    }
}
