// Stand-in for Unity's CameraClearFlags: kept on the camera only.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }
}
