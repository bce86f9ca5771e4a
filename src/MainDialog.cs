/*
 * Drives the main mode-select menu. Init looks up the panel's texts, buttons and animations, sends
 * every button click to OnBtnClick, and binds callbacks to the in and out clips. AfterShow
 * subscribes Update to TimerManager's tick, sets the off-road lock overlay and fills in the
 * progress counts. A mode button stores its destination in animOutType and plays the out clip.
 * When that clip ends, AnimOutEnd hides the dialog and opens the matching dialog or scene.
 */
using UnityEngine;

using UnityEngine.UI;
using Sound;

public class MainDialog : UIDialog<MainDialog>
{
    /// <summary>
    /// ANIM_UI_IN and ANIM_UI_OUT are looked up by name on the panel's Animation, and Init binds
    /// end callbacks to those clips. Renaming a clip in the asset means changing the matching
    /// constant here.
    /// </summary>
    private const string ANIM_UI_IN = "UIMainIn";
    private const string ANIM_UI_OUT = "UIMainOut";
    private const string ANIM_UI_LOCK = "UIMainLock";
    private const string ANIM_UI_UNLOCK = "UIMainUnlock";

    private Text _txtMainName;
    private Text _txtMainJoin;
    private Text _txtOffRoadName;
    private Text _txtOffRoadJoin;
    private Text _txtOffRoadLock;
    private Text _txtChallengeName;
    private Text _txtChallengeJoin;
    private Text _txtChallengeLock;
    private Text _txtGarageName;
    private Text _txtGarageJoin;
    private Text _txtGarageLock;
    private Text _txtTxtName;
    private Text _txtCareerLevelNums;
    private Text _txtOffRoadLevelNums;
    private Text _txtGarageNums;
    private MultiImageButton _btnBack;
    private MultiImageButton _btnMainLevel;
    private MultiImageButton _btnOffRoadLevel;
    private MultiImageButton _btnChallengeLevel;
    private MultiImageButton _btnGarage;
    private MultiImageButton _btnLockOffRoadLevel;
    private MultiImageButton _btnLockChallengeLevel;
    /// <summary>
    /// _anim sits on the panel root and plays the in/out clips. The two lock animations sit on the
    /// BtnLock nodes and play ANIM_UI_LOCK.
    /// </summary>
    private Animation _anim;
    private Animation _animOffRoadLock;
    private Animation _animChallengeLock;
    private TopPartItem _itemTopPart;

    /// <summary>
    /// Destination picked before the out clip plays. AnimOutEnd reads it only after the clip
    /// reaches its event.
    /// </summary>
    private enum AnimOutType
    {
        back,
        career,
        offroad,
        garage,
    }

    /// <summary>
    /// Set by OnBtnClick and SkipToGuide just before the out clip starts. If the out clip plays
    /// without a prior assignment, the enum default back (0) applies.
    /// </summary>
    private AnimOutType animOutType;

    /// <summary>
    /// Rich-text format in which the first argument is coloured and the second is plain. For
    /// example, 5 and 40 give "&lt;color=#A9EB10FF&gt;5&lt;/color&gt;/40".
    /// </summary>
    private string strColorFormat = "<color=#A9EB10FF>{0}</color>/{1}";

    public override void Init()
    {
        base.Init();

        // Every path must match the prefab hierarchy. Find returns null for a missing node, and
        // the chained GetComponent call then throws.
        _txtMainName = PanelTran.Find("MiddlePart/ModeList/BtnMainLevel/TxtName").GetComponent<Text>();
        _txtMainJoin = PanelTran.Find("MiddlePart/ModeList/BtnMainLevel/ModeInfo/TxtChapterValue").GetComponent<Text>();
        _txtOffRoadName = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/TxtName").GetComponent<Text>();
        _txtOffRoadJoin = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/ModeInfo/TxtChapterValue").GetComponent<Text>();
        _txtOffRoadLock = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/BtnLock/Txt1").GetComponent<Text>();
        _txtChallengeName = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel/TxtName").GetComponent<Text>();
        _txtChallengeJoin = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel/ModeInfo/TxtLeftTimes").GetComponent<Text>();
        _txtChallengeLock = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel/BtnLock/Txt1").GetComponent<Text>();
        _txtGarageName = PanelTran.Find("MiddlePart/ModeList/BtnGarage/TxtName").GetComponent<Text>();
        _txtGarageJoin = PanelTran.Find("MiddlePart/ModeList/BtnGarage/ModeInfo/TxtCollection").GetComponent<Text>();
        _txtCareerLevelNums = PanelTran.Find("MiddlePart/ModeList/BtnMainLevel/ModeInfo/TxtLevelValue").GetComponent<Text>();
        _txtOffRoadLevelNums = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/ModeInfo/TxtLevelValue").GetComponent<Text>();
        _txtGarageNums = PanelTran.Find("MiddlePart/ModeList/BtnGarage/ModeInfo/TxtCollectionValue").GetComponent<Text>();

        _btnBack = PanelTran.Find("TopPart/BtnBack").GetComponent<MultiImageButton>();
        _btnMainLevel = PanelTran.Find("MiddlePart/ModeList/BtnMainLevel").GetComponent<MultiImageButton>();
        _btnOffRoadLevel = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel").GetComponent<MultiImageButton>();
        _btnLockOffRoadLevel = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/BtnLock").GetComponent<MultiImageButton>();
        _btnChallengeLevel = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel").GetComponent<MultiImageButton>();
        _btnLockChallengeLevel = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel/BtnLock").GetComponent<MultiImageButton>();
        _btnGarage = PanelTran.Find("MiddlePart/ModeList/BtnGarage").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();
        _animOffRoadLock = PanelTran.Find("MiddlePart/ModeList/BtnOff-RoadLevel/BtnLock").GetComponent<Animation>();
        _animChallengeLock = PanelTran.Find("MiddlePart/ModeList/BtnChallengeLevel/BtnLock").GetComponent<Animation>();

        // Each listener passes its own button, so OnBtnClick can tell the sources apart by
        // reference comparison.
        _btnBack.onClick.AddListener(() => { OnBtnClick(_btnBack); });
        _btnMainLevel.onClick.AddListener(() => { OnBtnClick(_btnMainLevel); });
        _btnOffRoadLevel.onClick.AddListener(() => { OnBtnClick(_btnOffRoadLevel); });
        _btnLockOffRoadLevel.onClick.AddListener(() => { OnBtnClick(_btnLockOffRoadLevel); });
        _btnChallengeLevel.onClick.AddListener(() => { OnBtnClick(_btnChallengeLevel); });
        _btnLockChallengeLevel.onClick.AddListener(() => { OnBtnClick(_btnLockChallengeLevel); });
        _btnGarage.onClick.AddListener(() => { OnBtnClick(_btnGarage); });

        // Registers AnimOutEnd on the out clip and AnimInEnd on the in clip, each with an event
        // time of 1f. Navigation therefore waits for the exit animation instead of happening on
        // the click.
        AnimationEventLoader outEvent = AnimationEventLoader.BuildBind(_anim);
        outEvent.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1f, AnimOutEnd);
        AnimationEventLoader inEvent = AnimationEventLoader.BuildBind(_anim);
        inEvent.AddEvent(_anim.GetClip(ANIM_UI_IN), 1f, AnimInEnd);

        // Top bar helper bound to the same panel. It is shown in AfterShow and hidden in
        // AfterHide.
        _itemTopPart = new TopPartItem();
        _itemTopPart.BuildBind(PanelTran, false);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        // Starts the in clip. The event bound in Init calls AnimInEnd when the clip reaches it.
        _anim.Play(ANIM_UI_IN);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        // Mode names come from LanguageManager keys. Both lock labels use the same key, 1003007.
        _txtMainName.text = LanguageManager.Instance.GetValue(1003001);
        _txtOffRoadName.text = LanguageManager.Instance.GetValue(1003002);
        _txtChallengeName.text = LanguageManager.Instance.GetValue(1003003);
        _txtGarageName.text = LanguageManager.Instance.GetValue(1003004);

        _txtOffRoadLock.text = LanguageManager.Instance.GetValue(1003007);
        _txtChallengeLock.text = LanguageManager.Instance.GetValue(1003007);

        // Chapter values are read from GameManager each time static info loads. The challenge line
        // always formats key 1003013 with the fixed argument "3".
        _txtMainJoin.text = BaseSinglton<GameManager>.Instance.MaxCareerChapter().ToString();
        _txtOffRoadJoin.text = BaseSinglton<GameManager>.Instance.MaxOffRoadChapter().ToString();
        _txtGarageJoin.text = LanguageManager.Instance.GetValue(1003015);
        _txtChallengeJoin.text = LanguageManager.Instance.GetValueToFormat(1003013, new string[]{ "3" });
    }

    /// <summary>
    /// Runs through the TimerManager.UpdateEvent subscription made in AfterShow. Pressing G opens
    /// the sign-in window with Show(true, 0).
    /// </summary>
    public override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.G))
        {
            UIDialog<SignInWindowDialog>.Instance.Show(true, 0);
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // Paired with the -= in AfterHide. Without that removal, Update would keep firing while
        // hidden, and each new show would add another handler.
        TimerManager.Instance.UpdateEvent += Update;

        SetDynamicText();

        //show top part
        _itemTopPart.Show();

        // Career progress comes from the saved passed-level count for Normal levels. Off-road
        // progress and both totals come from GameConfig fields.
        _txtCareerLevelNums.text = string.Format(strColorFormat, SaveDataManager.Instance.GetPassLevelCounts(LevelContent.LevelTypes.Normal), GameConfig.TotalNormalLevelCount);
        _txtOffRoadLevelNums.text = string.Format(strColorFormat, GameConfig.OffRoadPassLevelCounts, GameConfig.TotalOffRoadLevelCount);
        // The total is one less than the number of vehicle entries. For example, 12 entries and 3
        // owned give "3" coloured over 11.
        int totalVehicleNums = ContentManager.Instance.DicVehicleContents.Count - 1;
        int ownVehicleNums = SaveDataManager.Instance.OwnVehicleNums();
        _txtGarageNums.text = string.Format(strColorFormat, ownVehicleNums, totalVehicleNums);
    }

    /// <summary>
    /// Hides the off-road lock overlay once MaxOffRoadChapter is above 0, and shows it at 0 or
    /// below. The challenge lock is not touched here.
    /// </summary>
    private void SetDynamicText()
    {
        int maxOffRoadChapter = BaseSinglton<GameManager>.Instance.MaxOffRoadChapter();
        if (maxOffRoadChapter > 0)
        {
            _btnLockOffRoadLevel.gameObject.SetActive(false);
        }
        else
        {
            _btnLockOffRoadLevel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs when the in clip reaches its event. The guide window opens only while the novice guide
    /// stage is BuyVehicle.
    /// </summary>
    private void AnimInEnd()
    {
        if (GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle)
        {
            UIDialog<GuideWindowDialog>.Instance.Show(GuideType.Level);
        }
    }

    private void AnimOutEnd()
    {
        // Hides before branching, so the next dialog opens with this one already hidden.
        Hide();

        switch (animOutType)
        {
            case AnimOutType.back:
                UIDialog<StartDialog>.Instance.ShowByAnim();
                LoadGameData.ShowGarageScene();
                break;
            case AnimOutType.career:
                // If the City_18x18 scene object is not in DicGameObj yet, LoadingDialog loads it.
                // Otherwise the Normal level list opens straight away on the game scene.
                if (!LoadGameData.DicGameObj.ContainsKey(GamingSceneType.City_18x18))
                {
                    UIDialog<LoadingDialog>.Instance.LoadNormalScene();
                }
                else
                {
                    UIDialog<LevelDialog>.Instance.Show(LevelContent.LevelTypes.Normal);
                    LoadGameData.ShowGameScene();
                }
                break;
            case AnimOutType.offroad:
                // Same check as career, using the Dunes scene object and OffRoad levels.
                if (!LoadGameData.DicGameObj.ContainsKey(GamingSceneType.Dunes))
                {
                    UIDialog<LoadingDialog>.Instance.LoadOffRoadScene();
                }
                else
                {
                    UIDialog<LevelDialog>.Instance.Show(LevelContent.LevelTypes.OffRoad);
                    LoadGameData.ShowGameScene();
                }
                break;
            case AnimOutType.garage:
                LoadGameData.ShowGarageScene();
                UIDialog<GarageDialog>.Instance.Show(GarageInFromTypes.Garage);
                break;
            default:
                break;
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        // Removes the tick handler added in AfterShow.
        TimerManager.Instance.UpdateEvent -= Update;

        //hide top part
        _itemTopPart.Hide();
    }

    /// <summary>
    /// Matches the clicked button by reference. _btnChallengeLevel has a listener but no branch
    /// here, so clicking it runs only base.OnBtnClick.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnBack)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuOut, 0f);

            // animOutType must be set before Play, because AnimOutEnd reads it when the clip
            // finishes.
            animOutType = AnimOutType.back;
            _anim.Play(ANIM_UI_OUT);
        }
        else if (btn == _btnMainLevel)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0f);

            animOutType = AnimOutType.career;
            _anim.Play(ANIM_UI_OUT);
        }
        else if(btn == _btnOffRoadLevel)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0f);

            animOutType = AnimOutType.offroad;
            _anim.Play(ANIM_UI_OUT);
        }
        else if(btn == _btnGarage)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0f);

            animOutType = AnimOutType.garage;
            _anim.Play(ANIM_UI_OUT);
        }
        else if(btn == _btnLockOffRoadLevel)
        {
            // Lock buttons do not leave the menu. They only play a sound and the lock clip on
            // their own overlay.
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_LockClick, 0f);

            _animOffRoadLock.Play(ANIM_UI_LOCK);
        }
        else if(btn == _btnLockChallengeLevel)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_LockClick, 0f);

            _animChallengeLock.Play(ANIM_UI_LOCK);
        }
    }

    /// <summary>
    /// Follows the same path as the career button, for callers outside the dialog. The career
    /// branch of AnimOutEnd runs once the out clip ends.
    /// </summary>
    public void SkipToGuide()
    {
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0f);

        animOutType = AnimOutType.career;
        _anim.Play(ANIM_UI_OUT);
    }
}
