// Stand-in for Unity's AndroidJavaClass: a Java class of the device, which is absent here; it answers like
// AndroidJavaObject (nothing is called).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
