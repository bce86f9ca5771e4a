/*
 * Runs the main menu: it shows the menu with an intro animation, shows a random exhibition vehicle
 * and starts the garage camera animation. Pressing start, or calling SkipToGuide, records the
 * choice in _selectButton, stops the camera animation and plays the UIStartOut clip. The event
 * bound to the end of that clip calls AnimOutEnd, which hides the menu and vehicle, resets the
 * garage camera and opens the game scene or the normal scene. The options button opens the options
 * window and leaves the menu in place. Init must run before the other methods, because it looks up
 * every control and binds the events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CitySimulation;
using Sound;

/// <summary>
/// 主菜单弹窗
/// </summary>
public class StartDialog : UIDialog<StartDialog>
{
    #region 文件变量
    //动画
    private const string ANIM_UI_START_IN = "UIStartIn";
    private const string ANIM_UI_START_OUT = "UIStartOut";
    private const string ANIM_CAMERA = "StartCamera";
    private const string ANIM_CAMERA_IN = "StartCameraIn";

    /// <summary>
    /// 选择过哪个按钮
    /// </summary>
    private enum SelectButton
    {
        Career,
        Option,
        Guide,
    }
    #endregion

    #region 控件变量
    //文本
    private Text _txtTxtWelCome;
    private Text _txtTxtGame;
    private Text _txtTxtCareer;
    private Text _txtTxtOption;
    private Text _txtTxtVersion;
    //UI图片
    private Image _imgUIBlack;
    private Image _imgImgLogo;
    private Image _imgUILine;
    private Image _imgUILight;
    //按钮
    private MultiImageButton _btnStart;
    private MultiImageButton _btnOption;

    private Animation _anim;
    private Animation _animCamera;
    #endregion

    #region 数据变量
    /// <summary>
    /// Holds the action that started the out animation, so AnimOutEnd can pick the next scene once
    /// the clip finishes; Option is stored but AnimOutEnd has no case for it.
    /// </summary>
    private SelectButton _selectButton;

    /// <summary>
    /// 展览车
    /// </summary>
    GameObject ExhibitionVehicle;
    public static Vector3 GarageCameraInitPos;  //车库相机初始位置

    /// <summary>
    /// 随机数
    /// </summary>
    int random;
    #endregion

    #region 控件控制方法
    /// <summary>
    /// Looks up each control by its child path under PanelTran, so renaming or moving a child in
    /// the prefab breaks the matching Find here.
    /// </summary>
    public override void Init()         //初始化界面
    {
        base.Init();
        _txtTxtWelCome = PanelTran.Find("UIWindow/WelcomeMsg/Txt1").GetComponent<Text>();
        _txtTxtGame = PanelTran.Find("UIWindow/WelcomeMsg/Txt2").GetComponent<Text>();
        _txtTxtCareer = PanelTran.Find("UIWindow/BtnStart/Txt1").GetComponent<Text>();
        _txtTxtOption = PanelTran.Find("UIWindow/BtnOptions/Txt1").GetComponent<Text>();
        _txtTxtVersion = PanelTran.Find("UIWindow/TxtVersion").GetComponent<Text>();
        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();
        _imgImgLogo = PanelTran.Find("UIWindow/ImgLogo").GetComponent<Image>();
        _imgUILine = PanelTran.Find("UIWindow/WelcomeMsg/UILine").GetComponent<Image>();
        _imgUILight = PanelTran.Find("UIWindow/BtnStart/UILight").GetComponent<Image>();
        _btnStart = PanelTran.Find("UIWindow/BtnStart").GetComponent<MultiImageButton>();
        _btnOption = PanelTran.Find("UIWindow/BtnOptions").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();
        _btnStart.onClick.AddListener(() => OnBtnClick(_btnStart));
        _btnOption.onClick.AddListener(() => OnBtnClick(_btnOption));

        // Binds AnimOutEnd to the UIStartOut clip, so leaving the menu is driven by that animation
        // and not by the click handlers.
        AnimationEventLoader anim = AnimationEventLoader.BuildBind(_anim);
        anim.AddEvent(_anim.GetClip(ANIM_UI_START_OUT), 1, AnimOutEnd);
    }

    public void ShowByAnim()
    {
        Show();
        _anim.Play(ANIM_UI_START_IN);
    }

    public void HideByAnim()
    {
        _anim.Play(ANIM_UI_START_OUT);
        Hide();
    }

    public override void LoadStaticInfo()       //加载静态信息
    {
        base.LoadStaticInfo();
        _txtTxtWelCome.text = LanguageManager.Instance.GetValue(1001001);
        _txtTxtCareer.text = LanguageManager.Instance.GetValue(1001002);
        _txtTxtOption.text = LanguageManager.Instance.GetValue(1001003);
        _txtTxtVersion.text = LanguageManager.Instance.GetValue(1001004) + Application.version;
    }

    public override void AfterShow()		//显示后调用
    {
        base.AfterShow();

        // The camera Animation sits on the garage camera's parent and is looked up only on the
        // first show, then cached.
        if (_animCamera == null)
        {
            _animCamera = LoadGameData.GarageCamera.transform.parent.GetComponent<Animation>();
        }

        // The int overload of Random.Range excludes its upper bound, so with 3 vehicles the index
        // is 0, 1 or 2; the list must not be empty, or reading index 0 fails.
        random = Random.Range(0, VehicleManager.Instance.ListStartExhiVehicle.Count);
        ExhibitionVehicle = VehicleManager.Instance.ListStartExhiVehicle[random];

        if (ExhibitionVehicle != null)
        {
            ExhibitionVehicle.SetActive(true);
        }
        // Paired with the unsubscribe in AfterHide, so Update runs only while the menu is visible.
        TimerManager.Instance.UpdateEvent += Update;
        _animCamera.Play(ANIM_CAMERA_IN);
        // The camera intro plays first, and the StartCamera clip is queued to start when it ends.
        _animCamera.PlayQueued(ANIM_CAMERA);
    }

    private IEnumerator ShowVehicle()
    {
        yield return ExhibitionVehicle == null;
    }

    public override void Update()
    {
        base.Update();
    }

    public override void AfterHide()		//隐藏后调用
    {
        base.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
    }
    #endregion

    #region 动画方法
    /// <summary>
    /// Runs from the UIStartOut clip event. The vehicle shown in AfterShow is turned off here, so
    /// the next AfterShow can pick another.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        if (ExhibitionVehicle != null)
        {
            ExhibitionVehicle.SetActive(false);
        }
        switch (_selectButton)
        {
            case SelectButton.Career:
                // The camera is put back to its configured start pose before the next scene,
                // because the menu animation has moved it.
                LoadGameData.GarageCamera.transform.position = GameConfig.GarageCameraInitPos;
                LoadGameData.GarageCamera.transform.eulerAngles = GameConfig.GarageCameraInitAngle;      //相机还原
                LoadGameData.ShowGameScene();
                UIDialog<MainDialog>.Instance.Show();
                break;
            case SelectButton.Guide:
                LoadGameData.GarageCamera.transform.position = GameConfig.GarageCameraInitPos;
                LoadGameData.GarageCamera.transform.eulerAngles = GameConfig.GarageCameraInitAngle;      //相机还原
                UIDialog<LoadingDialog>.Instance.LoadNormalScene();
                break;
        }
    }
    #endregion

    #region 按钮功能
    /// <summary>
    /// Start and options each play their own sound. Only start begins the exit animation; options
    /// opens its window over the menu.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        if (btn == _btnStart)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);
            _selectButton = SelectButton.Career;
            _anim.Play(ANIM_UI_START_OUT);
            // Stopping the camera animation keeps it from moving the camera while the menu fades
            // out, before AnimOutEnd resets the pose.
            _animCamera.Stop();
        }
        else if (btn == _btnOption)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            _selectButton = SelectButton.Option;
            UIDialog<OptionsWindowDialog>.Instance.Show(OptionsWindowDialog.ShowFromType.Main);
        }
    }

    /// <summary>
    /// Follows the same exit path as the start button, but sets Guide so AnimOutEnd loads the
    /// normal scene instead of showing the main dialog.
    /// </summary>
    public void SkipToGuide()
    {
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);
        _selectButton = SelectButton.Guide;
        _anim.Play(ANIM_UI_START_OUT);
        _animCamera.Stop();
    }
    #endregion
}
