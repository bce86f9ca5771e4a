/*
 * Lazily created MonoBehaviour singleton: the first read of Instance makes a new GameObject, adds
 * a T component to it and calls Init. Derived classes override Init and Build.
 */
using UnityEngine;

public class BaseSinglton<T> : MonoBehaviour, IBaseSinglton where T : BaseSinglton<T>
{
    private static T _instance = null;
    private static readonly object _lock = new object();



    #region Builds

    /// <summary>
    /// æ— éœ€æ‰‹åŠ¨put
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock so that a thread that waited does not create a
                    // second object.
                    if (_instance == null)
                    {
                        GameObject newGameObj = new GameObject("(Singlton)" + typeof(T));
                        _instance = newGameObj.AddComponent<T>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    public virtual void Init()
    {

    }


    public virtual void Build()
    {

    }

    #endregion
}
