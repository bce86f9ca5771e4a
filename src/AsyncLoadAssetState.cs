/*
 * Holds the state of one asynchronous Resources load: its path, the ResourceRequest and an
 * optional callback. The caller binds the coroutine that drives the load, so StopLoad can cancel
 * it through ResourcesManager before it completes. InvokeLoadCompleteHandle passes the raw loaded
 * object to the callback without casting it.
 */
using System;
using UnityEngine;

public class AsyncLoadAssetState
{
    string _path;
    OnAsyncLoadAssetCompleteHandle _completeHandle;

    public Coroutine _asyncLoadCoroutine;

    ResourceRequest _request;
    
    public AsyncLoadAssetState(string path, ResourceRequest request, OnAsyncLoadAssetCompleteHandle completeHandle = null)
    {
        _path = path;
        _request = request;
        _completeHandle = completeHandle;
        
    }
    
    public bool IsDone { get { return _request.isDone; } }
    public UnityEngine.Object Asset { get { return _request.asset; } }

    public string Path { get { return _path ;} }

    public void BindCoroutine(Coroutine coroutine)
    {
        _asyncLoadCoroutine = coroutine;
    }

    public void StopLoad()
    {
        if (!IsDone && _asyncLoadCoroutine != null)
        {
            ResourcesManager.Instance.StopAsyncLoad(_asyncLoadCoroutine);
        }
    }

    public void InvokeLoadCompleteHandle()
    {
        // Does nothing when no callback was passed, which is the constructor's default.
        if(_completeHandle != null)
        {
            _completeHandle.Invoke(Asset);
        }
    }


}
