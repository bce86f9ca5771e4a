/*
 * Drives the loading screen. Each frame it loads one UI dialog, then vehicles step by step, adding
 * 2 to a 0–100 progress counter per step, and only then starts an async load of the "Game" scene
 * through a SceneLoader. The counter picks one of four localized status texts and fires one-shot
 * tracking events at set thresholds. Awake runs first-launch setup before Start creates the
 * loader, and the bar switches from the local counter to the loader's own progress once the scene
 * load begins.
 */
using System;
using SceneMoudle;
using Sound;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {

    public Text _txtTitle;
    public Text _txtContent;

    [SerializeField] private Image _imgProcess;
    [SerializeField] private Text _txtProcess;

    private string _txtLoading;

    private SceneLoader _loader;
    private bool _showDone;
    private bool _isStartLoadScene;

    //对话图片
    private int _dialogCount;
    private int _curDialogIndex;

    // 汽车模型
    private int _curVehicleIndex;

    // 进度 0,30,60,90
    private int _curProcess;
    /// <summary>
    /// Last status band shown; comparing against it each frame means the label text is reassigned
    /// only when the band changes.
    /// </summary>
    private LoadingType _loadingType;

    /// <summary>
    /// Values mirror the lower bound of each progress band used in Update.
    /// </summary>
    private enum LoadingType
    {
        First = 0,
        Second = 30,
        Third = 60,
        Fourth = 90
    }

    private void Awake()
    {
        AlneNorAdManager.Instance.TrackEvent("nc4pqu", true);
        FirstInInit();
    }

    /// <summary>
    /// One flag per tracking event, so each event fires at most once per loading screen; Start
    /// resets them.
    /// </summary>
    private bool[] isHadTrackEvents = new bool[4];

    // Use this for initialization
    void Start()
    {
        _txtTitle.text = LanguageManager.Instance.GetValue(5001001);
        _txtContent.text = LanguageManager.Instance.GetValue(5001002);
        _txtLoading = LanguageManager.Instance.GetValue(5001003);

        _curDialogIndex = 0;
        _curVehicleIndex = 0;
        // Sets how many Update frames go to dialog loading before vehicle loading starts.
        _dialogCount = UIManager.Instance.GetDialogNums();
        _loader = SceneManager.Instance.CreateSceneLoader();
        // The loader stays idle until BindScene and StartLoading are called later in Update.
        _loader.LoadStage = SceneLoader.Stage.One;
        _imgProcess.fillAmount = 0;
        _txtProcess.text = LanguageManager.Instance.GetValue(5001004);
        _loadingType = LoadingType.First;
        for (int i = 0; i < isHadTrackEvents.Length; i++)
        {
            isHadTrackEvents[i] = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The counter only grows by 2 per frame, so bands are crossed in order and each label is
        // set once.
        if (_curProcess >= 0 && _curProcess < 30)
        {
            if (_curProcess > 1 && !isHadTrackEvents[0])
            {
                isHadTrackEvents[0] = true;
                AlneNorAdManager.Instance.TrackEvent("atkki1", true);
            }
            if (_curProcess > 10 && !isHadTrackEvents[1])
            {
                isHadTrackEvents[1] = true;
                AlneNorAdManager.Instance.TrackEvent("yvu22z", true);
            }
            if (_loadingType != LoadingType.First)
            {
                _loadingType = LoadingType.First;
                _txtProcess.text = LanguageManager.Instance.GetValue(5001004);
            }
        }
        else if (_curProcess >= 30 && _curProcess < 60)
        {
            if (_curProcess > 50 && !isHadTrackEvents[2])
            {
                isHadTrackEvents[2] = true;
                AlneNorAdManager.Instance.TrackEvent("9y3zqq",true);
            }
            if (_loadingType != LoadingType.Second)
            {
                _loadingType = LoadingType.Second;
                _txtProcess.text = LanguageManager.Instance.GetValue(5001005);
            }
        }
        else if (_curProcess >= 60 && _curProcess < 90)
        {
            if (_loadingType != LoadingType.Third)
            {
                _loadingType = LoadingType.Third;
                _txtProcess.text = LanguageManager.Instance.GetValue(5001006);
            }
        }
        else
        {
            if (_loadingType != LoadingType.Fourth)
            {
                _loadingType = LoadingType.Fourth;
                _txtProcess.text = LanguageManager.Instance.GetValue(5001007);
            }
        }


        // Dialogs load first, one per frame; with 10 dialogs the counter reaches 20 before any
        // vehicle loads.
        if (_curDialogIndex < _dialogCount)
        {
            LoadGameData.LoadUI(_curDialogIndex);
            _curDialogIndex++;
            _curProcess += 2;
        }
        else if (_curVehicleIndex != -1)
        {
            // LoadVehicle's return value becomes the next index; -1 ends vehicle loading.
            _curVehicleIndex = LoadGameData.LoadVehicle(_curVehicleIndex);
            _curProcess += 2;
        }
        else if (!_isStartLoadScene)
        {
            _loader.LoadStage = SceneLoader.Stage.Four;
            // The loader starts from the current counter as a fraction, e.g. 30 becomes 0.3, so
            // the bar does not jump back.
            _loader.BindScene("Game", _curProcess / 100f);
            _loader.StartLoading();
            _isStartLoadScene = true;
        }

        // 进度条进度更新
        if (!_isStartLoadScene)
        {
            // Before the scene load starts the bar follows the local counter, e.g. 46 gives 0.46.
            _imgProcess.fillAmount = _curProcess / 100f;
        }
        else
        {
            _imgProcess.fillAmount = _loader.CurProcess;
            // _showDone makes IapInit and ShowScene run once, after the loader reports complete.
            if (!_showDone && _loader.IsLoadComplete)
            {
                AlneNorAdManager.Instance.IapInit();
                _loader.ShowScene();
                _showDone = true;
            }
        }
    }

    private void FirstInInit()
    {
        // This block runs only on the first launch; the first-in flag is cleared after the data
        // setup so it is not repeated.
        if (PlayerPrefsTools.IsFirstIn)
        {
            // 解锁第一关
            SaveDataManager.Instance.Data.LevelDatas[1001].IsUnlock = true;

            // 装备第一个资源
            foreach (var pair in ContentManager.Instance.DicInteriorContents)
            {
                // Items whose SeriesNumber is 1 are bought and then equipped under their type.
                if (pair.Value.SeriesNumber == 1)
                {
                    SaveDataManager.Instance.InteriorBuy(pair.Key);
                    SaveDataManager.Instance.InteriorEquip(pair.Value.Type, pair.Value.SeriesNumber);
                }
            }

            // 体力补满
            SaveDataManager.Instance.EnergyPlusOrMinus(30);

            PlayerPrefsTools.SetIsFirstIn(false);
            GameConfig.IsFirstIn = true;
            // 设置语言
            string country = AndroidMethodManager.Instance.GetCountry();
            // CN picks Simplified Chinese, TW, MO and HK pick Traditional Chinese, and any other
            // country falls back to English.
            if (country == "CN")
            {
                LanguageManager.Instance.ChangeLanguageType(LanguageType.Chinese);
            }
            else if (country == "TW" || country == "MO" || country == "HK")
            {
                LanguageManager.Instance.ChangeLanguageType(LanguageType.TraditionalChinese);
            }
            else
            {
                LanguageManager.Instance.ChangeLanguageType(LanguageType.English);
            }
        }

        // Runs on every launch, unlike the language choice, so the currency sign follows the
        // country each time.
        string country1 = AndroidMethodManager.Instance.GetCountry();
        if (country1 == "CN")
        {
            GameConfig.CurrencySign = "￥";
        }
        else
        {
            GameConfig.CurrencySign = "$";
        }

        // 初始化广告控制

        if (!GameConfig.IsShowNextLevelAd)
        {
            // The home interstitial setting simply mirrors GameConfig.IsShowNextLevelAd.
            AlneNorAdManager.Instance.SetHomeInterstitial(false);
        }
        else
        {
            AlneNorAdManager.Instance.SetHomeInterstitial(true);
        }
    }
}
