/*
 * Settings window for sound, music, view side, steering side and language, opened either from the
 * main menu or from a running game. Init looks up the widgets by their hierarchy paths, wires the
 * buttons and toggles, and loads the stored settings into the toggles and the language picker.
 * LoadStaticInfo fills in the localized labels. Choices live only in the widgets and
 * _curLanguageType until Save. Save writes them to player prefs, applies view and steer changes to
 * the live game when opened from it, switches the language if it changed, then plays the out
 * animation before hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using Sound;

public class OptionsWindowDialog : UIDialog<OptionsWindowDialog>
{
    /// <summary>
    /// Records who opened the window. Game makes Save apply view and steer changes to the running
    /// game at once, and makes AfterHide show the pause-page native ad again.
    /// </summary>
    public enum ShowFromType
    {
        Main,
        Game,
    }

    /// <summary>
    /// Clip names on the panel's Animation: the in clip plays on show, and the out clip plays
    /// before the hide started by Close or Save.
    /// </summary>
    const string ANIM_UI_IN = "UIWindowIn";
    const string ANIM_UI_OUT = "UIWindowOut";

    private Text _txtTxtTitle;
    private Text _txtSoundName;
    private Text _txtSoundLore;
    private Text _txtSoundSwitchOn;
    private Text _txtSoundSwitchOff;
    private Text _txtMusicName;
    private Text _txtMusicLore;
    private Text _txtMusicSwitchOn;
    private Text _txtMusicSwitchOff;
    private Text _txtRudderName;
    private Text _txtRudderLore;
    private Text _txtRudderOn;
    private Text _txtRudderOff;
    private Text _txtControlName;
    private Text _txtControlLore;
    private Text _txtControlLeft;
    private Text _txtControlRight;
    private Text _txtLanguageName;
    private Text _txtLanguageLore;
    private Text _txtSave;
    private Text _txtAboutUs;
    private Text _txtExchange;

    private Image _imgUIBlack;
    private Image _imgLanguageIcon;
    private Image _imgUILight;

    private MultiImageButton _btnClose;
    private MultiImageButton _btnSave;
    private MultiImageToggle _toggleSound;
    private MultiImageToggle _toggleBgm;
    private MultiImageToggle _toggleView;
    private MultiImageToggle _toggleSteer;
    private MultiImageButton _btnLanguageRight;
    private MultiImageButton _btnLanguageLeft;

    private Animation _anim;
    private CanvasGroup _cg;

    private ShowFromType _showFromType;

    /// <summary>
    /// Last saved settings. Save compares the view and steer toggles against isViewLeft and
    /// isSteerLeft to decide whether anything must be written and applied.
    /// </summary>
    private bool isSoundOpen;
    private bool isBgmOpen;
    private bool isViewLeft;
    private bool isSteerLeft;

    /// <summary>
    /// Language being browsed with the arrow buttons; it becomes the game language only when Save
    /// runs and it differs from the manager's current one.
    /// </summary>
    private LanguageType _curLanguageType;

    public override void Init()
    {
        base.Init();
        // Paths must match the panel hierarchy exactly, including the OptinsList spelling. If a
        // node is missing, Find returns null and the GetComponent call on it throws.
        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtSoundName = PanelTran.Find("UIWindow/OptinsList/SoundPart/TxtName").GetComponent<Text>();
        _txtSoundLore = PanelTran.Find("UIWindow/OptinsList/SoundPart/TxtLore").GetComponent<Text>();
        _txtSoundSwitchOn = PanelTran.Find("UIWindow/OptinsList/SoundPart/Switch/SwitchOn/Txt1").GetComponent<Text>();
        _txtSoundSwitchOff = PanelTran.Find("UIWindow/OptinsList/SoundPart/Switch/SwitchOff/Txt1").GetComponent<Text>();

        _txtMusicName = PanelTran.Find("UIWindow/OptinsList/MusicPart/TxtName").GetComponent<Text>();
        _txtMusicLore = PanelTran.Find("UIWindow/OptinsList/MusicPart/TxtLore").GetComponent<Text>();
        _txtMusicSwitchOn = PanelTran.Find("UIWindow/OptinsList/MusicPart/Switch/SwitchOn/Txt1").GetComponent<Text>();
        _txtMusicSwitchOff = PanelTran.Find("UIWindow/OptinsList/MusicPart/Switch/SwitchOff/Txt1").GetComponent<Text>();

        _txtRudderName = PanelTran.Find("UIWindow/OptinsList/RudderPart/TxtName").GetComponent<Text>();
        _txtRudderLore = PanelTran.Find("UIWindow/OptinsList/RudderPart/TxtLore").GetComponent<Text>();
        _txtRudderOn = PanelTran.Find("UIWindow/OptinsList/RudderPart/Switch/SwitchOn/Txt1").GetComponent<Text>();
        _txtRudderOff = PanelTran.Find("UIWindow/OptinsList/RudderPart/Switch/SwitchOff/Txt1").GetComponent<Text>();

        _txtControlName = PanelTran.Find("UIWindow/OptinsList/ControlPart/TxtName").GetComponent<Text>();
        _txtControlLore = PanelTran.Find("UIWindow/OptinsList/ControlPart/TxtLore").GetComponent<Text>();
        _txtControlLeft = PanelTran.Find("UIWindow/OptinsList/ControlPart/Switch/SwitchOn/Txt1").GetComponent<Text>();
        _txtControlRight = PanelTran.Find("UIWindow/OptinsList/ControlPart/Switch/SwitchOff/Txt1").GetComponent<Text>();

        _txtLanguageName = PanelTran.Find("UIWindow/OptinsList/LanguagePart/TxtName").GetComponent<Text>();
        _txtLanguageLore = PanelTran.Find("UIWindow/OptinsList/LanguagePart/TxtLore").GetComponent<Text>();

        _txtSave = PanelTran.Find("UIWindow/BtnSave/Txt1").GetComponent<Text>();
        _txtAboutUs = PanelTran.Find("UIWindow/BtnAboutUs/Txt1").GetComponent<Text>();
        _txtExchange = PanelTran.Find("UIWindow/BtnExchange/Txt1").GetComponent<Text>();

        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();
        _imgLanguageIcon = PanelTran.Find("UIWindow/OptinsList/LanguagePart/Select/ImgIcon").GetComponent<Image>();
        _imgUILight = PanelTran.Find("UIWindow/BtnSave/UILight").GetComponent<Image>();

        _btnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnSave = PanelTran.Find("UIWindow/BtnSave").GetComponent<MultiImageButton>();
        _btnLanguageRight = PanelTran.Find("UIWindow/OptinsList/LanguagePart/Select/BtnRight").GetComponent<MultiImageButton>();
        _btnLanguageLeft = PanelTran.Find("UIWindow/OptinsList/LanguagePart/Select/BtnLeft").GetComponent<MultiImageButton>();

        _toggleSound = PanelTran.Find("UIWindow/OptinsList/SoundPart/Switch").GetComponent<MultiImageToggle>();
        _toggleBgm = PanelTran.Find("UIWindow/OptinsList/MusicPart/Switch").GetComponent<MultiImageToggle>();
        _toggleView = PanelTran.Find("UIWindow/OptinsList/RudderPart/Switch").GetComponent<MultiImageToggle>();
        _toggleSteer = PanelTran.Find("UIWindow/OptinsList/ControlPart/Switch").GetComponent<MultiImageToggle>();

        _anim = PanelTran.GetComponent<Animation>();
        _cg = PanelTran.GetComponent<CanvasGroup>();

        // Every button goes through OnBtnClick, which tells them apart by reference. All four
        // toggles share one handler that only plays a click sound, so their values are read back
        // only on Save.
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnSave.onClick.AddListener(() => { OnBtnClick(_btnSave); });
        _btnLanguageLeft.onClick.AddListener(() => { OnBtnClick(_btnLanguageLeft); });
        _btnLanguageRight.onClick.AddListener(() => { OnBtnClick(_btnLanguageRight); });
        _toggleSound.onValueChanged.AddListener((bool value) => { OnToggleValueChanged(value); });
        _toggleBgm.onValueChanged.AddListener((bool value) => { OnToggleValueChanged(value); });
        _toggleView.onValueChanged.AddListener((bool value) => { OnToggleValueChanged(value); });
        _toggleSteer.onValueChanged.AddListener((bool value) => { OnToggleValueChanged(value); });

        // Seed the picker from the active language so ChangeLanguage draws the matching icon.
        _curLanguageType = LanguageManager.Instance.CurLanguageType;

        InitToggle();

        ChangeLanguage();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1.0f, null));

        // While the novice guide is at the OpenShopPanel step, the guide window is hidden for as
        // long as this window is open. AfterHide shows it again, and AfterShow locks the steer
        // toggle.
        if (GameConfig.NoviceGuideType == NoviceGuideType.OpenShopPanel)
        {
            UIDialog<GuideWindowDialog>.Instance.Hide();
        }
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        // Labels come from numeric text ids. Sound and music share the same on/off caption ids,
        // while the rudder and control switches each have their own pair.
        _txtTxtTitle.text = LanguageManager.Instance.GetValue(1002001);
        _txtSoundName.text = LanguageManager.Instance.GetValue(1002002);
        _txtSoundLore.text = LanguageManager.Instance.GetValue(1002003);
        _txtSoundSwitchOn.text = LanguageManager.Instance.GetValue(1002012);
        _txtSoundSwitchOff.text = LanguageManager.Instance.GetValue(1002013);

        _txtMusicName.text = LanguageManager.Instance.GetValue(1002004);
        _txtMusicLore.text = LanguageManager.Instance.GetValue(1002005);
        _txtMusicSwitchOn.text = LanguageManager.Instance.GetValue(1002012);
        _txtMusicSwitchOff.text = LanguageManager.Instance.GetValue(1002013);

        _txtRudderName.text = LanguageManager.Instance.GetValue(1002006);
        _txtRudderLore.text = LanguageManager.Instance.GetValue(1002007);
        _txtRudderOn.text = LanguageManager.Instance.GetValue(1002014);
        _txtRudderOff.text = LanguageManager.Instance.GetValue(1002015);

        _txtControlName.text = LanguageManager.Instance.GetValue(1002008);
        _txtControlLore.text = LanguageManager.Instance.GetValue(1002009);
        _txtControlLeft.text = LanguageManager.Instance.GetValue(1002016);
        _txtControlRight.text = LanguageManager.Instance.GetValue(1002017);

        _txtLanguageName.text = LanguageManager.Instance.GetValue(1002010);
        _txtLanguageLore.text = LanguageManager.Instance.GetValue(1002011);

        _txtSave.text = LanguageManager.Instance.GetValue(1002020);
        _txtAboutUs.text = LanguageManager.Instance.GetValue(1002018);
        _txtExchange.text = LanguageManager.Instance.GetValue(1002019);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Set on every show, so the steer toggle is unlocked again once the guide has moved past
        // this step.
        if (GameConfig.NoviceGuideType == NoviceGuideType.OpenShopPanel)
        {
            _toggleSteer.interactable = false;
        }
        else
        {
            _toggleSteer.interactable = true;
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        if (GameConfig.NoviceGuideType == NoviceGuideType.OpenShopPanel)
        {
            UIDialog<GuideWindowDialog>.Instance.Show(true);
        }
        // The pause window hides its native ad before opening this one, so when the window was
        // opened from a game the ad is shown again at screen centre on close.
        if (_showFromType == ShowFromType.Game)
        {
            AlneNorAdManager.Instance.ShowCenterNative(Screen.width / 2, Screen.height / 2, AlneNorSdk.PAGE_PAUSE, string.Empty);
        }
    }

    /// <summary>
    /// The sound and music toggles are inverted: isOn means the channel is off, so a stored "on"
    /// gives isOn false, and Save reverses this with !isOn. The view and steer toggles are direct,
    /// with isOn meaning left.
    /// </summary>
    private void InitToggle()
    {
        isSoundOpen = PlayerPrefsTools.SoundSwitchIsOn;
        isBgmOpen = PlayerPrefsTools.MusicSwitchIsOn;
        // Called with false, the result is taken as the stored side. Save calls the same methods
        // with true and the new value.
        isViewLeft = PlayerPrefsTools.CabLeftOrRight(false);
        isSteerLeft = PlayerPrefsTools.SteerLeftOrRight(false);

        if (isSoundOpen)
        {
            _toggleSound.isOn = false;
        }
        else
        {
            _toggleSound.isOn = true;
        }

        if (isBgmOpen)
        {
            _toggleBgm.isOn = false;
        }
        else
        {
            _toggleBgm.isOn = true;
        }

        if (isViewLeft)
        {
            _toggleView.isOn = true;
        }
        else
        {
            _toggleView.isOn = false;
        }

        if (isSteerLeft)
        {
            _toggleSteer.isOn = true;
        }
        else
        {
            _toggleSteer.isOn = false;
        }
    }

    /// <summary>
    /// Only the three listed languages have an icon; any other value of _curLanguageType leaves the
    /// previous sprite showing.
    /// </summary>
    private void ChangeLanguage()
    {
        switch (_curLanguageType)
        {
            case LanguageType.Chinese:
                _imgLanguageIcon.sprite = UtilsTools.LoadSprite("UISprites/Icon_Language_ZH-CN");
                break;
            case LanguageType.English:
                _imgLanguageIcon.sprite = UtilsTools.LoadSprite("UISprites/Icon_Language_EN-US");
                break;
            case LanguageType.TraditionalChinese:
                _imgLanguageIcon.sprite = UtilsTools.LoadSprite("UISprites/Icon_Language_ZH-HK");
                break;
        }
    }

    /// <summary>
    /// base.Show() runs before _showFromType is set. The field is read only later, on Save and in
    /// AfterHide, not while showing.
    /// </summary>
    public void Show(ShowFromType type)
    {
        base.Show();
        _showFromType = type;
    }

    /// <summary>
    /// Shared end callback of the out clip for Close and Save, so the window hides only once the
    /// clip finishes.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
    }

    private void OnToggleValueChanged(bool value)
    {
        // The toggle value is ignored here; settings take effect only on Save.
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            // Close writes nothing to prefs, and the toggles and _curLanguageType keep whatever
            // was picked.
            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, AnimOutEnd));
        }
        else if (btn == _btnLanguageLeft)
        {
            // Left from Chinese wraps to the value equal to LanguageTotalNums; otherwise it steps
            // one enum value down. Right mirrors this, so the pair cycles from Chinese up to that
            // value and back.
            if (_curLanguageType == LanguageType.Chinese)
            {
                _curLanguageType = (LanguageType)LanguageManager.Instance.LanguageTotalNums;
            }
            else
            {
                _curLanguageType = (LanguageType)_curLanguageType - 1;
            }
            ChangeLanguage();
        }
        else if (btn == _btnLanguageRight)
        {
            if (_curLanguageType == (LanguageType)LanguageManager.Instance.LanguageTotalNums)
            {
                _curLanguageType = LanguageType.Chinese;
            }
            else
            {
                _curLanguageType = (LanguageType)_curLanguageType + 1;
            }
            ChangeLanguage();
        }
        else if (btn == _btnSave)
        {
            bool changeView = false;

            // Sound and music are written on every Save, with the inverted toggle flipped back, so
            // a toggle that is off means enabled.
            isSoundOpen = !_toggleSound.isOn;
            PlayerPrefsTools.SetSoundSwitch(isSoundOpen);

            isBgmOpen = !_toggleBgm.isOn;
            PlayerPrefsTools.SetMusicSwitch(isBgmOpen);

            // View and steer are written only when the toggle differs from the last saved value.
            // Example: saved left (true) with the toggle now false stores false and sets
            // GameConfig.IsRightView to true.
            if (isViewLeft != _toggleView.isOn)
            {
                changeView = true;
                isViewLeft = _toggleView.isOn;
                PlayerPrefsTools.CabLeftOrRight(true, isViewLeft);
                GameConfig.IsRightView = !_toggleView.isOn;
                // Only a window opened from a game applies the change to the live scene; from the
                // main menu only the stored value changes.
                if (_showFromType == ShowFromType.Game)
                {
                    BaseSinglton<GameManager>.Instance.SetPersonView();
                }
            }

            if (isSteerLeft != _toggleSteer.isOn)
            {
                changeView = true;
                isSteerLeft = _toggleSteer.isOn;
                PlayerPrefsTools.SteerLeftOrRight(true, isSteerLeft);
                if (_showFromType == ShowFromType.Game)
                {
                    UIDialog<GameDialog>.Instance.LoadSteerAndGasPos();
                }
            }

            // ChangeLanguageType is called only on a real change, never with the language that is
            // already active.
            if(_curLanguageType != LanguageManager.Instance.CurLanguageType)
            {
                LanguageManager.Instance.ChangeLanguageType(_curLanguageType);
            }

            TimerManager.Instance.StartCoroutine(UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_OUT, 1.0f, AnimOutEnd));
        }
    }
}
