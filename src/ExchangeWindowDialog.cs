/*
 * A dialog with an input field and two buttons. Typed input is capped at 12 characters. The close
 * button hides the dialog at once, with no animation. The exchange button gets only the base click
 * handling.
 */
using UnityEngine.UI;
using UnityEngine;

public class ExchangeWindowDialog : UIDialog<ExchangeWindowDialog>
{
    private Text _txtContent;
    private Text _txtTitle;
    private Text _txtInputTips;
    private Text _txtBtn;
    private InputField inputField;
    

    private MultiImageButton _btnClose;
    private MultiImageButton _btnExchange;

    

    public override void Init()
    {
        base.Init();
        _txtContent = PanelTran.Find("").GetComponent<Text>();
        _txtTitle = PanelTran.Find("").GetComponent<Text>();
        _txtInputTips = PanelTran.Find("").GetComponent<Text>();
        _txtBtn = PanelTran.Find("").GetComponent<Text>();
        inputField = PanelTran.Find("").GetComponent<InputField>();
        _btnClose = PanelTran.Find("").GetComponent<MultiImageButton>();
        _btnExchange = PanelTran.Find("").GetComponent<MultiImageButton>();

        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });
        _btnExchange.onClick.AddListener(() =>
        {
            OnBtnClick(_btnExchange);
        });

        // The field refuses input past 12 characters.
        inputField.characterLimit = 12;
    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        // Only the close button has its own branch; the exchange click stops at base.OnBtnClick.
        if (btn == _btnClose)
        {
            Hide();
        }
    }
}
