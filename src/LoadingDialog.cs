/*
 * Shows a loading screen with a progress bar while a normal or off-road scene loads
 * asynchronously. LoadNormalScene and LoadOffRoadScene reset the progress state, show the dialog
 * and start the load, whose progress callback raises a target value. AfterShow subscribes
 * FixedUpdate to TimerManager and Hide unsubscribes it. Each FixedUpdate eases the bar toward the
 * target with SmoothDamp and swaps the status text at 10, 50 and 90 percent. Once the bar reaches
 * 1, it marks loading done with -1 and starts a coroutine that hides the dialog and shows either
 * the level list or the game with its guide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadingDialog : UIDialog<LoadingDialog>
{
    #region Variables
    /// <summary>
    /// Set by the load method and read by ShowLevelDialog to pick the level type to list.
    /// </summary>
    private bool _isNormal;
    /// <summary>
    /// Bar fill from 0 to 1; FixedUpdate sets it to -1 when done so it stops easing and starts the
    /// finishing coroutine only once.
    /// </summary>
    private float _curProcess;
    private LoadingType _loadingType;

    /// <summary>
    /// Velocity carried between SmoothDamp calls by ref; each load method resets it to 0 so a
    /// previous load's motion does not carry over.
    /// </summary>
    private float _proVelocity;
    private float _smoothTime = 1f;
    private float _targetProcess;

    /// <summary>
    /// Each value equals the percent at which that stage begins in FixedUpdate; the field records
    /// the current stage so the text is only set when the stage changes.
    /// </summary>
    private enum LoadingType {
        First = 0,
        Second = 10,
        Third = 50,
        Fourth = 90
    }
    #endregion

    #region Components
    private Text _txtTxtTitle;
    private Text _txtTxtTips;
    private Text _txtTxtLoading;
    private string _txtLoading;
    private Image _imgImgBG;
    private Image _imgImgLoge;
    private Image _imgProgressBar;
    private Image _imgAnimationMask;
    // UI Animation
    private Animation _animUIBG;

    #endregion

    #region Init
	/// <summary>
	/// Init
	/// </summary>
	public override void Init()
	{
		base.Init();
        _txtTxtTitle = PanelTran.Find("TxtTitle").GetComponent<Text>();
        _txtTxtTips = PanelTran.Find("TxtTips").GetComponent<Text>();
        _txtTxtLoading = PanelTran.Find("TxtLoading").GetComponent<Text>();

        _imgImgBG = PanelTran.Find("UIBG/ImgBG").GetComponent<Image>();
        _imgImgLoge = PanelTran.Find("ImgLoge").GetComponent<Image>();

        _imgProgressBar = PanelTran.Find("ProgressBar").GetComponent<Image>();
        _imgAnimationMask = PanelTran.Find("AnimationMask").GetComponent<Image>();

        _animUIBG = PanelTran.Find("UIBG").GetComponent<Animation>();
    }
    #endregion

    #region Methods

    #region Load Static
    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtTxtTitle.text = LanguageManager.Instance.GetValue(5001001);
        _txtTxtTips.text = LanguageManager.Instance.GetValue(5001002);

        _txtLoading = LanguageManager.Instance.GetValue(5001003);
        _txtTxtLoading.text = LanguageManager.Instance.GetValue(5001008);
    }
    #endregion

	/// <summary>
	/// Aftershow
	/// </summary>
	public override void AfterShow()
	{
        base.AfterShow();
        // Paired with the unsubscription in Hide so FixedUpdate runs only while the dialog is
        // shown.
        TimerManager.Instance.FixedUpdateEvent += FixedUpdate;
        _loadingType = LoadingType.First;
    }

    /// <summary>
	/// Hides this instance.
	/// </summary>
	public override void Hide()
    {
        base.Hide();
        TimerManager.Instance.FixedUpdateEvent -= FixedUpdate;
    }

    public void LoadNormalScene()
    {
        Show(true);
        _isNormal = true;
        _smoothTime = 1f;
        _curProcess = 0.0f;
        _targetProcess = 0.0f;
        _proVelocity = 0.0f;
        LoadGameData.AsyncLoadNomalScene((index) =>
        {
            // The target overshoots 1 on the last step so SmoothDamp, which only approaches its
            // target gradually, actually reaches 1.0: index 0 gives 0.1, 1 gives 0.43, 2 gives
            // 0.77, 3 gives 1.1.
            float target = (index / 3f) + 0.1f;
            _targetProcess = target;
        });
    }

    public void LoadOffRoadScene()
    {
        Show(true);
        _isNormal = false;
        _smoothTime = 0.3f;
        _curProcess = 0.0f;
        _targetProcess = 0.0f;
        _proVelocity = 0.0f;
        LoadGameData.AsyncLoadOffRoadScene((index) =>
        {
            // Off-road targets jump by whole steps (index 1 gives 1.1), and the shorter smooth
            // time of 0.3 moves the bar faster.
            float target = (index + 0.1f);
            _targetProcess = target;
        });
    }       

    private IEnumerator ShowLevelDialog()
    {
        // Waits 0.2 s so the bar can be seen full before the dialog hides.
        yield return new WaitForSeconds(0.2f);
        Hide();
        if (_isNormal)
        {
            LevelDialog.Instance.Show(LevelContent.LevelTypes.Normal);
        }
        else
        {
            LevelDialog.Instance.Show(LevelContent.LevelTypes.OffRoad);
        }
        LoadGameData.ShowGameScene();
    }

    private IEnumerator ShowGame()
    {
        yield return new WaitForSeconds(0.2f);
        Hide();
        LoadGameData.ShowGameScene();
        GameManager.Instance.StartGuide();
    }

    public void FixedUpdate()
    {
        // Truncates to a whole percent, for example 0.499 gives 49, the second stage; after
        // finishing, -1 gives -100, which falls to the last branch and keeps the final text.
        var process = (int)(_curProcess * 100);
        if (process >= 0 && process < 10)
        {
            if (_loadingType != LoadingType.First)
            {
                _loadingType = LoadingType.First;
                _txtTxtLoading.text = LanguageManager.Instance.GetValue(5001008);
            }
        }
        else if (process >= 10 && process < 50)
        {
            if (_loadingType != LoadingType.Second)
            {
                _loadingType = LoadingType.Second;
                _txtTxtLoading.text = LanguageManager.Instance.GetValue(5001009);
            }
        }
        else if (process >= 50 && process < 90)
        {
            if (_loadingType != LoadingType.Third)
            {
                _loadingType = LoadingType.Third;
                _txtTxtLoading.text = LanguageManager.Instance.GetValue(5001010);
            }
        }
        else
        {
            if (_loadingType != LoadingType.Fourth)
            {
                _loadingType = LoadingType.Fourth;
                _txtTxtLoading.text = LanguageManager.Instance.GetValue(5001011);
            }
        }

        // Skipped once loading is marked done with -1.
        if (_curProcess >= 0.0f)
        {
            _curProcess = Mathf.SmoothDamp(_curProcess, _targetProcess, ref _proVelocity, _smoothTime);
            _imgProgressBar.fillAmount = _curProcess;
        }

        // Reached only because the load targets overshoot 1.
        if (_curProcess >= 1.0f)
        {
            _curProcess = -1.0f;
            // With the ControlGuide novice guide the game opens directly and the guide starts;
            // otherwise the level list opens first.
            if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
            {
                TimerManager.Instance.StartCoroutine(ShowGame());
            }
            else
            {
                TimerManager.Instance.StartCoroutine(ShowLevelDialog());
            }
        }
    }
    #endregion
}
