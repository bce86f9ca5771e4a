/*
 * Wraps one AudioSource with its base volume and runs two kinds of change on it: a fade-to-stop
 * driven by TimerManager's per-frame UpdateEvent, and a stepwise volume change driven by a
 * coroutine on TimerManager. Play and Stop cancel a running fade-to-stop first, and the
 * loader-destroy path cancels both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundData {

    private AudioSource _audioSource;
    private SoundType _soundType;
    /// <summary>
    /// Reference level for Play and for percentage volume targets; it is never changed after
    /// construction.
    /// </summary>
    private float _originalVolume;
    private float _lerpStopCutVolumeSpeed;
    private Coroutine _coroutineLerp;
    /// <summary>
    /// True while LerpStopLogic is subscribed; lets Play and Stop cancel the fade and makes
    /// repeated LerpStop calls no-ops.
    /// </summary>
    private bool _isStopping;

    public SoundData(AudioSource audioSource,SoundType soundType,float originalVolume)
    {
        _audioSource = audioSource;
        _soundType = soundType;
        _originalVolume = originalVolume;
    }

    public AudioSource AudioSource{get { return _audioSource; }}
    public SoundType SoundType { get { return _soundType; } }
    public float OriginalVolume { get { return _originalVolume; } }
    public bool IsStopping { get { return _isStopping; } }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="delay">延迟时间</param>
    public void Play(float delay)
    {
        if (_isStopping)
        {
            InterruptLerpStop();
        }
        // Volume is restored because a fade may have left it lowered or at 0.
        _audioSource.volume = OriginalVolume;
        _audioSource.PlayDelayed(delay);
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public void Stop()
    {
        if (_isStopping)
        {
            InterruptLerpStop();
        }
        _audioSource.Stop();
    }

    /// <summary>
    /// 逐渐停止音效
    /// </summary>
    /// <param name="lerpTime"></param>
    public void LerpStop(float lerpTime)
    {
        if (_isStopping)
        {
            return;
        }
        // Rate is current volume per second of lerpTime, e.g. 0.8 over 1 s drops 0.8 per second
        // and reaches 0 after about 1 s.
        _lerpStopCutVolumeSpeed = _audioSource.volume / lerpTime;
        _isStopping = true;
        // Removing before adding ensures the handler is attached only once.
        TimerManager.Instance.UpdateEvent -= LerpStopLogic;
        TimerManager.Instance.UpdateEvent += LerpStopLogic;
    }

    /// <summary>
    /// 逐渐停止音效的控制逻辑
    /// </summary>
    private void LerpStopLogic()
    {
        _audioSource.volume -= Time.deltaTime * _lerpStopCutVolumeSpeed;
        // A muted source also ends the fade immediately, without waiting for the volume to run
        // out.
        if (_audioSource.volume <= 0 || _audioSource.mute == true)
        {
            _audioSource.volume = 0;
            CompleteLerpStop();
        }
    }

    private void InterruptLerpStop()
    {
        CompleteLerpStop();
    }
    private void CompleteLerpStop()
    {
        TimerManager.Instance.UpdateEvent -= LerpStopLogic;
        // The flag is cleared before Stop so that Stop does not call back into InterruptLerpStop.
        _isStopping = false;
        Stop();
    }

    /// <summary>
    /// 逐渐调整音量
    /// </summary>
    /// <param name="percent"></param>
    /// <param name="speed"></param>
    public void LerpToVolume(float percent, float speed)
    {
        float lerpVolume = OriginalVolume * percent;
        // Direction is fixed at start, so the loop ends on the first step that reaches or crosses
        // the target.
        bool isIncrease = lerpVolume > _audioSource.volume ? true : false;
        if (_coroutineLerp != null)
        {
            TimerManager.Instance.StopCoroutine(_coroutineLerp);
        }
        _coroutineLerp = TimerManager.Instance.StartCoroutine(LerpToVolumeLogic(lerpVolume, isIncrease, speed));
    }

    /// <summary>
    /// 真正执行逐渐调整音量逻辑
    /// </summary>
    /// <param name="lerpVolume"></param>
    /// <param name="isIncrease"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    private IEnumerator LerpToVolumeLogic(float lerpVolume, bool isIncrease, float speed)
    {
        while (true)
        {
            // Each step waits speed seconds of real time and moves volume by the same amount;
            // speed 0.008 from 1.0 to 0.5 takes about 63 steps.
            yield return new WaitForSecondsRealtime(speed);
            if (isIncrease)
            {
                _audioSource.volume += speed;
                if (_audioSource.volume >= lerpVolume)
                {
                    break;
                }
            }
            else
            {
                _audioSource.volume -= speed;
                if (_audioSource.volume <= lerpVolume)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Detaches from TimerManager's update event, stops a volume fade and stops the source.
    /// </summary>
    public void WhenLoaderDestroy()
    {
        if (_coroutineLerp != null)
        {
            TimerManager.Instance.StopCoroutine(_coroutineLerp);
        }
        InterruptLerpStop();
    }
}
