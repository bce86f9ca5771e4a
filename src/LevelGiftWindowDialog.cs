/*
 * Shows a progress window after a normal level is passed for the first time, lighting one line
 * segment per passed level of the current chapter and revealing the chapter's gift once every
 * segment is lit. Show decides whether the window opens at all. AfterShow reads the chapter and
 * pass counts from save data and fills the tip text. CanvasShowLogic plays the intro clip, whose
 * bound event calls AnimOutEnd. AnimOutEnd picks the chapter-1 layout (9 segments) or the shared
 * later-chapter layout (19 segments) and starts PlayQueue, which flashes the segments one after
 * another and hands off to PlayFinish, which runs the caller's handler and then hides and resets
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LevelGiftWindowDialog : UIDialog<LevelGiftWindowDialog>
{
    #region Components
    private Text _txtTxtTips;
    // Level Object
    private GameObject _objGift1;
    private GameObject _objGift2;
    // Level Animations
    private Image[] _imgLevelGiftLineOn1 = new Image[9];
    private Animation[] _animLevelGift1 = new Animation[9];
    /// <summary>
    /// Every chapter other than 1 shares this 19-segment layout; only its gift sprite changes per
    /// chapter.
    /// </summary>
    private Image[] _imgLevelGiftLineOn2 = new Image[19];
    private Animation[] _animLevelGift2 = new Animation[19];

    // Gift GameObject
    private Animation _animGift1;
    private Image _imgGift1;
    private Animation _animGift2;
    private Image _imgGift2;

    // UI Animation
    private Animation _anim;
    #endregion

    #region Constants

    // Animation
    private const string ANIM_UI_IN = "UILevelGiftWindowIn";

    /// <summary>
    /// The flash clip plays on each lit segment in turn; the loop clip is queued on the last
    /// segment while the chapter is unfinished; the gift clip is queued on the gift image once the
    /// chapter is complete.
    /// </summary>
    private const string ANIM_FLASH = "UILevelGiftLineOnIn";
    private const string ANIM_LOOP = "UILevelGiftLineOn";
    private const string ANIM_GIFT = "UILevelGift";

    // Color
    private static readonly Color COLOR_GREY = new Color(148f / 255f, 148f / 255f, 148f / 255f, 1.0f);

    private static readonly Color COLOR_WHITE = new Color(1f, 1f, 1f, 1f);
    #endregion

    #region Variables
    /// <summary>
    /// The handler stored by Show; PlayFinish clears it after running it, so one window showing
    /// runs it once.
    /// </summary>
    private System.Action onShowHandle;
    private int curLevel;
    private int curChapter;
    /// <summary>
    /// Number of passed normal levels in the current chapter, which sets how many segments
    /// AnimOutEnd lights.
    /// </summary>
    private int passCount;
    private int unpassCount;
    private CitySimulation.VehicleManager.Vehicles giftVehicle;
    #endregion

    #region Init
    /// <summary>
    /// Init
    /// </summary>
    public override void Init()
	{
		base.Init();
        _txtTxtTips = PanelTran.Find("TxtTips").GetComponent<Text>();

        _objGift1 = PanelTran.Find("LevelGift1").gameObject;
        _objGift2 = PanelTran.Find("LevelGift2").gameObject;

        // Binds each segment's Animation and its LineOn Image by index, keeping the animation and
        // image arrays aligned so the same index names one segment in both.
        for (int i = 0; i < 9; ++i)
        {
            _animLevelGift1[i] = PanelTran.Find("LevelGift1/LevelGiftLine" + (i + 1)).GetComponent<Animation>();
            _imgLevelGiftLineOn1[i] = _animLevelGift1[i].transform.Find("LevelGiftLineOn").GetComponent<Image>();
        }
        for (int i = 0; i < 19; ++i)
        {
            _animLevelGift2[i] = PanelTran.Find("LevelGift2/LevelGiftLine" + (i + 1)).GetComponent<Animation>();
            _imgLevelGiftLineOn2[i] = _animLevelGift2[i].transform.Find("LevelGiftLineOn").GetComponent<Image>();
        }

        _animGift1 = PanelTran.Find("LevelGift1/ImgGift").GetComponent<Animation>();
        _animGift2 = PanelTran.Find("LevelGift2/ImgGift").GetComponent<Animation>();
        _imgGift1 = PanelTran.Find("LevelGift1/ImgGift").GetComponent<Image>();
        _imgGift2 = PanelTran.Find("LevelGift2/ImgGift").GetComponent<Image>();

        _anim = PanelTran.GetComponent<Animation>();
        // AnimOutEnd is registered on the intro clip with 1.0f, so the segment sequence is started
        // by the intro animation rather than directly by Show.
        AnimationEventLoader evtLoader = AnimationEventLoader.BuildBind(_anim);
        evtLoader.AddEvent(_anim.GetClip(ANIM_UI_IN), 1.0f, AnimOutEnd);
    }

	/// <summary>
	/// Shows the when loading finish.
	/// </summary>
	public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // Playing the intro is what later triggers AnimOutEnd through the event bound in Init.
        _anim.Play(ANIM_UI_IN);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Shows the dialog on the first pass of a normal level, otherwise runs the handler directly.
    /// </summary>
    /// <param name="isFirstPass">Whether the level was passed for the first time.</param>
    /// <param name="hasShow">Whether the dialog has already been shown.</param>
    /// <param name="onShowHandle">Handler to run when done.</param>
    public void Show(bool isFirstPass, bool hasShow, System.Action onShowHandle = null)
	{
        // The handler is stored before branching so the window path (run later by PlayFinish) and
        // the direct paths below run the same handler.
        this.onShowHandle = onShowHandle;
		if (isFirstPass && !hasShow)
        {
            // Only Normal levels numbered up to 1050 open the window; any other level type or a
            // higher level runs the handler straight away with no window.
            if(GameManager.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.Normal && GameManager.Instance.CurLevel <= 1050)
            {
                Show(true);                
            }
            else
            {
                if (this.onShowHandle != null)
                {
                    onShowHandle();
                }
            }
        }
        else
        {
            if (this.onShowHandle != null)
            {
                onShowHandle();
            }
        }
	}

    /// <summary>
    /// Anims the out end.
    /// </summary>
    private void AnimOutEnd()
    {
        List<GameObject> obj = new List<GameObject>();

        List<Animation> animations = new List<Animation>();
        List<Image> images = new List<Image>();
        Animation giftAnim = null;
        Image giftImage = null;
        // Chapter 1 uses the first layout; any other chapter value uses the second.
        if (curChapter == 1)
        {
            _objGift1.SetActive(true);
            // Adds every earlier segment. For example passCount 4 adds indices 0 to 2 here and
            // index 3 below, four segments in all, and the last one is left looping.
            for (int i = 0; i < passCount - 1; i++)
            {
                animations.Add(_animLevelGift1[i]);
                images.Add(_imgLevelGiftLineOn1[i]);
            }

            // At passCount 10 the loop above has already added all nine segments (indices 0 to 8),
            // so the gift is picked as the final element instead of a tenth segment.
            if (passCount < 10)
            {
                animations.Add(_animLevelGift1[passCount - 1]);
                images.Add(_imgLevelGiftLineOn1[passCount - 1]);
            }
            else
            {
                giftAnim = _animGift1;
                giftImage = _imgGift1;
            }

            obj.Add(_objGift1);
        }
        else
        {
            // Chapters 2 to 4 each load their own gift sprite; any other chapter keeps whatever
            // sprite the image already holds.
            switch (curChapter)
            {
            case 2:
                _imgGift2.sprite = UtilsTools.LoadSprite("UISprites/Image_Level_Gift_C2");
                break;
            case 3:
                _imgGift2.sprite = UtilsTools.LoadSprite("UISprites/Image_Level_Gift_C3");
                break;
            case 4:
                _imgGift2.sprite = UtilsTools.LoadSprite("UISprites/Image_Level_Gift_C4");
                break;
            default :
                break;
            }
            // Chapter2
            _objGift2.SetActive(true);
            for (int i = 0; i < passCount - 1; i++)
            {
                animations.Add(_animLevelGift2[i]);
                images.Add(_imgLevelGiftLineOn2[i]);
            }
            
            // At passCount 20 the loop has already added all nineteen segments, so the gift is
            // picked instead.
            if (passCount < 20)
            {
                animations.Add(_animLevelGift2[passCount - 1]);
                images.Add(_imgLevelGiftLineOn2[passCount - 1]);
            }
            else
            {
                giftAnim = _animGift2;
                giftImage = _imgGift2;
            }

            obj.Add(_objGift2);
        }

        // PlayQueue runs as a coroutine started on TimerManager rather than on this dialog.
        TimerManager.Instance.StartCoroutine(PlayQueue(animations, images, giftAnim, giftImage, obj.ToArray()));
    }

    /// <summary>
    /// 队列播动画
    /// </summary>
    private IEnumerator PlayQueue(List<Animation> anims, List<Image> images, Animation lastAnim, Image lastImage, GameObject[] gameObjects)
    {
        // The delay between flashes shrinks as more segments light: 9 images gives 0.3 - 0.09 =
        // 0.21 s, 19 images gives 0.11 s. The image and animation lists are built together, so the
        // count also equals the number of flashes.
        float intervalTime = 0.3f - images.Count * 0.01f;        
        foreach (var anim in anims)
        {
            anim.Play(ANIM_FLASH);
            yield return new WaitForSeconds(intervalTime);
        }

        // A null gift means the chapter is unfinished, so the newest segment keeps looping after
        // its flash; otherwise the gift turns white and its clip is queued.
        if (lastAnim == null)
        {            
            anims[anims.Count - 1].PlayQueued(ANIM_LOOP);
        }
        else
        {
            lastImage.color = COLOR_WHITE;
            lastAnim.PlayQueued(ANIM_GIFT);
        }

        // Passes the last flashed segment on so PlayFinish can stop it before hiding.
        TimerManager.Instance.StartCoroutine(PlayFinish(anims[anims.Count - 1], images, lastAnim, lastImage, gameObjects));
        yield return null;
    }

    private IEnumerator PlayFinish(Animation anim, List<Image> images, Animation lastAnim, Image lastImage, GameObject[] gameObjects)
    {
        // Runs the handler 2 s after the final clip is queued, then waits 1 s more before hiding
        // and resetting.
        yield return new WaitForSeconds(2.0f);

        if (onShowHandle != null)
        {
            onShowHandle();
            // Cleared so a later call cannot run the handler again.
            onShowHandle = null;
        }
        yield return new WaitForSeconds(1.0f);

        if (null != anim)
        {
            anim.Stop();
        }

        Hide();
        anim.Stop();
        // Turns off every lit segment, greys and stops the gift, and deactivates the layout, so
        // the next showing starts unlit; AnimOutEnd reactivates the layout it needs.
        foreach (var image in images)
        {
            image.gameObject.SetActive(false);
        }
        if (null != lastImage)
        {
            lastImage.color = COLOR_GREY;
        }
        if (null != lastAnim)
        {
            lastAnim.Stop();
        }
        foreach (var gameObject in gameObjects)
        {
            gameObject.SetActive(false);
        }
    }

    #region Load Static

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();
    }

    #endregion

    /// <summary>
    /// Aftershow
    /// </summary>
    public override void AfterShow()
    {
        // These fields must be set before the intro event fires, because AnimOutEnd reads
        // curChapter and passCount.
        curLevel = GameManager.Instance.CurLevel;
        curChapter = GameManager.Instance.CurLevelContent.Chapter;

        passCount = SaveDataManager.Instance.GetPassLevelPerChapterCounts(LevelContent.LevelTypes.Normal, curChapter);

        unpassCount = SaveDataManager.Instance.GetUnPassLevelPerChapterCounts(LevelContent.LevelTypes.Normal, curChapter);

        // Maps chapter to gift vehicle level: 1 to D, 2 to C, 3 to B, 4 to A; any other chapter
        // keeps E.
        VehicleContent.VehicleLevels vehicleLevel = VehicleContent.VehicleLevels.E;
        switch (curChapter)
        {
        case 1:
            vehicleLevel = VehicleContent.VehicleLevels.D;
            break;
        case 2:
            vehicleLevel = VehicleContent.VehicleLevels.C;
            break;
        case 3:
            vehicleLevel = VehicleContent.VehicleLevels.B;
            break;
        case 4:
            vehicleLevel = VehicleContent.VehicleLevels.A;
            break;
        }

        // The gift vehicle is the smallest content key among NOLIMIT vehicles of that level, cast
        // to the Vehicles enum.
        giftVehicle = (CitySimulation.VehicleManager.Vehicles)ContentManager.Instance.DicVehicleContents.Where(x => x.Value.VehicleLevel == vehicleLevel && x.Value.VehicleType == VehicleContent.VehicleTypes.NOLIMIT).Select(x => x.Key).Min();
        // While levels remain, the tip text includes how many are left and the vehicle name; once
        // none remain, it uses the other text id with only the vehicle name.
        if (unpassCount != 0)
        {
            _txtTxtTips.text = LanguageManager.Instance.GetValueToFormat(1019001, unpassCount.ToString(), CitySimulation.VehicleManager.Instance.DicVehicleData[giftVehicle].VehicleName);
        }
        else
        {
            _txtTxtTips.text = LanguageManager.Instance.GetValueToFormat(1019002, CitySimulation.VehicleManager.Instance.DicVehicleData[giftVehicle].VehicleName);
        }
    }
    #endregion
}
