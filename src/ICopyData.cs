/// <summary>
/// Contract for copying data from a given object of type Tparent.
/// </summary>
public interface ICopyData<Tparent>
{
    void CopyData(Tparent parent);
}
