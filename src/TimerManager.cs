using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Ticks and coroutines for plain classes (dialogs, sounds, pools); kept across scene loads.
/// </summary>
public class TimerManager : BaseSinglton<TimerManager>
{
    public event Action UpdateEvent;
    public event Action FixedUpdateEvent;

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (UpdateEvent != null)
        {
            UpdateEvent();
        }
    }

    private void FixedUpdate()
    {
        if (FixedUpdateEvent != null)
        {
            FixedUpdateEvent();
        }
    }

    /// <summary>
    /// Calls callBack once, delay seconds of game time from now.
    /// </summary>
    public void AddDelayInvoke(float delay, Action callBack)
    {
        StartCoroutine(DelayInvoke(delay, callBack));
    }

    private IEnumerator DelayInvoke(float delay, Action callBack)
    {
        yield return new WaitForSeconds(delay);
        callBack();
    }
}
