// Stand-in for Odin Inspector's InfoMessageType: the kind of an InfoBox.
namespace Sirenix.OdinInspector
{
    public enum InfoMessageType
    {
        Error,
    }
}
