/*
 * Shows a modal tip window whose body text and Confirm button visibility depend on a TipsType
 * passed to Show, along with an optional callback. Init wires Confirm, Yes and No to OnBtnClick
 * and hooks AnimOutEnd to the UIWindowOut clip. A click records the choice in _endType, may call
 * into SuccessWindowDialog, and plays the out animation. When that clip reaches its event,
 * AnimOutEnd hides the dialog and, depending on type and choice, runs and clears the callback.
 * Show must set _tipsType before AfterShow reads it to pick the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TipsWindowDialog : UIDialog<TipsWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    /// <summary>
    /// Set in Show; it drives the text chosen in AfterShow and the exit behavior in OnBtnClick and
    /// AnimOutEnd.
    /// </summary>
    public enum TipsType
    {
        Interior = 0,
        OffRoad,
        PlayOffRoad,
        OffRoadTips,
        NewChapter,
    }

    /// <summary>
    /// Records whether Yes or No closed the dialog so AnimOutEnd, which runs later, can branch on
    /// it; a Confirm click leaves it at whatever the previous click set.
    /// </summary>
    private enum EndType
    {
        Yes,
        No,
    }

    private Text _txtTitle;
    private Text _txtContent;
    private Text _txtConfirm;
    private Text _txtYes;
    private Text _txtNo;
    private Image _imgUIBlack;
    private Image _imgImgIcon;
    private Image _imgUILight;
    private MultiImageButton _btnConfirm;
    private MultiImageButton _btnYes;
    private MultiImageButton _btnNo;
    private Animation _anim;
    private TipsType _tipsType;
    private EndType _endType;

    /// <summary>
    /// Optional callback from Show; AnimOutEnd nulls it after invoking it, so it fires at most once
    /// per Show.
    /// </summary>
    private Action _onCallBackHandle;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _txtConfirm = PanelTran.Find("UIWindow/BtnSure/Txt1").GetComponent<Text>();
        _txtYes = PanelTran.Find("UIWindow/BtnYes/Txt1").GetComponent<Text>();
        _txtNo = PanelTran.Find("UIWindow/BtnNo/Txt1").GetComponent<Text>();
        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();
        _imgImgIcon = PanelTran.Find("UIWindow/BtnClose/ImgIcon").GetComponent<Image>();
        _imgUILight = PanelTran.Find("UIWindow/BtnSure/UILight").GetComponent<Image>();
        _btnConfirm = PanelTran.Find("UIWindow/BtnSure").GetComponent<MultiImageButton>();
        _btnYes = PanelTran.Find("UIWindow/BtnYes").GetComponent<MultiImageButton>();
        _btnNo = PanelTran.Find("UIWindow/BtnNo").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();
        _btnConfirm.onClick.AddListener(() => OnBtnClick(_btnConfirm));
        _btnYes.onClick.AddListener(() => OnBtnClick(_btnYes));
        _btnNo.onClick.AddListener(() => OnBtnClick(_btnNo));
        AnimationEventLoader eventLoader = AnimationEventLoader.BuildBind(_anim);
        // AnimOutEnd runs from an event placed at 1f on the out clip, so every close path that
        // plays UIWindowOut ends in Hide.
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1f, AnimOutEnd);
    }

    public void Show(TipsType tipsType, Action callBack = null)
    {
        _tipsType = tipsType;
        _onCallBackHandle = callBack;
        Show(true);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The shared labels are reset on every show, which matters because OffRoadTips overwrites
        // the title below and a later type would otherwise keep that title.
        _txtTitle.text = LanguageManager.Instance.GetValue(1015001);
        _txtConfirm.text = LanguageManager.Instance.GetValue(1015003);
        _txtYes.text = LanguageManager.Instance.GetValue(1008004);
        _txtNo.text = LanguageManager.Instance.GetValue(1008003);
        switch (_tipsType)
        {
            case TipsType.Interior:
                _txtContent.text = LanguageManager.Instance.GetValue(1015002);
                // Confirm's active state is set in each case so it does not carry over from a
                // previous PlayOffRoad or OffRoadTips show, both of which hide it.
                _btnConfirm.gameObject.SetActive(true);
                break;
            case TipsType.OffRoad:
                _txtContent.text = LanguageManager.Instance.GetValue(4001017);
                _btnConfirm.gameObject.SetActive(true);
                break;
            case TipsType.PlayOffRoad:
                _txtContent.text = LanguageManager.Instance.GetValue(4001018);
                _btnConfirm.gameObject.SetActive(false);
                break;
            case TipsType.OffRoadTips:
                _txtContent.text = LanguageManager.Instance.GetValue(1005017);
                _txtTitle.text = LanguageManager.Instance.GetValue(1005018);
                _btnConfirm.gameObject.SetActive(false);
                break;
            case TipsType.NewChapter:
                _txtContent.text = LanguageManager.Instance.GetValue(4001021);
                _btnConfirm.gameObject.SetActive(true);
                break;
        }
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    /// <summary>
    /// Hide comes first; for OffRoadTips the callback runs only after Yes, for NewChapter it runs
    /// after any close, and for other types it is never invoked here.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        switch (_tipsType)
        {
            case TipsType.PlayOffRoad:
                switch (_endType)
                {
                    case EndType.Yes:
                        break;
                    case EndType.No:
                        break;
                }
                break;
            case TipsType.OffRoadTips:
                switch (_endType)
                {
                    case EndType.Yes:
                        if (null != _onCallBackHandle)
                        {
                            _onCallBackHandle();
                            _onCallBackHandle = null;
                        }
                        break;
                    case EndType.No:
                        break;
                }
                break;
            case TipsType.NewChapter:
                if (null != _onCallBackHandle)
                {
                    _onCallBackHandle();
                    _onCallBackHandle = null;
                }
                break;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnConfirm)
        {
            _anim.Play(ANIM_UI_OUT);
            // The out animation has already started, so the dialog closes whether or not
            // ExitToMode runs.
            if (_tipsType == TipsType.OffRoad)
            {
                //退出到自由玩法
                UIDialog<SuccessWindowDialog>.Instance.ExitToMode();
            }
            else if (_tipsType == TipsType.NewChapter)
            {
            }
        }
        else if (btn == _btnYes)
        {
            _endType = EndType.Yes;
            // OffRoadTips answers Yes through the callback in AnimOutEnd instead of
            // SuccessWindowDialog.ExitToOffRoad.
            if (_tipsType != TipsType.OffRoadTips)
            {
                //退出到开始非凡飙车
                UIDialog<SuccessWindowDialog>.Instance.ExitToOffRoad();
            }

            _anim.Play(ANIM_UI_OUT);
        }
        else if (btn == _btnNo)
        {
            _endType = EndType.No;
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
