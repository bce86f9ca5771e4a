using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the AudioSources of the sound table and keeps every live SoundLoader, so that the
/// sound and music switches reach all of them.
/// </summary>
public class SoundManager : BaseSinglton<SoundManager>
{
    private List<ISoundLoader> _listSoundLoaders = new List<ISoundLoader>();

    public override void Init()
    {
        base.Init();
        // Loaders live in both scenes, so the manager is kept across scene loads.
        DontDestroyOnLoad(gameObject);
        PlayerPrefsTools.ChangeSoundSwitchEvent += OnSoundSwitchChange;
        PlayerPrefsTools.ChangeMusicSwitchEvent += OnMusicSwitchChange;
    }

    public void RegisterSoundLoader(SoundLoader loader)
    {
        _listSoundLoaders.Add(loader);
    }

    public void RecycleSoundLoader(SoundLoader loader)
    {
        _listSoundLoaders.Remove(loader);
    }

    /// <summary>
    /// Adds an AudioSource set up from the sound row to the loader's object, muted when its
    /// switch is off.
    /// </summary>
    public SoundData LoadSound(int id, SoundLoader loader)
    {
        SoundContent content = ContentManager.Instance.DicSoundContents[id];
        AudioSource audioSource = loader.gameObject.AddComponent<AudioSource>();
        audioSource.clip = Resources.Load<AudioClip>(content.AudioPath);
        audioSource.playOnAwake = content.IsPlayAwake;
        audioSource.loop = content.IsLoop;
        audioSource.volume = content.Volume;
        audioSource.spatialBlend = content.SpatialBlend;
        audioSource.minDistance = content.MinDis;
        audioSource.maxDistance = content.MaxDis;
        if (content.SoundType == SoundType.Sound)
        {
            audioSource.mute = !PlayerPrefsTools.SoundSwitchIsOn;
        }
        else if (content.SoundType == SoundType.Music)
        {
            audioSource.mute = !PlayerPrefsTools.MusicSwitchIsOn;
        }
        return new SoundData(audioSource, content.SoundType, content.Volume);
    }

    private void OnSoundSwitchChange()
    {
        foreach (ISoundLoader loader in _listSoundLoaders)
        {
            loader.SetSoundMute(!PlayerPrefsTools.SoundSwitchIsOn);
        }
    }

    private void OnMusicSwitchChange()
    {
        foreach (ISoundLoader loader in _listSoundLoaders)
        {
            loader.SetMusicMute(!PlayerPrefsTools.MusicSwitchIsOn);
        }
    }
}
