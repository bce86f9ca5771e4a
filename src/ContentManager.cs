using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the content tables that UseTextAssets registers. Each table becomes one row object per
/// line, keyed by its Id in file order, so ElementAt and First follow the order of the file.
/// </summary>
public class ContentManager
{
    private static ContentManager _instance = null;
    private static readonly object _lock = new object();

    public Dictionary<int, SoundContent> DicSoundContents;
    public Dictionary<int, FxConfigContent> DicFxConfigContents;
    public Dictionary<int, VehicleContent> DicVehicleContents;
    public Dictionary<int, LevelContent> DicLevelContents;
    public Dictionary<int, InteriorContent> DicInteriorContents;
    public Dictionary<int, TaskContent> DicTaskContents;
    public Dictionary<int, RechargeContent> DicRechargeContents;
    public Dictionary<int, SignInContent> DicSignInContents;

    /// <summary>
    /// The first access reads every table, so UseTextAssets must have registered them by then.
    /// The manager is published only once all its tables are read: reading the Level table can
    /// start GameConfig's static initialisers, which come back here, and such a call reads a
    /// complete set of its own instead of a half-filled one.
    /// </summary>
    public static ContentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        ContentManager manager = new ContentManager();
                        manager.Init();
                        _instance = manager;
                    }
                }
            }
            return _instance;
        }
    }

    private void Init()
    {
        DicSoundContents = LoadContents<SoundContent>("Sound");
        DicFxConfigContents = LoadContents<FxConfigContent>("Fx");
        DicVehicleContents = LoadContents<VehicleContent>("Vehicle");
        DicLevelContents = LoadContents<LevelContent>("Level");
        DicInteriorContents = LoadContents<InteriorContent>("Interior");
        DicTaskContents = LoadContents<TaskContent>("DailyTask");
        DicRechargeContents = LoadContents<RechargeContent>("Recharge");
        DicSignInContents = LoadContents<SignInContent>("SignIn");
    }

    /// <summary>
    /// 字典转列表
    /// </summary>
    public List<T> DataToList<T>(Dictionary<int, T> dic)
    {
        return dic.Values.ToList();
    }

    /// <summary>
    /// Parses every row of the named table through its FormatTxtData. A repeated Id throws.
    /// </summary>
    private Dictionary<int, T> LoadContents<T>(string name) where T : BaseContent, new()
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        foreach (List<string> rowData in ContentTools.ReadRows(UseTextAssets.DicTextAssets[name].text))
        {
            T content = new T();
            content.FormatTxtData(rowData);
            dic.Add(content.Id, content);
        }
        return dic;
    }
}
