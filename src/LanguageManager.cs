using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the "Language" table: one row per text id, then one column per LanguageType
/// (column 1 Chinese, 2 English, 3 TraditionalChinese).
/// </summary>
public class LanguageManager
{
    private const string LanguageTypeKey = "LanguageType";

    private static LanguageManager _instance = null;
    private static readonly object _lock = new object();

    private Dictionary<int, List<string>> _dicTexts = new Dictionary<int, List<string>>();

    /// <summary>
    /// Raised by ChangeLanguageType, so that open dialogs load their texts again.
    /// </summary>
    public event OnValueChangeEventHandle OnLanguageChangeEvent;

    /// <summary>
    /// The first access reads the table and the language kept in PlayerPrefs.
    /// </summary>
    public static LanguageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new LanguageManager();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    public LanguageType CurLanguageType { get; private set; }

    /// <summary>
    /// The number of languages, which is also the last LanguageType value.
    /// </summary>
    public int LanguageTotalNums
    {
        get { return Enum.GetValues(typeof(LanguageType)).Length; }
    }

    private void Init()
    {
        // Until the first launch picks one from the country, English is used.
        CurLanguageType = (LanguageType)PlayerPrefs.GetInt(LanguageTypeKey, (int)LanguageType.English);
        foreach (List<string> rowData in ContentTools.ReadRows(UseTextAssets.DicTextAssets["Language"].text))
        {
            _dicTexts.Add(int.Parse(rowData[0]), rowData);
        }
    }

    /// <summary>
    /// The text of the id in the current language. An id missing from the table throws.
    /// </summary>
    public string GetValue(int id)
    {
        return _dicTexts[id][(int)CurLanguageType];
    }

    /// <summary>
    /// The text with {0}, {1}, ... replaced by the arguments.
    /// </summary>
    public string GetValueToFormat(int id, params string[] args)
    {
        return string.Format(GetValue(id), args);
    }

    /// <summary>
    /// Switches and keeps the language, then tells the listeners.
    /// </summary>
    public void ChangeLanguageType(LanguageType languageType)
    {
        CurLanguageType = languageType;
        PlayerPrefs.SetInt(LanguageTypeKey, (int)languageType);
        PlayerPrefs.Save();
        if (OnLanguageChangeEvent != null)
        {
            OnLanguageChangeEvent();
        }
    }
}
