/*
 * Per-GameObject registry of SoundData by sound id: BuildBind attaches one loader and registers it
 * with SoundManager, OrderSound loads each id once, and the play, stop, volume and mute calls look
 * entries up by id. Missing ids are ignored by the play and volume calls but throw from the
 * getters. OnDestroy shuts every entry down and hands the loader back to SoundManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundLoader : MonoBehaviour,ISoundLoader
{
    /// <summary>
    /// Id of the last clip played, which SetLerpVolume fades; it stays 0 until Play finds an
    /// ordered id.
    /// </summary>
    private int _curSoundId;
    private Dictionary<int,SoundData> _dicSoundDatas = new Dictionary<int, SoundData>(); 

    public static SoundLoader BuildBind(GameObject root)
    {
        SoundLoader soundLoader = root.GetComponent<SoundLoader>();
        // An existing loader is returned without registering again, so each object is registered
        // once through here.
        if (soundLoader != null) { return soundLoader; }
        soundLoader = root.AddComponent<SoundLoader>();
        
        BaseSinglton<SoundManager>.Instance.RegisterSoundLoader(soundLoader);
        return soundLoader;
    }

    /// <summary>
    /// 订单式加载
    /// </summary>
    /// <param name="id">音装ID</param>
    public void OrderSound(int id)
    {
        // Duplicate orders are skipped so the id keeps its first SoundData.
        if (_dicSoundDatas.ContainsKey(id)) { return; }
        SoundData data = BaseSinglton<SoundManager>.Instance.LoadSound(id,this);
        _dicSoundDatas.Add(id,data);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="id">音装ID</param>
    /// <param name="delay">延迟播放</param>
    public void Play(int id, float delay = 0)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            _curSoundId = id;
            _dicSoundDatas[id].Play(delay);
        }
    }

    public void Stop(int id)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            _dicSoundDatas[id].Stop();
        }
    }

    public void StopAll()
    {
        foreach (var sound in _dicSoundDatas.Values)
        {
            sound.Stop();
        }
    }

    public void LerpStop(int id, float lerpTime = 1.0f)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            _dicSoundDatas[id].LerpStop(lerpTime);
        }
    }

    public void SetVolume(int id, float percent)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            // Scales from the stored base level, e.g. base 0.8 and percent 0.5 give 0.4.
            _dicSoundDatas[id].AudioSource.volume = percent * _dicSoundDatas[id].OriginalVolume;
        }
    }

    public void SetLerpVolume(float percent)
    {
        if (_dicSoundDatas.ContainsKey(_curSoundId))
        {
            // Step size and wait are both half this frame's unscaled delta, e.g. about 0.008 at 60
            // fps.
            _dicSoundDatas[_curSoundId].LerpToVolume(percent, Time.unscaledDeltaTime * 0.5f);
        }
    }

    public void SetSoundMute(bool isMute)
    {
        foreach (SoundData soundData in _dicSoundDatas.Values)
        {
            // Effects and music are muted separately by their SoundType.
            if (soundData.SoundType == SoundType.Sound)
            {
                soundData.AudioSource.mute = isMute;
            }
        }
    }

    public void SetMusicMute(bool isMute)
    {
        foreach (SoundData soundData in _dicSoundDatas.Values)
        {
            if (soundData.SoundType == SoundType.Music)
            {
                soundData.AudioSource.mute = isMute;
            }
        }
    }

    public AudioSource GetAudioSource(int id)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            return _dicSoundDatas[id].AudioSource;
        }
        throw new Exception("音效数据中找不到id:" + id + "的条目");
    }

    public SoundData GetSoundData(int id)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            return _dicSoundDatas[id];
        }
        throw new Exception("音效数据中找不到id:" + id + "的条目");
    }

    private void OnDestroy()
    {
        foreach (SoundData data in _dicSoundDatas.Values)
        {
            data.WhenLoaderDestroy();
        }
        // Recycling happens after every entry has dropped its handlers and stopped.
        BaseSinglton<SoundManager>.Instance.RecycleSoundLoader(this);
    }

    public void LoaderDestroy()
    {
        
    }

    public void ClearSoundData(int soundId)
    {
        if (!_dicSoundDatas.ContainsKey(soundId)) { return; }
        SoundData data = _dicSoundDatas[soundId];
        data.WhenLoaderDestroy();
        _dicSoundDatas.Remove(soundId);
        // Only the AudioSource component is destroyed; its GameObject remains.
        Destroy(data.AudioSource);
    }
}
