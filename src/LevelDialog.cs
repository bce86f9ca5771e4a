/*
 * Lists the levels of one chapter of a level type, lets the player page between chapters and pick
 * a level, and fills the bottom panel with that level's rules and reward. From there the player
 * goes back to the main dialog or on to the garage. Show picks the chapter, and AfterShow builds
 * the items when the list is empty and keeps a loading overlay up until LoadLevelObjSuccess has
 * seen a level object for every unlocked level; it then starts a coroutine that scrolls to and
 * selects an item. Back and Next record endType and play the out clip, whose event calls
 * AnimOutEnd to open the next dialog. While the static IsCheckIn is set, Update, which is
 * subscribed only between AfterShow and AfterHide, turns the camera with one-finger drags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Sound;

public class LevelDialog : UIDialog<LevelDialog>
{
    /// <summary>
    /// Init fetches the in and out clips by these names to attach animation events, so they must
    /// match clips on the panel's Animation component.
    /// </summary>
    private const string ANIM_UI_IN = "UILevelIn";
    private const string ANIM_UI_OUT = "UILevelOut";

    private const string ANIM_CHECK_IN = "UILevelCheckIn";
    private const string ANIM_CHECK_OUT = "UILevelCheckOut";

    private const string ANIM_CHAPTER_LOCK_IN = "UILevelChapterLockIn";
    private const string ANIM_CHAPTER_LOCK_OUT = "UILevelChapterLockOut";

    /// <summary>
    /// Static, so every instance reads the same flag; the check button sets it and the check-out
    /// button clears it, and Update only rotates the camera while it is true.
    /// </summary>
    public static bool IsCheckIn = false;

    private Transform _parentNode;
    private Transform _nodeTopPart;
    private Transform _nodeTimeLimit;
    private RectTransform _parentNodeRect;

    private GridLayoutGroup _nodeGridLayout;

    private Animation _anim;
    private MultiImageButton _btnBack;
    private MultiImageButton _btnNext;
    private MultiImageButton _btnChapterLeft;
    private MultiImageButton _btnChapterRight;
    private MultiImageButton _btnCheckIn;
    private MultiImageButton _btnCheckOut;
    private Image _imgChapterState;
    private Image _imgLevelLimit;

    private Text _txtChapter;
    private Text _txtLevel;
    private Text _txtTask;
    private Text _txtTaskNums;
    private Text _txtReward;
    private Text _txtBonus;
    private Text _txtVehicleLimit;
    private Text _txtLevelAbove;
    private Text _txtTimeLimit;
    private Text _txtLimitTime;
    private Text _txtChapterProgress;
    private Text _txtNext;
    private Text _txtLockTitle;
    private Text _txtLockContent;

    private GameObject _objLoading;
    private GameObject _objNoVehicleLevelTip;

    /// <summary>
    /// Raised by AnimInEnd when the in clip reaches its event, and again at the end of every
    /// ChangeChapter.
    /// </summary>
    public event Action AnimOutEndHandle;

    /// <summary>
    /// Set by the Back and Next clicks and by SkipToGuide just before the out clip plays;
    /// AnimOutEnd reads it to decide which dialog opens.
    /// </summary>
    private AnimEndType endType;

    private TopPartItem _itemTopPart;

    private LevelContent.LevelTypes _levelType;

    private List<LevelItem> levelItems = new List<LevelItem>();
    /// <summary>
    /// Survives hide and show so AfterShow can select it again; ClearLevelItem resets it to null.
    /// </summary>
    private LevelItem _selectedItem;
    /// <summary>
    /// Starts at 1. The chapter turn buttons change it without a bounds check, relying on
    /// IsShowChapterTurn to hide them at 1 and at _totalChapter.
    /// </summary>
    private int _currentChapter;

    /// <summary>
    /// 主摄像机的Transform
    /// </summary>
    private Transform _transCamera;

    /// <summary>
    /// 总章节数
    /// </summary>
    private int _totalChapter;
    /// <summary>
    /// 大厅内是否显示当前章节被锁
    /// </summary>
    private bool _isShowChapterLock;

    /// <summary>
    /// 当前章节的总关卡数
    /// </summary>
    private int _curChapterTotalLevelNums;
    /// <summary>
    /// 当前章节的解锁关卡数
    /// </summary>
    private int _curChapterUnlockLevelNums;
    /// <summary>
    /// 当前章节的通过关卡数
    /// </summary>
    private int _curChapterPassLevelNums;

    /// <summary>
    /// Items of the current chapter in ascending level id order; ChangeChapterState reads it by
    /// index, from 0 up to _curChapterTotalLevelNums.
    /// </summary>
    private List<LevelItem> _listLevelItem = new List<LevelItem>();
    private int _hasLoadedLevelNums;
    /// <summary>
    /// Kept so a newer run, or AfterHide, can stop a scroll coroutine that is still pending.
    /// </summary>
    private Coroutine _coroutineAutoSelect;

    /// <summary>
    /// 当前章节的最小关卡数
    /// </summary>
    private int _minLevelId;
    /// <summary>
    /// 当前章节的最大关卡数
    /// </summary>
    private int _maxLevelId;

    enum AnimEndType
    {
        Back,
        Next
    }

    /// <summary>
    /// Caches nodes by their hierarchy paths, so the prefab must keep these exact paths. All six
    /// buttons funnel into OnBtnClick, and the in and out clips get events that call AnimInEnd and
    /// AnimOutEnd.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Only a starting value; Show replaces it with the highest unlocked chapter whenever the
        // two differ.
        _currentChapter = 1;
        _isShowChapterLock = false;

        _nodeGridLayout = PanelTran.Find("MiddlePart/LevelList/ScrollRect/Rect").GetComponent<GridLayoutGroup>();
        _parentNode = PanelTran.Find("MiddlePart/LevelList/ScrollRect/Rect");
        _nodeTopPart = PanelTran.Find("TopPart");
        _nodeTimeLimit = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RulelimitTime");
        _parentNodeRect = _parentNode.GetComponent<RectTransform>();
        _btnBack = PanelTran.Find("TopPart/BtnBack").GetComponent<MultiImageButton>();
        _btnNext = PanelTran.Find("BottomPart/BtnNext").GetComponent<MultiImageButton>();
        _btnChapterLeft = PanelTran.Find("MiddlePart/Chapter/BtnLeftTurn").GetComponent<MultiImageButton>();
        _btnChapterRight = PanelTran.Find("MiddlePart/Chapter/BtnRightTurn").GetComponent<MultiImageButton>();
        _btnCheckIn = PanelTran.Find("MiddlePart/BtnCheck").GetComponent<MultiImageButton>();
        _btnCheckOut = PanelTran.Find("MiddlePart/BtnBack").GetComponent<MultiImageButton>();
        _txtChapter = PanelTran.Find("MiddlePart/Chapter/TxtName").GetComponent<Text>();
        _txtLevel = PanelTran.Find("BottomPart/UITitle/TxtName").GetComponent<Text>();
        _txtVehicleLimit = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleType/TxtRuleType").GetComponent<Text>();
        _txtLevelAbove = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleType/TxtRuleType/ImgVehicleType/TxtAbove").GetComponent<Text>();
        _txtTimeLimit = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RulelimitTime/TxtRulelimitTime").GetComponent<Text>();
        _txtLimitTime = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RulelimitTime/TxtRulelimitTime/TxtValue").GetComponent<Text>();
        _txtChapterProgress = PanelTran.Find("MiddlePart/Chapter/TxtState").GetComponent<Text>();
        _txtReward = PanelTran.Find("BottomPart/LevelInfo/LevelInfo/InfoBonus/TxtInfoBonus/ImgIcon/TxtValue").GetComponent<Text>();
        _txtTask = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleTarget/TxtRuleTarget").GetComponent<Text>();
        _txtTaskNums = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleTarget/TxtRuleTarget/TxtValue").GetComponent<Text>();
        _txtBonus = PanelTran.Find("BottomPart/LevelInfo/LevelInfo/InfoBonus/TxtInfoBonus").GetComponent<Text>();
        _txtNext = PanelTran.Find("BottomPart/BtnNext/Txt1").GetComponent<Text>();
        _txtLockTitle = PanelTran.Find("MiddlePart/ChapterLock/Txt1").GetComponent<Text>();
        _txtLockContent = PanelTran.Find("MiddlePart/ChapterLock/Txt2").GetComponent<Text>();
        _imgChapterState = PanelTran.Find("MiddlePart/Chapter/UIState").GetComponent<Image>();
        _imgLevelLimit = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleType/TxtRuleType/ImgVehicleType").GetComponent<Image>();

        _objLoading = PanelTran.Find("MiddlePart/Loading1Dialog").gameObject;
        _objNoVehicleLevelTip = PanelTran.Find("BottomPart/LevelInfo/LevelRule/RuleType/TxtRuleType/ImgVehicleType/TabAbnormal").gameObject;

        _anim = PanelTran.GetComponent<Animation>();
        _btnBack.onClick.AddListener(() =>
        {
            OnBtnClick(_btnBack);
        });
        _btnNext.onClick.AddListener(() =>
        {
            OnBtnClick(_btnNext);
        });

        _btnChapterLeft.onClick.AddListener(() =>
        {
            OnBtnClick(_btnChapterLeft);
        });

        _btnChapterRight.onClick.AddListener(() =>
        {
            OnBtnClick(_btnChapterRight);
        });

        _btnCheckIn.onClick.AddListener(() =>
        {
            OnBtnClick(_btnCheckIn);
        });

        _btnCheckOut.onClick.AddListener(() =>
        {
            OnBtnClick(_btnCheckOut);
        });

        var loader = AnimationEventLoader.BuildBind(_anim);

        loader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
        loader.AddEvent(_anim.GetClip(ANIM_UI_IN), 1, AnimInEnd);

        _itemTopPart = new TopPartItem();
        _itemTopPart.BuildBind(PanelTran);
    }

    /// <summary>
    /// For example, with chapter 2 of the same type on screen and chapter 3 the highest unlocked,
    /// items are cleared and the chapter becomes 3, and AfterShow then rebuilds the empty list. If
    /// neither type nor chapter changed, the items and selection are kept.
    /// </summary>
    public void Show(LevelContent.LevelTypes levelType)
    {
        int maxUnlockChapter = UtilsTools.MaxUnlockChapter(levelType);

        if (_levelType != levelType || maxUnlockChapter != _currentChapter)
        {
            _currentChapter = maxUnlockChapter;

            ClearLevelItem(BaseSinglton<GameManager>.Instance.ClearLevelObj);
        }
        // Assigned after the comparison so the check above compares the old type against the new
        // one.
        _levelType = levelType;
        Show();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        // Its event calls AnimInEnd, which raises AnimOutEndHandle.
        _anim.Play(ANIM_UI_IN);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();

        _txtTask.text = LanguageManager.Instance.GetValue(1004006);
        _txtVehicleLimit.text = LanguageManager.Instance.GetValue(1004007);
        _txtLevelAbove.text = LanguageManager.Instance.GetValue(1004008);
        _txtTimeLimit.text = LanguageManager.Instance.GetValue(1004009);
        _txtNext.text = LanguageManager.Instance.GetValue(1004010);
        _txtLockTitle.text = LanguageManager.Instance.GetValue(1004011);
        _txtLockContent.text = LanguageManager.Instance.GetValue(1004012);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        if (_transCamera == null)
        {
            _transCamera = BaseSinglton<CameraManager>.Instance.CameraOverLook.CameraTransform;
        }

        // Highest chapter number among levels of this type. At least one level of _levelType must
        // exist, because LINQ Max throws on an empty sequence.
        _totalChapter = ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == _levelType).Max(x => x.Value.Chapter);

        _txtChapter.text = LanguageManager.Instance.GetValueToFormat(1004001, _currentChapter.ToString());
        _itemTopPart.Show();

        IsShowChapterTurn();
        // The list is empty only on first open or after ClearLevelItem, so reopening the same
        // chapter reuses the existing items.
        if (_listLevelItem.Count <= 0)
        {
            LoadLevelItem();
        }

        // 还未创建完之前就显示Loading1Dialog
        if (_listLevelItem.FindAll(x => x.ItemInfo.LevelObj != null).Count != _curChapterUnlockLevelNums)
        {
            // Example: with 5 unlocked levels and 3 objects loaded, the overlay stays up until
            // LoadLevelObjSuccess counts 5.
            _objLoading.SetActive(true);
        }

        // Removed again in AfterHide, so touch rotation only runs while the dialog is shown.
        TimerManager.Instance.UpdateEvent += Update;

        // 重新选中之前选中的关卡
        if (_selectedItem != null)
        {
            // OnSelectLevel refills the bottom panel for the kept item before the item itself is
            // marked selected again.
            OnSelectLevel(_selectedItem);
            _selectedItem.SelectLevelAgain();
        }
    }

    /// <summary>
    /// 生成关卡
    /// </summary>
    void LoadLevelItem()
    {
        // 只是取出对应关卡类型的章节关卡，一般只显示一个配置关卡类型的章节
        var sort = ContentManager.Instance.DicLevelContents.Where(value => value.Value.Chapter == _currentChapter && value.Value.LevelType == _levelType).OrderBy(value => value.Key);
        // Levels of the current chapter and type, sorted by id. Last() and [0] throw if the
        // chapter has none, so every chapter reachable here must have at least one level.
        var levelDataSorted = sort.ToArray();
        int lastID = levelDataSorted.Last().Key;
        int firstID = levelDataSorted[0].Key;
        _minLevelId = firstID;
        _maxLevelId = lastID;
        _hasLoadedLevelNums = 0;

        BaseSinglton<GameManager>.Instance.ClearAsyncInstantingObj();
        //加载等级图标
        _curChapterTotalLevelNums = lastID - firstID + 1;
        _curChapterUnlockLevelNums = 0;
        _curChapterPassLevelNums = 0;
        foreach (var level in levelDataSorted)
        {
            // Each item goes under the grid node, and its LevelInfo is built from the level id
            // alone.
            var item = UIComponet.CreateInstance<LevelItem>(UIComType.LevelItem, _parentNode);
            LevelInfo info = new LevelInfo(level.Key);
            item.SetCom(info);
            _listLevelItem.Add(item);

            // The chapter's last level has nothing after it, so its connecting line is hidden.
            if (level.Key == lastID)
            {
                item.IsShowConnectLine(false);
            }

            // These counters feed the loading check in AfterShow and LoadLevelObjSuccess and the
            // progress text in ChangeChapterState.
            if (item.IsUnlock)
            {
                _curChapterUnlockLevelNums++;
            }

            if (item.IsPass)
            {
                _curChapterPassLevelNums++;
            }
        }

        //加载完所有等级Item之后判断该章节的状态
        ChangeChapterState();
    }

    public void LoadLevelObjSuccess(int levelId)
    {
        // Ids outside this chapter's range are ignored, such as loads for a chapter that was
        // already left.
        if (levelId < _minLevelId || levelId > _maxLevelId)
        {
            return;
        }
        // Counts items that have an object instead of keeping a running total, so a repeated
        // callback for the same id cannot push the count past the target.
        int curLoadedNums = _listLevelItem.FindAll(x => x.ItemInfo.LevelObj != null).Count;
        if (curLoadedNums == _curChapterUnlockLevelNums)
        {
            _objLoading.SetActive(false);

            if (_coroutineAutoSelect != null)
            {
                // Only one scroll coroutine may run at a time; a new one replaces any that is
                // pending.
                TimerManager.Instance.StopCoroutine(_coroutineAutoSelect);
            }
            _coroutineAutoSelect = TimerManager.Instance.StartCoroutine(SetLevelItemPos());
        }
        // Runs on every in-range callback, loaded or not, and shows the garage guide while the
        // novice guide is at the vehicle purchase step.
        if (GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle)
        {
            UIDialog<GuideWindowDialog>.Instance.Show(GuideType.Garage);
        }
    }

    /// <summary>
    /// 改变章节状态
    /// </summary>
    private void ChangeChapterState()
    {
        // Becomes true as soon as any level id in the chapter range is unlocked in save data, so
        // false means every level of the chapter is locked. Save data must hold an entry for every
        // id from _minLevelId to _maxLevelId.
        bool allChapterLock = false;

        for (int i = _minLevelId; i <= _maxLevelId; i++)
        {
            if (SaveDataManager.Instance.Data.LevelDatas[i].IsUnlock)
            {
                allChapterLock = true;
                break;
            }
        }

        if (!allChapterLock)
        {
            _txtChapterProgress.text = LanguageManager.Instance.GetValueToFormat(1004002, "0/" + _curChapterTotalLevelNums);
            // A fully locked chapter needs no level objects, so the loading overlay is dropped at
            // once.
            _objLoading.SetActive(false);

            // _isShowChapterLock makes the lock clip play only when the state flips, not on every
            // rebuild.
            if (!_isShowChapterLock)
            {
                _isShowChapterLock = true;
                if (_anim.IsPlaying(ANIM_CHAPTER_LOCK_OUT))
                {
                    // If the opposite clip is mid-play, the new clip starts at the same normalized
                    // time, for example 0.3, instead of from 0.
                    float normalizedTime = _anim[ANIM_CHAPTER_LOCK_OUT].normalizedTime;
                    _anim.Stop();
                    _anim[ANIM_CHAPTER_LOCK_IN].normalizedTime = normalizedTime;
                    _anim.Play(ANIM_CHAPTER_LOCK_IN);
                }
                else
                {
                    _anim.Play(ANIM_CHAPTER_LOCK_IN);
                }
            }
            _imgChapterState.color = LevelItem.COLOR_DISABLE;
        }
        else
        {
            // Example: 4 passed out of 10 ids gives "4/10" inside the localized format.
            _txtChapterProgress.text = LanguageManager.Instance.GetValueToFormat(1004002, _curChapterPassLevelNums + "/" + _curChapterTotalLevelNums);
            if (_isShowChapterLock)
            {
                _isShowChapterLock = false;
                if (_anim.IsPlaying(ANIM_CHAPTER_LOCK_IN))
                {
                    float normalizedTime = _anim[ANIM_CHAPTER_LOCK_IN].normalizedTime;
                    _anim.Stop();
                    _anim[ANIM_CHAPTER_LOCK_OUT].normalizedTime = normalizedTime;
                    _anim.Play(ANIM_CHAPTER_LOCK_OUT);
                }
                else
                {
                    _anim.Play(ANIM_CHAPTER_LOCK_OUT);
                }
            }

            // The colour is enable if any level is still unpassed and finish only when all of them
            // are passed.
            for (int i = 0; i < _curChapterTotalLevelNums; i++)
            {
                if (!_listLevelItem[i].IsPass)
                {
                    _imgChapterState.color = LevelItem.COLOR_ENABLE;
                    return;
                }
            }
            _imgChapterState.color = LevelItem.COLOR_FINISH;
        }
    }

    public void ReloadLevelItem()
    {
        foreach (var temp in _listLevelItem)
        {
            // Asks GameManager to load each item's level again; the callback stores the object on
            // the item's info.
            BaseSinglton<GameManager>.Instance.LoadLevel(temp.ItemInfo.LevelID, (GameObject objLevel) =>
            {
                temp.ItemInfo.LevelObj = objLevel;
            });
        }
    }

    IEnumerator SetLevelItemPos()
    {
        // Waits until the end of the frame so the grid layout has placed the new items before
        // positions are read.
        yield return new WaitForEndOfFrame();

        bool hasLevelSelect = false;

        //根据现有taskID来确定定位
        float itemInterval = _nodeGridLayout.cellSize.x + _nodeGridLayout.spacing.x;
        float itemNodeLeft = _nodeGridLayout.padding.left;

        //遍历找到最后阶段的item
        for (int i = (_listLevelItem.Count - 1); i >= 0; i--)
        {
            if (_listLevelItem[i].GetTaskItemPos((float offset) =>
            {
                // Moves the content so the offset sits at screen centre, e.g. an offset of 900 on
                // a 1080 wide screen gives x = -(900 - 540) = -360.
                _parentNodeRect.anchoredPosition = new Vector2(-(offset - Screen.width / 2), _parentNodeRect.anchoredPosition.y);
            }))
            {
                _listLevelItem[i].SelectLevel();
                hasLevelSelect = true;
                break;
            }
        }

        if (!hasLevelSelect)
        {
            // If no item reports a position, the list scrolls back to its start.
            _parentNodeRect.anchoredPosition = new Vector2(0, _parentNodeRect.anchoredPosition.y);
        }
    }

    public void AnimInEnd()
    {
        if (AnimOutEndHandle != null)
        {
            AnimOutEndHandle();
        }
    }

    public void AnimOutEnd()
    {
        // Hides this dialog first, then opens the main dialog for Back, or the garage dialog and
        // garage scene for Next.
        Hide();
        switch (endType)
        {
            case AnimEndType.Back:
                UIDialog<MainDialog>.Instance.Show();
                break;
            case AnimEndType.Next:
                UIDialog<GarageDialog>.Instance.Show(GarageInFromTypes.Level);
                LoadGameData.ShowGarageScene();
                break;
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();

        _itemTopPart.Hide();
        // If the chapter on screen is past the highest unlocked one, it is clamped and rebuilt so
        // the next open shows an unlocked chapter.
        if (_currentChapter > UtilsTools.MaxUnlockChapter(_levelType))
        {
            _currentChapter = UtilsTools.MaxUnlockChapter(_levelType);
            ChangeChapter();
        }

        TimerManager.Instance.UpdateEvent -= Update;
        if (_coroutineAutoSelect != null)
        {
            // Stops a pending scroll so it cannot move the list while the dialog is hidden.
            TimerManager.Instance.StopCoroutine(_coroutineAutoSelect);
        }
    }

    void HideSelectLevel()
    {
        if (_selectedItem != null)
        {
            // Deselects the previous item and hides its info before another one is selected.
            _selectedItem.UnSelectLevel();
            _selectedItem.ItemInfo.Hide();
        }
    }

    public void OnSelectLevel(LevelItem levelItem)
    {
        HideSelectLevel();
        _selectedItem = levelItem;
        _selectedItem.ItemInfo.Show();

        _txtLevel.text = LanguageManager.Instance.GetValueToFormat(1004003, _selectedItem.ItemInfo.LevelSort.ToString());
        // A TimeLimit of 0 means no limit, so the time row is hidden.
        if (_selectedItem.ItemInfo.TimeLimit != 0)
        {
            _nodeTimeLimit.gameObject.SetActive(true);
            _txtLimitTime.text = UtilsTools.TimeToStringFormat(_selectedItem.ItemInfo.TimeLimit);
        }
        else
        {
            _nodeTimeLimit.gameObject.SetActive(false);
        }

        _txtReward.text = _selectedItem.ItemInfo.PassReward.ToString();
        _txtTaskNums.text = _selectedItem.ItemInfo.TaskNums.ToString();
        if (_selectedItem.ItemInfo.IsPass)
        {
            _txtBonus.text = LanguageManager.Instance.GetValue(1004005);
        }
        else
        {
            _txtBonus.text = LanguageManager.Instance.GetValue(1004004);
        }

        // The icon comes from the first entry of LevelLimit, so every level needs at least one
        // entry. The "above" label is shown only when there are two or more.
        _imgLevelLimit.sprite = UtilsTools.LoadSprite(UtilsTools.SelectVehicleLevelImgPath(_selectedItem.ItemInfo.LevelLimit[0]));
        if (_selectedItem.ItemInfo.LevelLimit.Count > 1)
        {
            _txtLevelAbove.gameObject.SetActive(true);
        }
        else
        {
            _txtLevelAbove.gameObject.SetActive(false);
        }

        // The no-vehicle tip appears when the player owns no vehicle matching the level's limits.
        bool haveCertainVehicle = SaveDataManager.Instance.HaveCertainVehicleLevels(_selectedItem.ItemInfo.LevelLimit);
        if (haveCertainVehicle)
        {
            _objNoVehicleLevelTip.SetActive(false);
        }
        else
        {
            _objNoVehicleLevelTip.SetActive(true);
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        // These are separate ifs, but each button matches exactly one branch.
        if (btn == _btnBack)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuOut, 0);
            endType = AnimEndType.Back;
            _anim.Play(ANIM_UI_OUT);
        }
        if (btn == _btnNext)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0);
            // The click sound plays even when nothing is selected, and then no transition happens.
            if (_selectedItem == null)
            {
                return;
            }

            endType = AnimEndType.Next;
            BaseSinglton<GameManager>.Instance.CurLevel = _selectedItem.ItemInfo.LevelID;
            // 进入关卡玩法前播放动画
            _anim.Play(ANIM_UI_OUT);
        }
        if (btn == _btnChapterLeft)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0);
            // There is no bounds check here; the turn buttons are hidden at the first and last
            // chapter.
            _currentChapter--;
            ChangeChapter();
        }
        if (btn == _btnChapterRight)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0);
            _currentChapter++;
            ChangeChapter();
        }
        if (btn == _btnCheckIn)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0);
            IsCheckIn = true;
            // Entering check mode stops the camera's automatic rotation so the drag in Update
            // controls it.
            BaseSinglton<CameraManager>.Instance.CameraOverLook.StopRotate();
            _anim.Play(ANIM_CHECK_IN);
        }
        if (btn == _btnCheckOut)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Back, 0);
            IsCheckIn = false;
            BaseSinglton<CameraManager>.Instance.CameraOverLook.StartRotate();
            _anim.Play(ANIM_CHECK_OUT);
        }
    }


    /// <summary>
    /// 操作引导中开始挑战改
    /// </summary>
    public void SkipToGuide()
    {
        // Follows the same path as the Next button: sound, then leave with the out clip only if a
        // level is selected.
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn, 0);
        if (_selectedItem == null)
        {
            return;
        }

        endType = AnimEndType.Next;
        BaseSinglton<GameManager>.Instance.CurLevel = _selectedItem.ItemInfo.LevelID;
        // 进入关卡玩法前播放动画
        _anim.Play(ANIM_UI_OUT);
    }

    public void ClearLevelItem(Action clearLevelHandle)
    {
        // Cleared first so AfterShow never tries to select an item that has been recycled.
        _selectedItem = null;

        foreach (var item in _listLevelItem)
        {
            item.Recycle();
        }
        _listLevelItem.Clear();

        if (clearLevelHandle != null)
        {
            // Callers pass GameManager.ClearLevelObj, which runs after the items are recycled.
            clearLevelHandle();
        }
    }

    void ChangeChapter()
    {
        // Turned on before the rebuild; LoadLevelObjSuccess or a fully locked chapter turns it off
        // again.
        _objLoading.SetActive(true);
        ClearLevelItem(BaseSinglton<GameManager>.Instance.ClearLevelObj);
        LoadLevelItem();
        _txtChapter.text = LanguageManager.Instance.GetValueToFormat(1004001, _currentChapter.ToString());
        IsShowChapterTurn();
        if (AnimOutEndHandle != null)
        {
            AnimOutEndHandle();
        }
    }

    void IsShowChapterTurn()
    {
        // Example: with 3 chapters, chapter 1 hides the left button and chapter 3 hides the right
        // one. With 1 chapter, both equality checks hide both buttons.
        if (_totalChapter > 1)
        {
            _btnChapterLeft.gameObject.SetActive(true);
            _btnChapterRight.gameObject.SetActive(true);
        }
        if (_currentChapter == 1)
        {
            _btnChapterLeft.gameObject.SetActive(false);
        }
        if (_currentChapter == _totalChapter)
        {
            _btnChapterRight.gameObject.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();

        if (IsCheckIn)
        {
            if (Input.touchCount == 1)
            {
                // Only a moving single touch counts; its horizontal delta turns the camera around
                // the world origin about the up axis by deltaX * deltaTime * 10 degrees, e.g. 20
                // px at 0.016 s gives 3.2 degrees.
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    //如果需要更精细的视觉效果, 需要处理相机的
                    Vector2 touchPos = Input.GetTouch(0).deltaPosition;
                    // 保持横向
                    Vector3 projectOnPlane = Vector3.ProjectOnPlane(_transCamera.right, Vector3.up);
                    // 以原点(0,0,0)为中心，轴位于y轴点(0,1,0)通过在时间上通过角度的滑动方向*时间*10来“转动”对象
                    _transCamera.RotateAround(Vector3.zero, Vector3.up, touchPos.x * Time.deltaTime * 10);
                }
            }
        }
    }
}
