using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sound;
using UnityEngine;

/// <summary>
/// Static helpers shared by the game: table look-ups, cell parsing, resource loading, pausing and
/// time formatting.
/// </summary>
public static class UtilsTools
{
    #region Content

    public static LevelContent FindLevelContent(int levelId)
    {
        return ContentManager.Instance.DicLevelContents[levelId];
    }

    public static VehicleContent FindVehicleContent(int vehicleId)
    {
        return ContentManager.Instance.DicVehicleContents[vehicleId];
    }

    /// <summary>
    /// The highest chapter of the type that holds an unlocked level, or 1 when none is unlocked.
    /// </summary>
    public static int MaxUnlockChapter(LevelContent.LevelTypes levelType)
    {
        List<int> chapters = SaveDataManager.Instance.Data.LevelDatas
            .Where(x => x.Value.IsUnlock && FindLevelContent(x.Key).LevelType == levelType)
            .Select(x => FindLevelContent(x.Key).Chapter)
            .ToList();
        return chapters.Count == 0 ? 1 : chapters.Max();
    }

    /// <summary>
    /// The last (highest) level id of the type.
    /// </summary>
    public static int MaxLevel(LevelContent.LevelTypes levelType)
    {
        return ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == levelType).Max(x => x.Key);
    }

    /// <summary>
    /// The last normal level id of each chapter that a next chapter follows, in chapter order.
    /// </summary>
    public static List<int> FindLastNormalLevelPerChapter()
    {
        return ContentManager.Instance.DicLevelContents
            .Where(x => x.Value.LevelType == LevelContent.LevelTypes.Normal)
            .GroupBy(x => x.Value.Chapter)
            .OrderBy(g => g.Key)
            .Select(g => g.Max(x => x.Key))
            .Where(id => id != MaxLevel(LevelContent.LevelTypes.Normal))
            .ToList();
    }

    public static string SelectVehicleLevelImgPath(VehicleContent.VehicleLevels level)
    {
        switch (level)
        {
            case VehicleContent.VehicleLevels.A:
                return AssetsPath.IMG_VEHICLE_LEVEL_A;
            case VehicleContent.VehicleLevels.B:
                return AssetsPath.IMG_VEHICLE_LEVEL_B;
            case VehicleContent.VehicleLevels.C:
                return AssetsPath.IMG_VEHICLE_LEVEL_C;
            case VehicleContent.VehicleLevels.D:
                return AssetsPath.IMG_VEHICLE_LEVEL_D;
            case VehicleContent.VehicleLevels.E:
                return AssetsPath.IMG_VEHICLE_LEVEL_E;
            case VehicleContent.VehicleLevels.S:
                return AssetsPath.IMG_VEHICLE_LEVEL_S;
            default:
                // Especial and None have no badge.
                return string.Empty;
        }
    }

    #endregion

    #region Cell parsing

    /// <summary>
    /// Splits a table cell on sign; an empty cell gives an empty list.
    /// </summary>
    public static List<string> GetDatasFromSign(string str, string sign)
    {
        return str.Split(new string[] { sign }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    public static List<int> GetIntDatasFromSign(string str, string sign)
    {
        return GetDatasFromSign(str, sign).Select(int.Parse).ToList();
    }

    public static List<float> GetFloatDatasFromSign(string str, string sign)
    {
        return GetDatasFromSign(str, sign).Select(value => float.Parse(value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
    }

    /// <summary>
    /// Parses an enum name or number.
    /// </summary>
    public static T ReturnEnumType<T>(string str)
    {
        return (T)Enum.Parse(typeof(T), str);
    }

    #endregion

    #region Resources

    /// <summary>
    /// Instantiates the prefab at a Resources path.
    /// </summary>
    public static GameObject LoadGameObject(string path)
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
    }

    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static RenderTexture LoadRenderTexture(string path)
    {
        return Resources.Load<RenderTexture>(path);
    }

    #endregion

    #region Game state

    public static void PauseGame()
    {
        Time.timeScale = 0;
    }

    public static void ResumeGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Lowers the music while a secondary window is open.
    /// </summary>
    public static void SetBgmVolumeWhenPopSecondaryWin()
    {
        BaseSinglton<BgmSounds>.Instance.SetVolumn(0.3f);
    }

    /// <summary>
    /// Brings the music back to full volume when the secondary window closes.
    /// </summary>
    public static void SetBgmVolumeWhenCloseSecondaryWin()
    {
        BaseSinglton<BgmSounds>.Instance.SetVolumn(1f);
    }

    /// <summary>
    /// Plays a clip in unscaled time, so it also runs while the game is paused, then calls
    /// onComplete (which may be null).
    /// </summary>
    public static IEnumerator AnimPlayWhenGamePause(Animation anim, string clipName, float speed, Action onComplete)
    {
        AnimationState state = anim[clipName];
        float originalSpeed = state.speed;
        anim.Play(clipName);
        // The clip's own speed is held at 0 so that only the time set below moves it.
        state.speed = 0;
        float time = 0;
        while (time < state.length)
        {
            yield return null;
            time += Time.unscaledDeltaTime * speed;
            state.time = Mathf.Min(time, state.length);
        }
        state.speed = originalSpeed;
        if (onComplete != null)
        {
            onComplete();
        }
    }

    #endregion

    #region Time

    /// <summary>
    /// Whole seconds from one time to another, negative when to is earlier.
    /// </summary>
    public static int CalculTimeSpanSec(DateTime from, DateTime to)
    {
        return (int)(to - from).TotalSeconds;
    }

    /// <summary>
    /// Calendar days from start to end, negative when end is earlier.
    /// </summary>
    public static int CalculTimeSpanDay(DateTime start, DateTime end)
    {
        return (end.Date - start.Date).Days;
    }

    /// <summary>
    /// Unix time in seconds; a time of unspecified kind counts as local.
    /// </summary>
    public static long ConvertDateTimeToTimeStamp(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// The local time of a Unix time in seconds.
    /// </summary>
    public static DateTime TimeSpanToDateTime(int timeStampSec)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timeStampSec).LocalDateTime;
    }

    public static bool IsSameDay(this DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// Seconds as mm:ss, with hundredths (mm:ss.ff) when showHundredths is set. With showDay the
    /// time is split into days and hours first: d:hh:mm:ss.
    /// </summary>
    public static string TimeToStringFormat(float time, bool showHundredths = false, bool showDay = false)
    {
        int totalSec = (int)time;
        string text;
        if (showDay)
        {
            text = string.Format("{0}:{1:00}:{2:00}:{3:00}", totalSec / 86400, totalSec % 86400 / 3600, totalSec % 3600 / 60, totalSec % 60);
        }
        else
        {
            text = string.Format("{0:00}:{1:00}", totalSec / 60, totalSec % 60);
        }
        if (showHundredths)
        {
            text += string.Format(".{0:00}", (int)((time - totalSec) * 100));
        }
        return text;
    }

    /// <summary>
    /// Vehicle speed in m/s as shown on the dashboard, in km/h.
    /// </summary>
    public static float FormatSpeed(float speed)
    {
        return Mathf.Abs(speed) * 3.6f;
    }

    #endregion

    #region Camera and vectors

    /// <summary>
    /// The camera renders exactly the given layers.
    /// </summary>
    public static void SetCameraCullingMask(Camera camera, int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers)
        {
            mask |= 1 << layer;
        }
        camera.cullingMask = mask;
    }

    /// <summary>
    /// Signed angle in degrees that turns from onto to about axis, as Transform.RotateAround takes
    /// it; both vectors are first flattened onto the plane of the axis.
    /// </summary>
    public static float Vector3AngleFormTo(Vector3 from, Vector3 to, Vector3 axis)
    {
        Vector3 flatFrom = Vector3.ProjectOnPlane(from, axis);
        Vector3 flatTo = Vector3.ProjectOnPlane(to, axis);
        float sin = Vector3.Dot(axis.normalized, Vector3.Cross(flatFrom, flatTo));
        float cos = Vector3.Dot(flatFrom, flatTo);
        return Mathf.Atan2(sin, cos) * Mathf.Rad2Deg;
    }

    #endregion
}
