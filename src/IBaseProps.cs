/// <summary>
/// Declares a single parameterless, void Use operation that every implementer must provide.
/// </summary>
public interface IBaseProps {
    void Use();
}
