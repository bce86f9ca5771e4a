/*
 * Mission popup. Init builds three MissionItem entries once under the mission list node and keys
 * them by index. Each show refreshes them, and the close button plays the out clip, whose end
 * event hides the window.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class MissionWindowDialog : UIDialog<MissionWindowDialog>
{
    private const string ANIM_UI_IN = "UIWindowIn";
    private const string ANIM_UI_OUT = "UIWindowOut";

    private Text _txtTxtTitle;
    private Text _txtContent;
    private MultiImageButton _btnBtnClose;
    private Transform _nodeMissionItem;
    private Animation _anim;

    /// <summary>
    /// Keys 0 to 2 are added once by InitMissionItem. Dictionary.Add throws on a duplicate key, so
    /// a second fill would fail.
    /// </summary>
    Dictionary<int, MissionItem> DicMissionItem = new Dictionary<int, MissionItem>();

    public enum TaskState
    {
        FinishOne,
        Complete
    }
    public override void Init()
    {
        base.Init();

        _txtTxtTitle = PanelTran.Find("UIWindow/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("UIWindow/Txt1").GetComponent<Text>();
        _btnBtnClose = PanelTran.Find("UIWindow/BtnClose").GetComponent<MultiImageButton>();
        _nodeMissionItem = PanelTran.Find("UIWindow/MissionList");

        _anim = this.PanelTran.GetComponent<Animation>();

        _btnBtnClose.onClick.AddListener(() => { OnBtnClick(_btnBtnClose); });

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, this.AnimOutEnd);

        InitMissionItem();
    }

    void InitMissionItem()
    {
        // Fixed at three entries. Each is told its index through SetCom(i) before being stored.
        for (int i = 0; i < 3; i++)
        {
            MissionItem tempMissionItem = UIComponet.CreateInstance<MissionItem>(UIComType.MissionItem, _nodeMissionItem);
            tempMissionItem.SetCom(i);

            DicMissionItem.Add(i, tempMissionItem);
        }
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        PlayIn();
    }

    void PlayIn()
    {
        _anim.Play(ANIM_UI_IN);
    }
    private void AnimOutEnd()
    {   
        Hide();        
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
        this._txtTxtTitle.text = LanguageManager.Instance.GetValue(1006001);
        // The content line formats key 1006002 with the fixed text "00:00".
        _txtContent.text = LanguageManager.Instance.GetValueToFormat(1006002, new string[] { "00:00" });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        //refresh mission item show
        foreach(var item in DicMissionItem)
        {
            item.Value.RefreshShow();
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnBtnClose)
        {
            // Hide happens in AnimOutEnd when the out clip reaches its event, not here.
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
