using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: one canvas per UICanvasType and the UI camera, kept across scene loads, and the
/// list of every dialog.
/// </summary>
public class UIManager
{
    private static UIManager _instance = null;

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private Dictionary<UICanvasType, Transform> _dicCanvas = new Dictionary<UICanvasType, Transform>();

    /// <summary>
    /// Every dialog; reading an Instance makes the dialog and its panel.
    /// </summary>
    private readonly List<Func<object>> _listDialogs = new List<Func<object>>
    {
        () => UIDialog<ConfirmWindowDialog>.Instance,
        () => UIDialog<DriveLicenseWindowDialog>.Instance,
        () => UIDialog<EvaluateWindowDialog>.Instance,
        () => UIDialog<ExchangeWindowDialog>.Instance,
        () => UIDialog<ExplainDialog>.Instance,
        () => UIDialog<FailureWindowDialog>.Instance,
        () => UIDialog<GameDialog>.Instance,
        () => UIDialog<GarageDialog>.Instance,
        () => UIDialog<GetCarDialog>.Instance,
        () => UIDialog<GuideControlWindowDialog>.Instance,
        () => UIDialog<GuideWindowDialog>.Instance,
        () => UIDialog<InteriorWindowDialog>.Instance,
        () => UIDialog<LevelDialog>.Instance,
        () => UIDialog<LevelGiftWindowDialog>.Instance,
        () => UIDialog<LevelInfoWindowDialog>.Instance,
        () => UIDialog<LoadingDialog>.Instance,
        () => UIDialog<MainDialog>.Instance,
        () => UIDialog<MissionWindowDialog>.Instance,
        () => UIDialog<ObtainWindowDialog>.Instance,
        () => UIDialog<OptionsWindowDialog>.Instance,
        () => UIDialog<OvertimeWindowDialog>.Instance,
        () => UIDialog<PauseWindowDialog>.Instance,
        () => UIDialog<RechargeWindowDialog>.Instance,
        () => UIDialog<ResurrectionWindowDialog>.Instance,
        () => UIDialog<SignInWindowDialog>.Instance,
        () => UIDialog<StartDialog>.Instance,
        () => UIDialog<SuccessWindowDialog>.Instance,
        () => UIDialog<TipsWindowDialog>.Instance,
        () => UIDialog<UpgradeWindowDialog>.Instance,
    };

    /// <summary>
    /// Hide steps of the dialogs made so far, each hiding its dialog when it is shown.
    /// </summary>
    private List<Action> _listHideDialogs = new List<Action>();

    public Camera UiCamera { get; private set; }

    private UIManager()
    {
        GameObject root = new GameObject("UIRoot");
        GameObject.DontDestroyOnLoad(root);

        // The camera sees the canvases in pixels: one world unit per screen pixel, centred on the
        // root.
        UiCamera = new GameObject("UICamera").AddComponent<Camera>();
        UiCamera.transform.SetParent(root.transform);
        UiCamera.orthographic = true;
        UiCamera.orthographicSize = Screen.height / 2f;

        foreach (UICanvasType canvasType in Enum.GetValues(typeof(UICanvasType)))
        {
            Transform canvas = new GameObject(canvasType.ToString()).transform;
            canvas.SetParent(root.transform);
            _dicCanvas.Add(canvasType, canvas);
        }
    }

    public Transform GetCanvas(UICanvasType canvasType)
    {
        return _dicCanvas[canvasType];
    }

    public void AddDialog(Action hideDialog)
    {
        _listHideDialogs.Add(hideDialog);
    }

    public int GetDialogNums()
    {
        return _listDialogs.Count;
    }

    /// <summary>
    /// Makes the dialog at index, with its panel, unless it is made already.
    /// </summary>
    public void PreLoadAllDialog(int index)
    {
        _listDialogs[index]();
    }

    public void HideAllDialog()
    {
        foreach (Action hideDialog in _listHideDialogs)
        {
            hideDialog();
        }
    }
}
