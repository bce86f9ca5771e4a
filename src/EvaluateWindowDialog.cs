/*
 * Shows a dialog with a localized title, body and button label at full opacity while the
 * "UIWindowIn" clip plays. Either button starts the "UIWindowOut" clip and records which button
 * was pressed in _animEndType. An event at time 1 of the out clip calls AnimOutEnd, which hides
 * the dialog. The same hide runs for both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvaluateWindowDialog : UIDialog<EvaluateWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";
    /// <summary>
    /// Tells which button started the out animation: the close button or the go button.
    /// </summary>
    private enum AnimEndType
    {
        close,
        evaluate
    }
    private Text _txtTitle;                     //标题
    private Text _txtContent;                   //内容
    private Text _txtBtn;                       //按钮
    private MultiImageButton _btnClose;          //关闭按钮
    private MultiImageButton _btnEvaluate;       //去评论按钮

    private Animation _anim;

    private AnimEndType _animEndType;
    
    
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtBtn = PanelTran.Find("UIWindow/BtnGo/Txt1").GetComponent<Text>();
        
        _btnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _btnEvaluate = PanelTran.Find("UIWindow/BtnGo").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();
        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });
        _btnEvaluate.onClick.AddListener(() =>
        {
            OnBtnClick(_btnEvaluate);
        });
        // The hide is driven by the out clip reaching time 1, not by the button handler.
        AnimationEventLoader.BuildBind(_anim, false).AddEvent(_anim.GetClip(ANIM_UI_OUT), 1f, AnimOutEnd);
    }


    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        _txtContent.text = LanguageManager.Instance.GetValue(1020001);
        _txtTitle.text = LanguageManager.Instance.GetValue(1020002);
        _txtBtn.text = LanguageManager.Instance.GetValue(1020003);
    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    public override void CanvasShowLogic()
    {
        // Unlike a zero-alpha start, the canvas is fully opaque when the in clip starts.
        _canvasGroup.alpha = 1;
        _anim.Play(ANIM_UI_IN);
    }

    void AnimOutEnd()
    {
        Hide();
    }

    protected override void OnBtnClick(Button btn)
    {
        // The base handling runs first for every button; any other button gets only that.
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            // Both buttons play the same out clip; only the recorded end type differs.
            _anim.Play(ANIM_UI_OUT);
            _animEndType = AnimEndType.close;
        }else if (btn == _btnEvaluate)
        {
            _anim.Play(ANIM_UI_OUT);
            _animEndType = AnimEndType.evaluate;
        }
    }
}
