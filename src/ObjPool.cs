/*
 * Keeps inactive instances of one Resources prefab for reuse, each wrapped in a BasePoolObj
 * subclass. BuildPool makes a holder GameObject under the pool manager, loads the prefab and
 * optionally starts a timer that trims the pool. GetPoolObj pops a stored wrapper or instantiates
 * a new one, and RecylePoolObj deactivates the wrapper and pushes it back. The release methods
 * destroy stored objects one per TimerManager update rather than all at once, and IsDoingRelease
 * reports that such a pass is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 对象池(非继承自Monobehavior)
/// </summary>
/// <typeparam name="T"></typeparam>
[SerializeField]
public class ObjPool<T> where T : BasePoolObj, new()
{
    /// <summary>
    /// 对象路径
    /// </summary>
    [Header("对象路径")]
    public string Path = string.Empty;//对象池对象的路径
    /// <summary>
    /// 预制体
    /// </summary>
    [Header("预制体")]
    public GameObject Prefab;//对象池的对象

    /// <summary>
    /// 是否初始化
    /// </summary>
    [Header("是否初始化")]
    public bool IsInit;//未初始化 - false 初始化-true

    /// <summary>
    /// 有效的对象栈
    /// </summary>
    [Header("有效的对象栈")]
    public Stack<T> PrefabStrack = new Stack<T>();

    /// <summary>
    /// 对象池自身
    /// </summary>
    public GameObject PoolGo;
    /// <summary>
    /// 对象池的变量
    /// </summary>
    public Transform PoolTran;

    private bool _isDoingRelease = false;
    public bool IsDoingRelease { get { return _isDoingRelease; } }

    /// <summary>
    /// Init must run after _canAutoClear and _autoCleaSpan are set, because it schedules the first
    /// auto-clear from them.
    /// </summary>
    public static ObjPool<T> BuildPool(IPoolManager poolManager, string prefabPath, bool canAutoClear = false, int cacheSize = 10, int autoCleaSpan = 300)
    {
        ObjPool<T> pool = new ObjPool<T>();
        pool.PoolGo = new GameObject("Pool_" + typeof(T).ToString());
        pool.PoolTran = pool.PoolGo.transform;
        pool.PoolTran.SetParent(poolManager.PoolManagerTran);
        pool.Path = prefabPath;
        pool._canAutoClear = canAutoClear;
        pool._cacheSize = cacheSize;
        pool._autoCleaSpan = autoCleaSpan;
        pool.Init();
        pool._isDoingRelease = false;
        return pool;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        Prefab = Resources.Load(Path, typeof(GameObject)) as GameObject;
        if (_canAutoClear)
            DeployAutoClear();
    }
    /// <summary>
    /// 初始化一个新的对象
    /// </summary>
    /// <returns></returns>
    protected virtual T New()
    {
        // The instance stays inactive under the pool holder; neither this nor GetPoolObj activates
        // it, so the caller must activate and place it.
        GameObject go = GameObject.Instantiate(Prefab);
        go.SetActive(false);
        go.transform.SetParent(PoolTran);
        T poolObj = new T();
        poolObj.Init(go);
        poolObj.Reset();
        poolObj.SetUsed(true);
        return poolObj;
    }
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <returns></returns>
    public T GetPoolObj()
    {
        if (PrefabStrack.Count > 0)
        {
            T poolObj = PrefabStrack.Pop();
            // ObjIsNull catches wrappers whose GameObject was destroyed while stored. These are
            // dropped and the next one is tried, recursing until a live one is found or the stack
            // empties and New runs.
            if (!poolObj.ObjIsNull)
            {
                poolObj.Reset();
                poolObj.SetUsed(true);
                return poolObj;
            }
            else
            {
                poolObj.Dispose();
                return GetPoolObj();
            }

        }
        else
            return New();
    }
    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="poolObj"></param>
    public void RecylePoolObj(T poolObj)
    {

        // A wrapper whose object was destroyed is not pushed, so it simply leaves the pool.
        if (poolObj.ObjIsNull)
        {
            return;
        }

        // BeforeRecyle runs while the object is still active and under its current parent.
        poolObj.BeforeRecyle();
        poolObj.Obj.SetActive(false);
        poolObj.Obj.transform.SetParent(PoolTran);
        poolObj.SetUsed(false);
        PrefabStrack.Push(poolObj);
    }

    #region 释放池
    private bool _canAutoClear;
    private int _cacheSize;
    private int _autoCleaSpan;
    public void ReleasePool()
    {
        if (_isDoingRelease)
        {
            return;
        }
        // ReleaseAllObjLogic removes itself from the update event once the stack is empty.
        TimerManager.Instance.UpdateEvent += ReleaseAllObjLogic;
    }
    private int _waitClearNum = 0;
    public void ReleasePool(int count)
    {
        if (_isDoingRelease)
        {
            return;
        }
        _waitClearNum = count;
        TimerManager.Instance.UpdateEvent += ReleaseFixedObjLogic;
    }
    /// <summary>
    /// 销毁所有对象池里的对象
    /// </summary>
    private void ReleaseAllObjLogic()
    {

        if (PrefabStrack.Count > 0)
        {
            // Set on the first pop, so later ReleasePool calls return early until the stack
            // empties.
            _isDoingRelease = true;
            T poolObj = PrefabStrack.Pop();
            poolObj.Dispose();
        }
        else
        {
            TimerManager.Instance.UpdateEvent -= ReleaseAllObjLogic;
            _isDoingRelease = false;
        }
    }
    /// <summary>
    /// 固定数量清理对象池里的对象
    /// </summary>
    private void ReleaseFixedObjLogic()
    {
        // Stops after count removals or at an empty stack, whichever comes first, then
        // unsubscribes.
        if (PrefabStrack.Count > 0 && _waitClearNum > 0)
        {
            _isDoingRelease = true;
            T poolObj = PrefabStrack.Pop();
            poolObj.Dispose();

            _waitClearNum--;
        }
        else
        {
            TimerManager.Instance.UpdateEvent -= ReleaseFixedObjLogic;
            _isDoingRelease = false;
        }
    }
    #endregion

    /// <summary>
    /// 自动清理池
    /// </summary>
    private void AutoClear()
    {
        if (PrefabStrack.Count <= _cacheSize)
        {
            DeployAutoClear();
            return;
        }

        // Trims down to the cache size; e.g. cacheSize 10 with 14 stored gives ReleasePool(4).
        // Objects in use are not counted, since only the stack is checked.
        int count = PrefabStrack.Count - _cacheSize;
        ReleasePool(count);

        DeployAutoClear();
    }

    private void DeployAutoClear()
    {
        // Both paths of AutoClear call this again, so once started the check repeats every
        // _autoCleaSpan units for the pool's life.
        TimerManager.Instance.AddDelayInvoke(_autoCleaSpan, AutoClear);
    }
}
