/*
 * Shows the notice for a newly obtained car and hands control to the garage once the player
 * confirms. Showing the dialog plays the in clip and writes the name of the vehicle keyed by
 * GameManager's CurVehicle. The in clip's event starts the garage camera's get-car animation. The
 * confirm button plays the out clip, and that clip's end event hides this dialog and opens
 * GarageDialog with GarageInFromTypes.GetCar. Init must run before any show, because it caches the
 * components and registers both clip events.
 */
using CitySimulation;
using UnityEngine;
using UnityEngine.UI;

public class GetCarDialog : UIDialog<GetCarDialog>
{
    private const string ANIM_UI_IN = "UIGetCarIn";
    private const string ANIM_UI_OUT = "UIGetCarOut";

    private Text _txtTips;
    private Text _txtName;
    private Text _txtConfirm;

    private MultiImageButton _btnBtnSure;

    private Animation _animBtnSure;

    private Animation _anim;

    public override void Init()
    {
        base.Init();

        _txtTips = PanelTran.Find("Txt1").GetComponent<Text>();
        _txtName = PanelTran.Find("TxtName").GetComponent<Text>();
        _txtConfirm = PanelTran.Find("BtnSure/Txt1").GetComponent<Text>();

        _btnBtnSure = PanelTran.Find("BtnSure").GetComponent<MultiImageButton>();
        _animBtnSure = PanelTran.Find("BtnSure").GetComponent<Animation>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnBtnSure.onClick.AddListener(() => { OnBtnClick(_btnBtnSure); });
        var eventLoader = AnimationEventLoader.BuildBind(_anim);
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_OUT), 1, AnimOutEnd);
        eventLoader.AddEvent(_anim.GetClip(ANIM_UI_IN), 0, AnimInEnd);
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();

        _txtTips.text = LanguageManager.Instance.GetValue(1014001);
        _txtConfirm.text = LanguageManager.Instance.GetValue(1014002);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // Indexes DicVehicleData directly, so the current vehicle must already be a key, or the
        // lookup throws KeyNotFoundException.
        _txtName.text = VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle].VehicleName;
    }

    void AnimInEnd()
    {
        BaseSinglton<CameraManager>.Instance.CameraGarage.PlayGetCarAnim(true);
    }

    void AnimOutEnd()
    {
        // The dialog is hidden before the garage is shown, so both are never open together once
        // the out clip ends.
        Hide();
        UIDialog<GarageDialog>.Instance.Show(GarageInFromTypes.GetCar);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if(btn == _btnBtnSure)
        {
            _anim.Play(ANIM_UI_OUT);
        }
    }
}
