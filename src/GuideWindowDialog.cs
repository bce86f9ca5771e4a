/*
 * Runs the step-by-step novice guide as overlays above the game, menu and garage screens.
 * Show(GuideType) first shows the dialog and then switches on the overlay for that step. Some
 * steps hook handlers into GameDialog: a brake handler or a gear-change handler. Those handlers
 * hide the current arrow and then move to the next step or hide the dialog. The license and reward
 * popups end in the same out clip handler, which reads _endType, set when their confirm button was
 * clicked, to choose the next screen. Button clicks forward actions to other dialogs and track
 * events, and one of them persists guide progress.
 */
using UnityEngine;
using UnityEngine.UI;
using Sound;

public class GuideWindowDialog : UIDialog<GuideWindowDialog>
{
    private const string ANIM_OBTAIN_IN = "GuideWindowIn";
    private const string ANIM_OBTAIN_OUT = "GuideWindowOut";

    /// <summary>
    /// Says which popup's out clip has just ended. Both clips call the same AnimOutEnd, so the
    /// value must be stored before the clip plays.
    /// </summary>
    enum AnimEndType
    {
        License,
        Reward
    }

    private GameObject objGuideStart;
    private GameObject objGuideGear;
    private GameObject objGuideBrake;
    private GameObject objGuideGearD;
    private GameObject objGuideGearP;

    private GameObject objObtainLicense;
    private GameObject UIBlack;
    private GameObject objGuideLevel;
    private GameObject objGuideGarage;
    private GameObject objObtainReward;

    private GameObject objPointingGuide;
    private GameObject objPointingGuideGearD;
    private GameObject objPointingGuideGearR;
    private GameObject objPointingGuideBrake;
    private GameObject objPointingGuideGearP;

    private MultiImageButton _btnBtnStart;
    private MultiImageButton _btnGearD;
    private MultiImageButton _btnGearP;
    private MultiImageButton _btnObtainSure;
    private MultiImageButton _btnLevel;
    private MultiImageButton _btnGarage;
    private MultiImageButton _btnObtainRewardSure;

    private MultiImageButton _btnPointerGearD;
    private MultiImageButton _btnPointerGearR;
    private MultiImageButton _btnPointerGearP;

    private Animation _animObtainLicense;
    private Animation _animObtainReward;

    private Text _txtLicenseTitle;
    private Text _txtLicenseContent;
    private Text _txtLicenseContent2;
    private Text _txtLicenseBtn;
    private Text _txtRewardTitle;
    private Text _txtRewardContent;
    private Text _txtRewardBtn;
    /// <summary>
    /// Three click-hint labels under the D, P and brake arrows of the gear guide. AfterShow gives
    /// all three the same text.
    /// </summary>
    private Text[] _txtClick = new Text[3];

    private AnimEndType _endType;
    /// <summary>
    /// Gear that the pointing guide is waiting for. It is set by the PointerGearD, PointerGearR and
    /// PointerGearP steps and is compared in GearChange.
    /// </summary>
    private TransmissionGearSelector _needSelector;


    private bool hasShowBrake = false;

    /// <summary>
    /// Steps are not validated against the current overlay state. Each case only switches the
    /// objects it names and leaves everything else as it was, so the caller must request steps in
    /// order.
    /// </summary>
    public void Show(GuideType guideType)
    {
        // The dialog is shown before the step's objects are toggled. Steps that only hide objects
        // still leave the dialog itself visible.
        Show();
        switch (guideType)
        {
            case GuideType.Start:
                objGuideStart.SetActive(true);
                break;
            case GuideType.GearD:
                objGuideStart.SetActive(false);
                objGuideGear.SetActive(true);
                objGuideGearD.SetActive(true);
                break;
            case GuideType.Brake:
                // Adds OnBrake to GameDialog's brake delegate. OnBrake later sets the delegate to
                // null, so it fires for a single brake press.
                UIDialog<GameDialog>.Instance.OnBrakeHandle += OnBrake;
                objGuideGearD.SetActive(false);
                objGuideGear.SetActive(true);
                objGuideBrake.SetActive(true);
                break;
            case GuideType.GearP:
                objGuideStart.SetActive(false);
                objGuideGear.SetActive(true);
                objGuideGearP.SetActive(true);
                break;
            case GuideType.UnGearP:
                objGuideGear.SetActive(false);
                objGuideGearP.SetActive(false);
                objGuideBrake.SetActive(false);
                break;
            case GuideType.ObtainLicense:
                // Assigning null drops every brake subscriber, including a pending OnBrake, before
                // the license popup appears.
                UIDialog<GameDialog>.Instance.OnBrakeHandle = null;
                objGuideGearP.SetActive(false);
                objGuideGear.SetActive(false);
                objObtainLicense.SetActive(true);
                UIBlack.SetActive(true);
                // Grants 1500 money and 20 tickets each time this step is requested. The 1500
                // shown in the reward text in AfterShow is written there separately.
                PlayerPrefsTools.MoneyPlusOrMinus(1500);
                PlayerPrefsTools.TicketPlusOrMinus(20);
                _animObtainLicense.Play(ANIM_OBTAIN_IN);
                break;
            case GuideType.Level:
                objGuideLevel.gameObject.SetActive(true);
                break;
            case GuideType.Garage:
                objGuideLevel.gameObject.SetActive(false);
                objGuideGarage.gameObject.SetActive(true);
                break;
            case GuideType.ObtainReward:
                objGuideGarage.gameObject.SetActive(false);
                objObtainReward.gameObject.SetActive(true);
                UIBlack.SetActive(true);
                _animObtainReward.Play(ANIM_OBTAIN_IN);
                break;
            // Hides the other pointing arrows, shows the D arrow and waits in GearChange for D.
            // For example, selecting R while this step is active is ignored.
            case GuideType.PointerGearD:
                objPointingGuideGearR.gameObject.SetActive(false);
                objPointingGuideGearP.gameObject.SetActive(false);
                objPointingGuide.gameObject.SetActive(true);
                objPointingGuideGearD.gameObject.SetActive(true);
                _needSelector = TransmissionGearSelector.D;
                UIDialog<GameDialog>.Instance.BindGearChangeHandle(GearChange);
                break;
            case GuideType.PointerGearR:
                objPointingGuideGearD.gameObject.SetActive(false);
                objPointingGuideGearP.gameObject.SetActive(false);
                objPointingGuide.gameObject.SetActive(true);
                objPointingGuideGearR.gameObject.SetActive(true);
                _needSelector = TransmissionGearSelector.R;
                UIDialog<GameDialog>.Instance.BindGearChangeHandle(GearChange);
                // Clears the brake delegate, so a brake subscription left from an earlier step
                // cannot advance the guide while it waits for R.
                UIDialog<GameDialog>.Instance.OnBrakeHandle = null;
                break;
            case GuideType.PointerBrake:
                // OnPointingBrake advances to PointerGearP and then clears the delegate, so it
                // also fires for a single brake press.
                UIDialog<GameDialog>.Instance.OnBrakeHandle += OnPointingBrake;
                objPointingGuideGearD.SetActive(false);
                objPointingGuideGearR.SetActive(false);
                objPointingGuide.SetActive(true);
                objPointingGuideBrake.SetActive(true);
                break;
            case GuideType.PointerGearP:
                objPointingGuide.SetActive(true);
                objPointingGuideGearP.SetActive(true);
                _needSelector = TransmissionGearSelector.P;
                UIDialog<GameDialog>.Instance.BindGearChangeHandle(GearChange);
                break;
            case GuideType.UnPointerGearP:
                objPointingGuide.SetActive(false);
                objPointingGuideGearP.SetActive(false);
                objPointingGuideBrake.SetActive(false);
                // Passing null unbinds GearChange, so gear selections no longer reach this dialog.
                UIDialog<GameDialog>.Instance.BindGearChangeHandle(null);
                break;
        }
    }

    /// <summary>
    /// Hides every arrow in both gear guides and the pointing guide container, and drops brake
    /// subscribers. It leaves the GuideGear container, the gear-change binding and the dialog's own
    /// visibility unchanged.
    /// </summary>
    public void HideArrow()
    {
        objGuideGearD.SetActive(false);
        objGuideGearP.SetActive(false);
        objGuideBrake.SetActive(false);

        objPointingGuide.SetActive(false);
        objPointingGuideGearD.SetActive(false);
        objPointingGuideGearP.SetActive(false);
        objPointingGuideGearR.SetActive(false);
        objPointingGuideBrake.SetActive(false);

        UIDialog<GameDialog>.Instance.OnBrakeHandle = null;
    }

    /// <summary>
    /// Every path is fixed in the prefab. A missing child makes Find return null, and the following
    /// GetComponent or gameObject access then throws.
    /// </summary>
    public override void Init()
    {
        base.Init();

        objGuideStart = PanelTran.Find("UIWindow/GuideStart").gameObject;
        objGuideGear = PanelTran.Find("UIWindow/GuideGear").gameObject;
        objGuideGearD = PanelTran.Find("UIWindow/GuideGear/ArrowGearD").gameObject;
        objGuideGearP = PanelTran.Find("UIWindow/GuideGear/ArrowGearP").gameObject;

        objObtainLicense = PanelTran.Find("UIWindow/ObtainLicense").gameObject;
        UIBlack = PanelTran.Find("UIBlack").gameObject;
        objGuideLevel = PanelTran.Find("UIWindow/GuideLevel").gameObject;
        objGuideGarage = PanelTran.Find("UIWindow/GuideGarage").gameObject;
        objObtainReward = PanelTran.Find("UIWindow/ObtainReward").gameObject;

        objPointingGuide = PanelTran.Find("UIWindow/PointingGuideGear").gameObject;
        objPointingGuideGearD = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearD").gameObject;
        objPointingGuideGearR = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearR").gameObject;
        objPointingGuideGearP = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearP").gameObject;
        objGuideBrake = PanelTran.Find("UIWindow/GuideGear/ArrowBrake").gameObject;
        objPointingGuideBrake = PanelTran.Find("UIWindow/PointingGuideGear/ArrowBrake").gameObject;

        _btnBtnStart = PanelTran.Find("UIWindow/GuideStart/BtnStart").GetComponent<MultiImageButton>();
        _btnGearD = PanelTran.Find("UIWindow/GuideGear/ArrowGearD/Btn").GetComponent<MultiImageButton>();
        _btnGearP = PanelTran.Find("UIWindow/GuideGear/ArrowGearP/Btn").GetComponent<MultiImageButton>();
        _btnObtainSure = PanelTran.Find("UIWindow/ObtainLicense/BtnSure").GetComponent<MultiImageButton>();
        _btnLevel = PanelTran.Find("UIWindow/GuideLevel/GuideArrow/Btn").GetComponent<MultiImageButton>();
        _btnGarage = PanelTran.Find("UIWindow/GuideGarage/GuideArrow/Btn").GetComponent<MultiImageButton>();
        _btnObtainRewardSure = PanelTran.Find("UIWindow/ObtainReward/BtnSure").GetComponent<MultiImageButton>();

        _btnPointerGearD = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearD/Btn").GetComponent<MultiImageButton>();
        _btnPointerGearR = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearR/Btn").GetComponent<MultiImageButton>();
        _btnPointerGearP = PanelTran.Find("UIWindow/PointingGuideGear/ArrowGearP/Btn").GetComponent<MultiImageButton>();

        _animObtainLicense = PanelTran.Find("UIWindow/ObtainLicense").GetComponent<Animation>();
        _animObtainReward = PanelTran.Find("UIWindow/ObtainReward").GetComponent<Animation>();

        _txtLicenseTitle = PanelTran.Find("UIWindow/ObtainLicense/TxtTitle").GetComponent<Text>();
        _txtLicenseContent = PanelTran.Find("UIWindow/ObtainLicense/Txt1").GetComponent<Text>();
        _txtLicenseContent2 = PanelTran.Find("UIWindow/ObtainLicense/Txt2").GetComponent<Text>();
        _txtLicenseBtn = PanelTran.Find("UIWindow/ObtainLicense/BtnSure/Txt1").GetComponent<Text>();
        _txtRewardTitle = PanelTran.Find("UIWindow/ObtainReward/TxtTitle").GetComponent<Text>();
        _txtRewardContent = PanelTran.Find("UIWindow/ObtainReward/Txt1").GetComponent<Text>();
        _txtRewardBtn = PanelTran.Find("UIWindow/ObtainReward/BtnSure/Txt1").GetComponent<Text>();
        _txtClick[0] = PanelTran.Find("UIWindow/GuideGear/ArrowGearD/Txt1").GetComponent<Text>();
        _txtClick[1] = PanelTran.Find("UIWindow/GuideGear/ArrowGearP/Txt1").GetComponent<Text>();
        _txtClick[2] = PanelTran.Find("UIWindow/GuideGear/ArrowBrake/Txt1").GetComponent<Text>();

        // Each lambda passes its own button into OnBtnClick, which tells the buttons apart by
        // reference.
        _btnBtnStart.onClick.AddListener(() => { OnBtnClick(_btnBtnStart); });
        _btnGearD.onClick.AddListener(() => { OnBtnClick(_btnGearD); });
        _btnGearP.onClick.AddListener(() => { OnBtnClick(_btnGearP); });
        _btnObtainSure.onClick.AddListener(() => { OnBtnClick(_btnObtainSure); });

        _btnLevel.onClick.AddListener(() => { OnBtnClick(_btnLevel); });
        _btnGarage.onClick.AddListener(() => { OnBtnClick(_btnGarage); });
        _btnObtainRewardSure.onClick.AddListener(() => { OnBtnClick(_btnObtainRewardSure); });

        // Both popups bind their out clip to AnimOutEnd with the same argument, 1, so _endType
        // alone decides what follows.
        var eventLoader = AnimationEventLoader.BuildBind(_animObtainLicense);
        eventLoader.AddEvent(_animObtainLicense.GetClip(ANIM_OBTAIN_OUT), 1, AnimOutEnd);
        var eventLoader2 = AnimationEventLoader.BuildBind(_animObtainReward);
        eventLoader2.AddEvent(_animObtainReward.GetClip(ANIM_OBTAIN_OUT), 1, AnimOutEnd);
    }

    /// <summary>
    /// Only forwards to the base method. The texts are rewritten in AfterShow whenever the dialog
    /// is next shown.
    /// </summary>
    public override void OnLanguageChanged()
    {
        base.OnLanguageChanged();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtLicenseTitle.text = LanguageManager.Instance.GetValue(4001001);
        _txtLicenseContent.text = LanguageManager.Instance.GetValue(4001002);
        _txtLicenseContent2.text = LanguageManager.Instance.GetValue(4001022);
        _txtLicenseBtn.text = LanguageManager.Instance.GetValue(4001003);
        _txtRewardTitle.text = LanguageManager.Instance.GetValue(4001004);
        // 1500 + string.Empty turns the number into the string argument that GetValueToFormat
        // inserts.
        _txtRewardContent.text = LanguageManager.Instance.GetValueToFormat(4001005, 1500 + string.Empty);
        _txtRewardBtn.text = LanguageManager.Instance.GetValue(4001006);

        foreach (var item in _txtClick)
        {
            item.text = LanguageManager.Instance.GetValue(4001020);
        }
    }

    /// <summary>
    /// UIBlack is hidden for both popups. Neither branch hides this dialog itself.
    /// </summary>
    void AnimOutEnd()
    {
        UIBlack.SetActive(false);
        switch (_endType)
        {
            case AnimEndType.License:
                objObtainLicense.SetActive(false);
                UIDialog<GameDialog>.Instance.Hide();
                // The license step ends the drive: GameDialog is hidden and the game returns to
                // the menu, called with false.
                GameManager.Instance.ExitGameToMenu(false);
                break;
            case AnimEndType.Reward:
                objObtainReward.SetActive(false);
                // The reward step continues in the garage, where GarageDialog's buy guide takes
                // over.
                UIDialog<GarageDialog>.Instance.ShowBuyGuide();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Acts only when the selected gear equals _needSelector. Any other gear is ignored and the
    /// handler stays bound. When the gear matches, the step's arrow is hidden, the handler is
    /// unbound and the whole dialog is hidden. For example, after PointerGearR, choosing D does
    /// nothing, and choosing R closes the guide.
    /// </summary>
    private void GearChange(TransmissionGearSelector selector)
    {
        if (selector == _needSelector)
        {
            switch (_needSelector)
            {
                case TransmissionGearSelector.D:
                    objPointingGuideGearD.gameObject.SetActive(false);
                    break;
                case TransmissionGearSelector.R:
                    objPointingGuideGearR.gameObject.SetActive(false);
                    break;
                case TransmissionGearSelector.P:
                    objPointingGuideGearP.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
            UIDialog<GameDialog>.Instance.BindGearChangeHandle(null);
            Hide();
        }
    }

    /// <summary>
    /// Runs when the player brakes during the Brake step. It hides the brake arrow, moves to the
    /// GearP step, clears the brake delegate so it cannot fire again, and tracks an event.
    /// </summary>
    private void OnBrake()
    {
        objGuideBrake.SetActive(false);
        Show(GuideType.GearP);
        UIDialog<GameDialog>.Instance.OnBrakeHandle = null;
        AlneNorAdManager.Instance.TrackEvent("1iskfs", false);
    }

    /// <summary>
    /// Pointing-guide version of OnBrake. It moves to PointerGearP, which binds GearChange for P,
    /// and then clears the brake delegate.
    /// </summary>
    private void OnPointingBrake()
    {
        objPointingGuideBrake.SetActive(false);
        Show(GuideType.PointerGearP);
        UIDialog<GameDialog>.Instance.OnBrakeHandle = null;
    }

    /// <summary>
    /// The branches are exclusive and are matched by reference. A button not listed here, such as
    /// the pointer gear buttons, which have no listener, does nothing.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        if (btn == _btnBtnStart)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);
            UIDialog<StartDialog>.Instance.SkipToGuide();
            objGuideStart.SetActive(false);
            AlneNorAdManager.Instance.TrackEvent("602phb", true);
        }
        else if (btn == _btnGearD)
        {
            // The gear is set through GameDialog, and the whole GuideGear container is hidden
            // along with its D arrow.
            UIDialog<GameDialog>.Instance.SetGear(TransmissionGearSelector.D);
            objGuideGear.SetActive(false);
            objGuideGearD.SetActive(false);
            AlneNorAdManager.Instance.TrackEvent("kqk5d9", true);
        }
        else if (btn == _btnGearP)
        {
            UIDialog<GameDialog>.Instance.SetGearP();
            objGuideGear.SetActive(false);
            objGuideGearP.SetActive(false);
            AlneNorAdManager.Instance.TrackEvent("3zqyp6", true);
        }
        else if (btn == _btnObtainSure)
        {
            // _endType is set before the out clip plays, because AnimOutEnd reads it when that
            // clip ends.
            _endType = AnimEndType.License;
            _animObtainLicense.Play(ANIM_OBTAIN_OUT);
            AlneNorAdManager.Instance.TrackEvent("gunbql", true);
        }
        else if (btn == _btnLevel)
        {
            UIDialog<MainDialog>.Instance.SkipToGuide();
            objGuideLevel.gameObject.SetActive(false);
            AlneNorAdManager.Instance.TrackEvent("he8m1l", true);
        }
        else if (btn == _btnGarage)
        {
            objGuideGarage.gameObject.SetActive(false);
            UIDialog<LevelDialog>.Instance.SkipToGuide();
            // Updates the guide stage in GameConfig and also saves it through PlayerPrefsTools, so
            // the stage persists between runs.
            GameConfig.NoviceGuideType = NoviceGuideType.BuyVehicle2;
            PlayerPrefsTools.SetIsCompleteGuide(NoviceGuideType.BuyVehicle2);
            AlneNorAdManager.Instance.TrackEvent("6aqc1s", true);
        }
        else if (btn == _btnObtainRewardSure)
        {
            // Same order as the license button: the end type is recorded first, and then the
            // reward popup's out clip is played.
            _endType = AnimEndType.Reward;
            _animObtainReward.Play(ANIM_OBTAIN_OUT);
            AlneNorAdManager.Instance.TrackEvent("28yjfe", true);
        }
    }
}
