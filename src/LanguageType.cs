/// <summary>
/// Three languages numbered from 1, not 0: Chinese, English and TraditionalChinese.
/// </summary>
public enum LanguageType
{
    Chinese = 1,
    English = 2,
    TraditionalChinese = 3,
}
