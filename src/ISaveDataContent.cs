/// <summary>
/// Contract for save-data parts that set up their content through InitDataContent.
/// </summary>
public interface ISaveDataContent
{
    void InitDataContent();
}
