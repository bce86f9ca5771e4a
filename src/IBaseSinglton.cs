/// <summary>
/// Init runs once when the singleton is first built; Build sets it up for use.
/// </summary>
public interface IBaseSinglton
{
    void Init();

    void Build();
}
