// Stand-in for Unity's AndroidJavaObject: the device's Java side is absent here, so every call does nothing
// and answers the default of its type (false, 0, null); one asking for an AndroidJavaObject gets another
// such object. Only HasVideo answers true when the start says a rewarded video is loaded.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Set by the start (Host.SetVideoLoaded): HasVideo answers this.</summary>
        internal static bool _videoLoaded;

        internal AndroidJavaObject()
        {
        }

        /// <summary>Calls nothing.</summary>
        public void Call(string methodName, params object[] args)
        {
        }

        /// <summary>Calls nothing; answers HasVideo with whether a video is loaded, all else with the default of T.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "HasVideo")
            {
                return (T)(object)_videoLoaded;
            }
            return Answer<T>();
        }

        /// <summary>Reads nothing and answers the default of T.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>();
        }

        private static T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }
}
