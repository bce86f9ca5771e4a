/*
 * Base for pooled wrappers: it holds one GameObject and a used flag that ObjPool sets on take and
 * return, subclasses supply Reset, BeforeRecyle and CallPoolRecyle, and Dispose destroys the
 * wrapped object.
 */
using UnityEngine;

[SerializeField]
public abstract class BasePoolObj : IPoolObj
{

    protected GameObject _obj;
    /// <summary>
    /// 当前对象是否已经被使用
    /// </summary>
    private bool _isUsed;

    public virtual void Init(GameObject obj)
    {
        _obj = obj;
        _isUsed = false;
    }

    /// <summary>
    /// Unity's overloaded == also makes this true once the GameObject has been destroyed elsewhere,
    /// and ObjPool relies on that.
    /// </summary>
    public bool ObjIsNull { get { return _obj == null; } }
    public GameObject Obj
    {
        get
        {
            return _obj;
        }

    }

    public bool IsUsed { get { return _isUsed; } }

    public void SetUsed(bool isUsed)
    {
        _isUsed = isUsed;
    }

    public abstract void Reset();


    public abstract void BeforeRecyle();

    public abstract void CallPoolRecyle();

    public virtual void Dispose()
    {
        if (_obj != null)
        {
            GameObject.Destroy(_obj);
        }
    }

}
