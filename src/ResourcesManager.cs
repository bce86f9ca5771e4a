/*
 * Starts a Resources.LoadAsync request, wraps it in a state object, and runs a coroutine that
 * checks the state's IsDone once per frame before either instantiating an inactive clone for the
 * handler or calling the load handler. Each public method hands the coroutine to the state through
 * BindCoroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 基础组件资源加载类
/// </summary>
public class ResourcesManager : BaseSinglton<ResourcesManager>
{
    //构造
    public ResourcesManager() { }

    /// <summary>
    /// 异步加载资源并完成实例化
    /// （让Unity协程负责）
    /// </summary>
    public AsyncInstantiateGameObjectState AsyncInstantiateGameObject(string path, OnAsyncInstantiateCompleteHandle completeHandle = null)
    {
        var request = Resources.LoadAsync(path);
        var state = new AsyncInstantiateGameObjectState(path, request, completeHandle);
        // The state is built before the coroutine starts, so the first IsDone check already has
        // its request.
        var coroutine = StartCoroutine(IeAsyncInstantiateGameObject(state));
        state.BindCoroutine(coroutine);
        return state;
    }
    IEnumerator IeAsyncInstantiateGameObject(AsyncInstantiateGameObjectState state)
    {
        while (!state.IsDone)
        {
            // Waits one frame between IsDone checks.
            yield return null;
        }

        var clone = Object.Instantiate(state.Asset);
        //规范处理
        clone.SetActive(false);
        state.InvokeCompleteHandle(clone);
    }
    /// <summary>
    /// 异步加载资源
    /// （让Unity协程负责）
    /// </summary>
    public AsyncLoadAssetState AsyncLoadAsset(string path, OnAsyncLoadAssetCompleteHandle completeHandle)
    {
        //异步加载对象 当可以进行加载时调用completeHandle
        var request = Resources.LoadAsync(path);
        var state = new AsyncLoadAssetState(path, request, completeHandle);
        var coroutine = StartCoroutine(IeAsyncLoadAsset(state));
        state.BindCoroutine(coroutine);
        return state;
    }
    IEnumerator IeAsyncLoadAsset(AsyncLoadAssetState state)
    {
        while (!state.IsDone)
        {
            yield return null;
        }
        state.InvokeLoadCompleteHandle();
    }
    /// <summary>
    /// 提供一个停止资源的加载的方法
    /// </summary>
    public void StopAsyncLoad(Coroutine coroutine)
    {
        // Once stopped, the poll loop ends and the completion handler is never called.
        StopCoroutine(coroutine);
    }
}
