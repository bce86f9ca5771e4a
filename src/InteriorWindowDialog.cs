/*
 * Builds a dialog listing interior items in three categories (steering wheel, gear, dashboard),
 * with one category visible at a time and the choice of item saved. Init looks up the UI nodes,
 * wires the buttons, creates one item per interior content entry, and binds the end of the out
 * animation to Hide. _currentInteriorType is the shared state: InteriorSelectShow hides the
 * previous category and shows the new one, and AfterShow reapplies it each time the dialog opens.
 * Item selections come back through SelectInteriorCallBack, which keeps one current item per
 * category and applies and saves replacements.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class InteriorWindowDialog : UIDialog<InteriorWindowDialog>
{
    #region animation
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";
    #endregion

    #region
    private List<InteriorItem> _listSteerInterior = new List<InteriorItem>();
    private List<InteriorItem> _listGearInterior = new List<InteriorItem>();
    private List<InteriorItem> _listDashBoardInterior = new List<InteriorItem>();

    /// <summary>
    /// Holds one current item per category; the first selection for a category is only stored here,
    /// while later ones replace the stored item.
    /// </summary>
    private Dictionary<InteriorContent.InteriorType, InteriorItem> _dicCurrentInteriorItem = new Dictionary<InteriorContent.InteriorType, InteriorItem>();
    #endregion

    private Transform _itemListNode;

    /// <summary>
    /// Always assigned in InitInteriorItem before any category is displayed, so later show and
    /// button logic can compare against it.
    /// </summary>
    private InteriorContent.InteriorType _currentInteriorType;

    public override void Init()
    {
        base.Init();

        // These paths must match the prefab hierarchy; Find returns null on a mismatch, and the
        // chained GetComponent call would then throw a NullReferenceException.
        _itemListNode = PanelTran.Find("UIWindow/Interior/ScrollRect/InteriorList");
        _txtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtSteer = PanelTran.Find("UIWindow/Switch/TxtSteeringWheel").GetComponent<Text>();
        _txtDashboard = PanelTran.Find("UIWindow/Switch/TxtDashboard").GetComponent<Text>();
        _txtGear = PanelTran.Find("UIWindow/Switch/TxtGear").GetComponent<Text>();

        _btnSteer = PanelTran.Find("UIWindow/Switch/UIBottomSteeringWheel").GetComponent<MultiImageButton>();
        _btnGear = PanelTran.Find("UIWindow/Switch/UIBottomGear").GetComponent<MultiImageButton>();
        _btnDashBoard = PanelTran.Find("UIWindow/Switch/UIBottomDashboard").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();

        // Each listener passes its own button so OnBtnClick can tell the buttons apart by
        // reference.
        _btnSteer.onClick.AddListener(() =>
        {
            OnBtnClick(_btnSteer);
        });
        _btnGear.onClick.AddListener(() =>
        {
            OnBtnClick(_btnGear);
        });
        _btnDashBoard.onClick.AddListener(() =>
        {
            OnBtnClick(_btnDashBoard);
        });
        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        //Add interior item to widnow
        InitInteriorItem();

        //Bind animation event
        AnimationEventLoader animBind = AnimationEventLoader.BuildBind(_anim);
        // Hide runs from this event at 1.0 seconds into the out clip, not from the close button
        // itself.
        animBind.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1.0f, AnimOutEnd);
    }

    private void InitInteriorItem()
    {
        var dic = ContentManager.Instance.DicInteriorContents;

        foreach (var pair in dic)
        {
            // Creates one item per content entry under the scroll list node, hidden until its
            // category is shown.
            InteriorItem item = UIComponet.CreateInstance<InteriorItem>(UIComType.InteriorItem, _itemListNode);

            // SetCom returns the item's category, which picks its list; an item whose category
            // matches none of the three cases is created but never added to a list, so it stays
            // hidden.
            InteriorContent.InteriorType type = item.SetCom(pair.Key, SelectInteriorCallBack);

            item.Hide();

            switch (type)
            {
                case InteriorContent.InteriorType.Steer:
                    _listSteerInterior.Add(item);
                    break;
                case InteriorContent.InteriorType.Gear:
                    _listGearInterior.Add(item);
                    break;
                case InteriorContent.InteriorType.DashBoard:
                    _listDashBoardInterior.Add(item);
                    break;
            }
        }

        // Setting Steer first makes the following call skip its hide step and only show the
        // steering list with its button tinted as active.
        _currentInteriorType = InteriorContent.InteriorType.Steer;

        InteriorSelectShow(InteriorContent.InteriorType.Steer);
    }

    /// <summary>
    /// Select a interior content call back, set interior content
    /// </summary>
    /// <param name="type"></param>
    /// <param name="item"></param>
    private void SelectInteriorCallBack(InteriorContent.InteriorType type, InteriorItem item)
    {
        Debug.Log("callback");
        // For example, selecting item A then item B under Steer stores A on the first call; the
        // second call unselects A, stores B, applies B's content through GameManager and saves its
        // series number.
        if (!_dicCurrentInteriorItem.ContainsKey(type))
        {
            _dicCurrentInteriorItem.Add(type, item);
        }
        else
        {
            Debug.Log(type);
            _dicCurrentInteriorItem[type].UnSelect();
            _dicCurrentInteriorItem[type] = item;

            //Call interior setter
            GameManager.Instance.SetInterior(type, item.InteriorContent);
            SaveDataManager.Instance.InteriorEquip(type, item.InteriorContent.SeriesNumber);
        }
    }

    #region UI

    private Text _txtTitle;
    private Text _txtSteer;
    private Text _txtDashboard;
    private Text _txtGear;

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();

        _txtTitle.text = LanguageManager.Instance.GetValue(1017001);
        _txtSteer.text = LanguageManager.Instance.GetValue(1017002);
        _txtDashboard.text = LanguageManager.Instance.GetValue(1017003);
        _txtGear.text = LanguageManager.Instance.GetValue(1017004);
    }

    #endregion

    #region animation

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        // The in animation plays every time the canvas is shown, paired with the out animation
        // started by the close button.
        _anim.Play(ANIM_UI_IN);
    }

    private void AnimOutEnd()
    {
        Hide();
    }

    #endregion

    public override void AfterShow()
    {
        base.AfterShow();
        // Reapplies the remembered category so the visible items and button tints match it when
        // the dialog is shown again.
        InteriorSelectShow(_currentInteriorType);
    }

    private MultiImageButton _btnSteer;
    private MultiImageButton _btnGear;
    private MultiImageButton _btnDashBoard;
    private MultiImageButton _btnClose;

    private Animation _anim;

    private void InteriorSelectShow(InteriorContent.InteriorType type)
    {
        // When the type equals the current one the hide step is skipped and the show step still
        // runs, so this call also works as a refresh.
        if (_currentInteriorType != type)
        {
            switch (_currentInteriorType)
            {
                case InteriorContent.InteriorType.Steer:
                    ShowHideInterior(_listSteerInterior, _btnSteer, false);
                    break;
                case InteriorContent.InteriorType.Gear:
                    ShowHideInterior(_listGearInterior, _btnGear, false);
                    break;
                case InteriorContent.InteriorType.DashBoard:
                    ShowHideInterior(_listDashBoardInterior, _btnDashBoard, false);
                    break;
            }
        }

        _currentInteriorType = type;

        switch (_currentInteriorType)
        {
            case InteriorContent.InteriorType.Steer:
                ShowHideInterior(_listSteerInterior, _btnSteer, true);
                break;
            case InteriorContent.InteriorType.Gear:
                ShowHideInterior(_listGearInterior, _btnGear, true);
                break;
            case InteriorContent.InteriorType.DashBoard:
                ShowHideInterior(_listDashBoardInterior, _btnDashBoard, true);
                break;
        }
    }

    /// <summary>
    /// Shows or hides every item in the list and sets the category button's image alpha: 1 for an
    /// inactive tab, 0 for the active one, so the active tab's image becomes fully transparent.
    /// </summary>
    private void ShowHideInterior(List<InteriorItem> interiorItems, Button btn, bool isShow)
    {
        if (!isShow)
        {
            foreach (var item in interiorItems)
            {
                item.Hide();
            }

            btn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            foreach (var item in interiorItems)
            {
                item.Show();
            }

            btn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        // Each tab guard skips the switch when that category is already active; the close branch
        // only starts the out animation, and the bound animation event hides the dialog
        // afterwards.
        if (btn == _btnSteer)
        {
            if (_currentInteriorType != InteriorContent.InteriorType.Steer)
            {
                InteriorSelectShow(InteriorContent.InteriorType.Steer);
            }
        }
        else if (btn == _btnGear)
        {
            if (_currentInteriorType != InteriorContent.InteriorType.Gear)
            {
                InteriorSelectShow(InteriorContent.InteriorType.Gear);
            }
        }
        else if (btn == _btnDashBoard)
        {
            if (_currentInteriorType != InteriorContent.InteriorType.DashBoard)
            {
                InteriorSelectShow(InteriorContent.InteriorType.DashBoard);
            }
        }
        else if (btn == _btnClose)
        {
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
