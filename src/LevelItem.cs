/*
 * A pooled entry for one level in the level-selection dialog. Init caches child objects, wires
 * both buttons and adds an end event to the unlock clip, and it must run before SetCom. SetCom
 * binds a LevelInfo and uses its save record to choose the locked or unlocked face, the state
 * colour and the best-time text. A level that is unlocked but whose unlock animation flag is not
 * yet set first shows the locked face and queues the unlock animation on the dialog's
 * AnimOutEndHandle. When the clip ends, AnimUnlockEnd records it as shown and unsubscribes.
 * Recycle undoes the binding so the item can be reused.
 */
using DataVersion10;
using System;
using UnityEngine;
using UnityEngine.UI;
using Sound;

public class LevelItem : UIComponet
{

    private const string ANIM_LOCK = "UI_Level_Lock";
    private const string ANIM_UNLOCK = "UI_Level_Unlock";
    /// <summary>
    /// 完成状态颜色
    /// </summary>
    public static readonly Color COLOR_FINISH = new Color((float)169 / 255, (float)235 / 255, (float)16 / 255);

    /// <summary>
    /// 已解锁未完成状态颜色
    /// </summary>
    public static readonly Color COLOR_ENABLE = new Color((float)254 / 255, (float)174 / 255, (float)0f);
    /// <summary>
    /// 未解锁状态颜色
    /// </summary>
    public static readonly Color COLOR_DISABLE = new Color((float)147 / 255, (float)147 / 255, (float)147 / 255);

    /// <summary>
    /// These references are filled by Init from fixed child paths under ComTran.
    /// </summary>
    Text _txtLevel;
    Text _txtBestTime;
    Button _btnSelect;
    Button _btnLock;
    Transform _transWindow;
    Image _imgState;
    Animation _anim;
    GameObject _objConnectLine;
    GameObject _lockObj;
    GameObject _unLockObj;
    LevelInfo _levelInfo;
    public LevelInfo ItemInfo
    {
        get
        {
            return _levelInfo;
        }
    }
    /// <summary>
    /// 选中关卡委托
    /// </summary>
    private Action<LevelItem> OnSelectLevel;
    /// <summary>
    /// 该关卡是否已经被选择过
    /// </summary>
    private bool _isSelected;
    /// <summary>
    /// 关卡数据
    /// </summary>
    private LevelData _levelData;
    /// <summary>
    /// 动画事件加载器
    /// </summary>
    private AnimationEventLoader _animLoader;

    public override void Init()
    {
        base.Init();
        _txtLevel = ComTran.Find("UIWindow/Unlock/TxtLevel").GetComponent<Text>();
        _txtBestTime = ComTran.Find("UIWindow/Unlock/TxtTime").GetComponent<Text>();
        _btnSelect = ComTran.Find("UIWindow/Unlock/BtnSelect").GetComponent<Button>();
        _btnLock = ComTran.Find("UIWindow/Lock/BtnLock").GetComponent<Button>();
        _transWindow = ComTran.Find("UIWindow");
        _objConnectLine = ComTran.Find("UILine").gameObject;
        _imgState = ComTran.Find("UIWindow/UIState").GetComponent<Image>();
        _anim = ComTran.GetComponent<Animation>();
        _lockObj = ComTran.Find("UIWindow/Lock").gameObject;
        _unLockObj = ComTran.Find("UIWindow/Unlock").gameObject;

        // Clearing listeners before adding one keeps a single handler per button even if Init runs
        // again.
        _btnSelect.onClick.RemoveAllListeners();
        _btnSelect.onClick.AddListener(() => { ButtonClick(_btnSelect); });

        _btnLock.onClick.RemoveAllListeners();
        _btnLock.onClick.AddListener(() => { ButtonClick(_btnLock); });
        _animLoader = AnimationEventLoader.BuildBind(_anim);
        // When playback reaches 1.0 second into the unlock clip, AnimUnlockEnd runs.
        _animLoader.AddEvent(_anim.GetClip(ANIM_UNLOCK), 1.0f, AnimUnlockEnd);

    }
    /// <summary>
    /// 设置组件
    /// </summary>
    /// <param name="levelInfo"></param>
    public void SetCom(LevelInfo levelInfo)
    {
        // The delegate is reset before subscribing, so a reused item never calls more than one
        // dialog handler.
        OnSelectLevel = null;
        _isSelected = false;
        _levelInfo = levelInfo;
        _txtLevel.text = _levelInfo.LevelSort.ToString();
        _levelData = SaveDataManager.Instance.Data.LevelDatas[_levelInfo.LevelID];
        OnSelectLevel += UIDialog<LevelDialog>.Instance.OnSelectLevel;
        SetLockOrUnlock();
        // A time of zero or less means no recorded pass, so a placeholder is shown in place of a
        // formatted time.
        if (_levelData.SpendingTimeForPass > (float)0.0)
        {
            _txtBestTime.text = UtilsTools.TimeToStringFormat(_levelData.SpendingTimeForPass, true);
        }
        else
        {
            _txtBestTime.text = "--:--.--";
        }
    }

    private void AnimUnlockEnd()
    {
        // Unsubscribing here keeps the unlock animation from replaying on later dialog events.
        SaveDataManager.Instance.FinishShowUnlockAnim(_levelInfo.LevelID);
        UIDialog<LevelDialog>.Instance.AnimOutEndHandle -= PlayAnimUnlock;
    }

    private void PlayAnimUnlock()
    {
        _anim.Play(ANIM_UNLOCK);
    }
    /// <summary>
    /// 设置解锁或加锁
    /// </summary>
    private void SetLockOrUnlock()
    {
        // Both faces are hidden first so that the branches below turn on exactly one of them.
        _lockObj.SetActive(false);
        _unLockObj.SetActive(false);

        if (_levelData.IsUnlock)
        {
            GameManager.Instance.LoadLevel(_levelInfo.LevelID, delegate (GameObject objLevel)
            {
                // The load finishes later, and Recycle may have cleared _levelInfo by then, so the
                // object is attached only if an info is still bound.
                if (_levelInfo != null)
                {
                    _levelInfo.LevelObj = objLevel;
                }
            });
            // If the flag is already set, the unlocked face shows at once. Otherwise the locked
            // face shows, the flag is set and PlayAnimUnlock waits for the dialog's
            // AnimOutEndHandle.
            if (_levelData.IsShowUnlockAnim)
            {
                _unLockObj.SetActive(true);
            }
            else
            {
                _lockObj.SetActive(true);
                _levelData.IsShowUnlockAnim = true;
                UIDialog<LevelDialog>.Instance.AnimOutEndHandle += PlayAnimUnlock;
            }
            if (_levelData.IsPass)
            {
                _imgState.color = COLOR_FINISH;
            }
            else
            {
                _imgState.color = COLOR_ENABLE;
            }
        }
        else if (!_levelData.IsUnlock)
        {
            _lockObj.SetActive(true);
            _imgState.color = COLOR_DISABLE;
            // A locked level releases any level object loaded earlier.
            if (_levelInfo.LevelObj != null)
            {
                GameObject.Destroy(_levelInfo.LevelObj);
            }
        }
    }
    /// <summary>
    /// 再次选择这个关卡
    /// </summary>
    public void SelectLevelAgain()
    {
        _transWindow.localScale = new Vector3(1.2f, 1.2f);
        // This marks the item as selected without notifying the dialog, so a following SelectLevel
        // only rescales it.
        _isSelected = true;
    }
    /// <summary>
    /// 选择该关卡
    /// </summary>
    public void SelectLevel()
    {
        _transWindow.localScale = new Vector3(1.2f, 1.2f);
        // Only the first selection since the last UnSelectLevel calls the dialog; repeated clicks
        // just rescale the window.
        if (!_isSelected)
        {
            if (OnSelectLevel != null)
            {
                OnSelectLevel(this);
            }
            _isSelected = true;
        }
    }

    /// <summary>
    /// 取消选择
    /// </summary>
    public void UnSelectLevel()
    {
        _transWindow.localScale = new Vector3(1, 1);
        _isSelected = false;
    }
    /// <summary>
    /// 关卡是否解锁
    /// </summary>
    public bool IsUnlock
    {
        get
        {
            // This reads the live save record, not the cached _levelData, and needs a bound
            // _levelInfo, so it works only between SetCom and Recycle.
            return SaveDataManager.Instance.Data.LevelDatas[_levelInfo.LevelID].IsUnlock;
        }
    }

    public bool IsPass
    {
        get
        {
            return SaveDataManager.Instance.Data.LevelDatas[_levelInfo.LevelID].IsPass;
        }
    }

    /// <summary>
    /// 控制连接线的显示和隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void IsShowConnectLine(bool isShow)
    {
        _objConnectLine.SetActive(isShow);
    }

    /// <summary>
    /// 获取目前该选项位置
    /// </summary>
    /// <param name="action"></param>
    public bool GetTaskItemPos(Action<float> action)
    {
        // Returns true only when the level is unlocked and an action was given; the action gets
        // the item's anchoredPosition.x.
        if (_levelData.IsUnlock)
        {
            var posX = ComTran.GetComponent<RectTransform>().anchoredPosition.x;
            if (action != null)
            {
                action(posX);
                return true;
            }
        }
        return false;
    }

    private void ButtonClick(Button button)
    {
        if (button == _btnSelect)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
            SelectLevel();
        }
        else if (button == _btnLock)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.UI_LockClick, 0f);
            // The lock button only plays the lock animation and never selects the level.
            _anim.Play(ANIM_LOCK);
        }

    }
    public override void Recycle()
    {
        base.Recycle();
        // Recycle destroys the level object, drops the dialog subscription and animation events,
        // restores the default scale and re-enables the connect line, so the pooled item starts
        // clean.
        GameObject.Destroy(_levelInfo.LevelObj);
        UIDialog<LevelDialog>.Instance.AnimOutEndHandle -= PlayAnimUnlock;
        _animLoader.RemoveAllEvent();
        _levelInfo = null;
        if (_isSelected)
        {
            _transWindow.localScale = new Vector3(1, 1);
        }
        if (!_objConnectLine.activeSelf)
        {
            _objConnectLine.SetActive(true);
        }
    }

}
