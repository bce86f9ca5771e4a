using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds events to an Animation's clips from code. Each event calls back through this component,
/// which sits on the Animation's object.
/// </summary>
public class AnimationEventLoader : MonoBehaviour
{
    private const string EVENT_FUNCTION = "OnAnimationEvent";

    /// <summary>
    /// Callbacks by the index that their event carries.
    /// </summary>
    private List<Action> _listCallBacks = new List<Action>();

    /// <summary>
    /// The clips this loader has put events on.
    /// </summary>
    private List<AnimationClip> _listClips = new List<AnimationClip>();

    /// <summary>
    /// Returns the loader of the Animation's object, adding it the first time; later binds get the
    /// same loader with its events. The flag is taken as the callers pass it (true or false); no
    /// caller says what it should change, so nothing here depends on it.
    /// </summary>
    public static AnimationEventLoader BuildBind(Animation anim, bool rebuild = true)
    {
        AnimationEventLoader loader = anim.GetComponent<AnimationEventLoader>();
        if (loader == null)
        {
            loader = anim.gameObject.AddComponent<AnimationEventLoader>();
        }
        return loader;
    }

    /// <summary>
    /// callBack runs when the clip's playing time passes time, in seconds from the clip's start.
    /// </summary>
    public void AddEvent(AnimationClip clip, float time, Action callBack)
    {
        if (!_listClips.Contains(clip))
        {
            _listClips.Add(clip);
        }

        AnimationEvent animEvent = new AnimationEvent();
        animEvent.time = time;
        animEvent.functionName = EVENT_FUNCTION;
        animEvent.intParameter = _listCallBacks.Count;
        clip.AddEvent(animEvent);
        _listCallBacks.Add(callBack);
    }

    /// <summary>
    /// Takes off every event this loader added.
    /// </summary>
    public void RemoveAllEvent()
    {
        foreach (AnimationClip clip in _listClips)
        {
            List<AnimationEvent> listKept = new List<AnimationEvent>();
            foreach (AnimationEvent animEvent in clip.events)
            {
                if (animEvent.functionName != EVENT_FUNCTION)
                {
                    listKept.Add(animEvent);
                }
            }
            clip.events = listKept.ToArray();
        }
        _listCallBacks.Clear();
    }

    /// <summary>
    /// Called by the events, through SendMessage on this object.
    /// </summary>
    private void OnAnimationEvent(int index)
    {
        _listCallBacks[index]();
    }
}
