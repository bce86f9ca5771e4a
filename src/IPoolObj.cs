/*
 * Contract for a pooled object: it wraps a GameObject, reports whether it is in use, and has hooks
 * for init, reset, recycling and disposal.
 */
using UnityEngine;

public interface IPoolObj
{
    GameObject Obj
    {
        get;
    }

    bool IsUsed
    {
        get;
    }

    void Init(GameObject obj);

    void Reset();

    void BeforeRecyle();

    void CallPoolRecyle();

    void Dispose();
}
