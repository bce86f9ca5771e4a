// Stand-in for Unity's LayerMask: the names of Unity's built-in layers. The project's own layer
// names are not known here, so they answer -1, as an unknown name does in Unity.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(s_builtInLayers, layerName);
        }
    }
}
