/*
 * Contract that exposes one read-only Transform, named PoolManagerTran.
 */
using UnityEngine;

public interface IPoolManager
{
    Transform PoolManagerTran
    {
        get;
    }
}
