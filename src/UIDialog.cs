using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every dialog: one instance per type, made on first use together with its panel. The
/// panel is the prefab "UI/" + the dialog's type name, instantiated under its canvas and hidden
/// until the first Show.
/// </summary>
public class UIDialog<T> where T : UIDialog<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // Set before Build, so an Init that reaches Instance gets this dialog and does not
                // make a second one.
                _instance = new T();
                _instance.Build();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Root of the panel.
    /// </summary>
    public Transform PanelTran { get; private set; }

    protected CanvasGroup _canvasGroup;

    /// <summary>
    /// True from the start of Show to the start of Hide, so the show and hide steps already read
    /// the new state.
    /// </summary>
    public bool IsVisble { get; private set; }

    #region Build
    private void Build()
    {
        // Dialogs named "...WindowDialog" are pop-ups; the others are full screens.
        string dialogName = typeof(T).Name;
        UICanvasType canvasType = dialogName.EndsWith("WindowDialog") ? UICanvasType.Height : UICanvasType.Mid;

        GameObject panel = Object.Instantiate(Resources.Load<GameObject>("UI/" + dialogName), UIManager.Instance.GetCanvas(canvasType));
        panel.name = dialogName;
        panel.SetActive(false);
        PanelTran = panel.transform;
        _canvasGroup = panel.GetComponent<CanvasGroup>();

        UIManager.Instance.AddDialog(() =>
        {
            if (IsVisble)
            {
                Hide();
            }
        });
        LanguageManager.Instance.OnLanguageChangeEvent += LanguageChanged;

        Init();
        // The texts that follow the language at once are set here for the current language.
        OnLanguageChangedImmediate();
    }

    /// <summary>
    /// Runs once, right after the panel is made.
    /// </summary>
    public virtual void Init()
    {

    }
    #endregion

    #region Show Hide
    /// <summary>
    /// Shows the panel and runs, before returning, LoadStaticInfo, CanvasShowLogic and AfterShow.
    /// </summary>
    public void Show()
    {
        IsVisble = true;
        PanelTran.gameObject.SetActive(true);
        // A panel hidden earlier takes input again even when CanvasShowLogic is overridden.
        _canvasGroup.blocksRaycasts = true;
        LoadStaticInfo();
        CanvasShowLogic();
        AfterShow();
    }

    /// <summary>
    /// Every caller passes true and 0; the dialog shows as Show() does.
    /// </summary>
    public void Show(bool isComeBack, int sortOffset = 0)
    {
        Show();
    }

    /// <summary>
    /// Runs CanvasHideLogic, hides the panel and then runs AfterHide.
    /// </summary>
    public virtual void Hide()
    {
        IsVisble = false;
        CanvasHideLogic();
        PanelTran.gameObject.SetActive(false);
        AfterHide();
    }

    /// <summary>
    /// The base has no out clip and hides at once; dialogs with one play it and hide from its event.
    /// </summary>
    public virtual void HideByAnim()
    {
        Hide();
    }

    /// <summary>
    /// Loads the static texts: on every show, and again on a language change while shown.
    /// </summary>
    public virtual void LoadStaticInfo()
    {

    }

    /// <summary>
    /// Makes the canvas seen and touchable without a full Show.
    /// </summary>
    public virtual void CanvasShowLogic()
    {
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Makes the canvas unseen and untouchable without a full Hide.
    /// </summary>
    public virtual void CanvasHideLogic()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    public virtual void AfterShow()
    {

    }

    public virtual void AfterHide()
    {

    }
    #endregion

    #region Update Click Language
    /// <summary>
    /// Dialogs that need a tick subscribe it to TimerManager.UpdateEvent themselves.
    /// </summary>
    public virtual void Update()
    {

    }

    protected virtual void OnBtnClick(Button btn)
    {

    }

    private void LanguageChanged()
    {
        OnLanguageChangedImmediate();
        // A hidden dialog loads its static texts at its next Show.
        if (IsVisble)
        {
            OnLanguageChanged();
        }
    }

    /// <summary>
    /// Runs on a language change while the dialog is shown.
    /// </summary>
    public virtual void OnLanguageChanged()
    {
        LoadStaticInfo();
    }

    /// <summary>
    /// Runs on every language change, shown or not, and once when the dialog is made.
    /// </summary>
    public virtual void OnLanguageChangedImmediate()
    {

    }
    #endregion
}
