/*
 * Pools particle effects by config id. Each id maps to a list of FxObject clones of a Resources
 * prefab, parented under a lazily created singleton that survives scene loads. Play first reuses
 * an idle instance. If none is idle, it grows the pool when the config allows expansion or the
 * pool is below MaxCount; otherwise it takes over the instance with the largest PlayTime. Config
 * lookups go through ContentManager and throw for an unknown id, and an FxObject being destroyed
 * calls back so its list drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效管理器
/// </summary>
public class FxControlManager : MonoBehaviour
{
    private bool _isInit;
    private static FxControlManager _instance = null;
    private static readonly object _lock = new object();
    private Dictionary<int, List<FxObject>> _dicFxObjects = new Dictionary<int, List<FxObject>>();

    public static FxControlManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two callers that both saw null from each creating an object.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        var _singletonObj = new GameObject("(Singleton)FxControlManager");
                        // DontDestroyOnLoad keeps the singleton, and every pooled effect parented
                        // under it, alive across scene changes.
                        DontDestroyOnLoad(_singletonObj);
                        _instance = _singletonObj.AddComponent<FxControlManager>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    ///  初始化
    /// </summary>
    public void Init()
    {
    }

    private FxObject CreateFxObject(int id)
    {
        var info = FindContent(id);
        var fxObject = ResourcesLoadFxObject(info.Path);
        fxObject.Init(info);
        return fxObject;
    }

    private FxObject ResourcesLoadFxObject(string path)
    {
        // Every call loads and clones the prefab. The clone gets a fresh FxObject component and
        // starts inactive under the manager.
        var obj = UnityEngine.Object.Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
        var fxObject = obj.AddComponent<FxObject>();
        obj.transform.SetParent(transform);
        obj.SetActive(false);
        return fxObject;
    }

    public void OrderFx(int id, int count = 1)
    {
        // Prewarms up to MaxCount. With MaxCount 3, one existing instance and count 5, two
        // instances are created and the loop returns on its third pass.
        for (int i = 0; i < count; i++)
        {
            if (!_dicFxObjects.ContainsKey(id))
            {
                var fxObjects = new List<FxObject>();
                _dicFxObjects.Add(id, fxObjects);
            }
            if (_dicFxObjects[id].Count < FindContent(id).MaxCount)
            {
                var obj = CreateFxObject(id);
                _dicFxObjects[id].Add(obj);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// 使用世界坐标点播放特效
    /// </summary>
    /// <param name="id"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public FxObject PlayFx(int id, Vector3 worldPos)
    {
        return Play(id, worldPos, FxPlayMode.WorldPos, null);
    }

    /// <summary>
    /// 使用父组件的局部坐标点播放特效
    /// </summary>
    /// <param name="id"></param>
    /// <param name="father"></param>
    /// <param name="localPos"></param>
    /// <returns></returns>
    public FxObject PlayFx(int id, Transform father, Vector3 localPos)
    {
        return Play(id, localPos, FxPlayMode.LocalPos, father);
    }

    public void ClearFxObjects(int id)
    {
        if (_dicFxObjects.ContainsKey(id))
        {
            for (int i = 0; i < _dicFxObjects[id].Count; i++)
            {
                Destroy(_dicFxObjects[id][i].gameObject);
            }
            _dicFxObjects[id].Clear();
        }
    }
    private FxObject Play(int id, Vector3 pos, FxPlayMode fxPlayMode, Transform father)
    {
        if (!_dicFxObjects.ContainsKey(id))
        {
            var fxObjects = new List<FxObject>();
            _dicFxObjects.Add(id, fxObjects);
        }
        //判断字典列表里是否还有可以用的特效
        for (int i = 0; i < _dicFxObjects[id].Count; i++)
        {
            //如果可用则播放,返回
            if (!_dicFxObjects[id][i].IsInUse)
            {
                Play(_dicFxObjects[id][i], pos, father, fxPlayMode);
                return _dicFxObjects[id][i];
            }
        }
        // Expansion is checked before MaxCount, so an expandable id grows past MaxCount whenever
        // every instance is busy.
        if (FindContent(id).CanExpand)//字典里都不可用，再看是否允许拓展，允许就添加一个特效
        {
            var fxObject = CreateFxObject(id);
            _dicFxObjects[id].Add(fxObject);
            Play(fxObject, pos, father, fxPlayMode);
            return fxObject;
        }
        if (_dicFxObjects[id].Count < FindContent(id).MaxCount)//字典存在的数量小于最大数量则添加一个特效
        {
            var fxObject = CreateFxObject(id);
            _dicFxObjects[id].Add(fxObject);
            Play(fxObject, pos, father, fxPlayMode);
            return fxObject;
        }
        //都不能拓展的情况下替换最早生成的特效来播放
        var indexMax = 0;
        var timeMax = 0f;
        for (int i = 0; i < _dicFxObjects[id].Count; i++)
        {
            if (_dicFxObjects[id][i].PlayTime > timeMax)
            {
                indexMax = i;
                timeMax = _dicFxObjects[id][i].PlayTime;
            }
        }
        // Recycling stops the particles and reparents the instance to the manager before it plays
        // again at the new position.
        RecycleFxObject(_dicFxObjects[id][indexMax]);
        Play(_dicFxObjects[id][indexMax], pos, father, fxPlayMode);
        return _dicFxObjects[id][indexMax];
    }

    private void Play(FxObject fxObject, Vector3 pos, Transform father, FxPlayMode fxPlayMode)
    {
        switch (fxPlayMode)
        {
            case FxPlayMode.WorldPos:
                fxObject.PlayInWorldPos(pos);
                break;
            case FxPlayMode.LocalPos:
                fxObject.PlayInLoaclPos(father, pos);
                break;
        }
    }

    /// <summary>
    /// 回收特效对象
    /// </summary>
    /// <param name="fxObject"></param>
    public void RecycleFxObject(FxObject fxObject)
    {
        fxObject.RecycleFxObject();
        // Reparenting undoes the SetParent of a local-position play, so the idle instance no
        // longer follows its previous father.
        fxObject.transform.SetParent(transform);
    }
    /// <summary>
    /// FxObject脚本被移除时调用销毁字典里的此特效
    /// </summary>
    /// <param name="fxObject"></param>
    public void FxObjectBeenDestroy(FxObject fxObject)
    {
        // The ID comes from FxObject.Init; an id with no list is ignored.
        if (!_dicFxObjects.ContainsKey(fxObject.ID)) return;
        _dicFxObjects[fxObject.ID].Remove(fxObject);
    }

    /// <summary>
    /// 从配置信息找到特效信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private FxConfigContent FindContent(int id)
    {
        if (ContentManager.Instance.DicFxConfigContents.ContainsKey(id))
        {
            return ContentManager.Instance.DicFxConfigContents[id];
        }
        else
        {
            throw new Exception("字典找不到" + id + "的特效配置");
        }
    }
}
