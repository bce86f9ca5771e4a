/*
 * Tracks one asynchronous prefab load made through a Unity ResourceRequest and exposes its
 * progress and the result as a GameObject. BindCoroutine stores the coroutine driving the load, so
 * that StopLoad can cancel it through ResourcesManager while the request is still unfinished. The
 * completion callback receives a clone supplied by the caller, not the loaded asset itself.
 */
using UnityEngine;

public class AsyncInstantiateGameObjectState
{
    ResourceRequest _request;

    OnAsyncInstantiateCompleteHandle _completeHandle;

    private string _path;

    private Coroutine _asyncInstantiateCoroutine;


    public AsyncInstantiateGameObjectState(string path, ResourceRequest request, OnAsyncInstantiateCompleteHandle completeHandle)
    {
        _path = path;
        _request = request;
        _completeHandle = completeHandle;
    }

    public bool IsDone { get { return _request.isDone; } }
    /// <summary>
    /// Yields null when the loaded asset is not a GameObject, because the cast uses as.
    /// </summary>
    public GameObject Asset { get { return _request.asset as GameObject; } }

    public OnAsyncInstantiateCompleteHandle CompleteHandle
    {
        get { return _completeHandle; }
        set { _completeHandle = value; }
    }
    public void BindCoroutine(Coroutine coroutine)
    {
        _asyncInstantiateCoroutine = coroutine;
    }


    public void InvokeCompleteHandle(GameObject clone)
    {
        if (_completeHandle != null)
        {
            _completeHandle.Invoke(clone);
        }
    }

    public void StopLoad()
    {
        // Nothing is stopped once the request is done or before BindCoroutine has been called.
        if (!IsDone && _asyncInstantiateCoroutine != null)
        {
            ResourcesManager.Instance.StopAsyncLoad(_asyncInstantiateCoroutine);
        }
    }
}
