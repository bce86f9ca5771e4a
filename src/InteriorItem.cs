using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One interior skin tile: its name, picture and lock state. A tap on an unlocked tile selects it
/// and reports it to the window; a tap on a locked one shows the interior tip.
/// </summary>
public class InteriorItem : UIComponet
{
    private Text _txtName;
    private Image _imgItem;
    private GameObject _objLock;
    private GameObject _objSelect;
    private MultiImageButton _btnSelect;

    private bool _isUnlock;
    private bool _isSelected;

    /// <summary>
    /// Called with the tile when it is selected.
    /// </summary>
    private Action<InteriorContent.InteriorType, InteriorItem> _onSelectHandle;

    public InteriorContent InteriorContent { get; private set; }

    public override void Init()
    {
        base.Init();
        _txtName = ComTran.Find("TxtName").GetComponent<Text>();
        _imgItem = ComTran.Find("ImgItem").GetComponent<Image>();
        _objLock = ComTran.Find("Lock").gameObject;
        _objSelect = ComTran.Find("Select").gameObject;
        _btnSelect = ComTran.GetComponent<MultiImageButton>();

        _btnSelect.onClick.AddListener(() => OnBtnClick(_btnSelect));
    }

    /// <summary>
    /// Binds the tile to an interior id and returns the interior's type. The equipped interior is
    /// selected at once, so the window records it before any tap.
    /// </summary>
    public InteriorContent.InteriorType SetCom(int id, Action<InteriorContent.InteriorType, InteriorItem> onSelect)
    {
        InteriorContent = ContentManager.Instance.DicInteriorContents[id];
        _onSelectHandle = onSelect;

        _txtName.text = LanguageManager.Instance.GetValue(InteriorContent.Name);
        _imgItem.sprite = UtilsTools.LoadSprite(InteriorContent.PrefabPaths[0]);

        UnSelect();
        if (SaveDataManager.Instance.Data.CurrentInteriors[InteriorContent.Type] == InteriorContent.SeriesNumber)
        {
            Select();
        }
        return InteriorContent.Type;
    }

    private void Select()
    {
        _isSelected = true;
        _objSelect.SetActive(true);
        _onSelectHandle(InteriorContent.Type, this);
    }

    public void UnSelect()
    {
        _isSelected = false;
        _objSelect.SetActive(false);
    }

    public void Show()
    {
        // Read on each showing, so an interior won since the window was made (sign-in) is open.
        _isUnlock = SaveDataManager.Instance.Data.InteriorSaveDatas[InteriorContent.Id].IsUnlock;
        _objLock.SetActive(!_isUnlock);
        ComGo.SetActive(true);
    }

    public void Hide()
    {
        ComGo.SetActive(false);
    }

    public override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (!_isUnlock)
        {
            UIDialog<TipsWindowDialog>.Instance.Show(TipsWindowDialog.TipsType.Interior);
        }
        // Tapping the selected tile again changes nothing.
        else if (!_isSelected)
        {
            Select();
        }
    }
}
