// Stand-in for the host side of Unity's player: what the player does around the game, for the
// start (player/) to call. Internal; the stubs let the Player assembly see it.
//
//     Host.SetDataFolder(string folder)         Application.persistentDataPath (made if missing)
//     Host.SetVersion(string version)           Application.version
//     Host.SetResourcesRoot(string folder)      where Resources.Load looks (AppContext.BaseDirectory/Resources)
//     Host.SetVideoLoaded(bool loaded)          whether the device has a rewarded video loaded (HasVideo)
//     Host.RegisterScene(string name, Action build)
//                                               the builder of a scene, run when it loads
//     Host.LoadFirstScene(string name)          runs that scene's builder now
//     Host.RunFrame()                           runs one frame (Engine.cs)
//     Host.PressKey(KeyCode key)                the key is down for the next frame
//     Host.SetTouches(params Touch[] touches)   the touches of the next frame
//     Host.QuitRequested                        true once the game called Application.Quit
//     Host.Quit()                               ends the run: PlayerPrefs are written
//     Host.LiveGameObjects()                    every GameObject in the scene and kept by
//                                               DontDestroyOnLoad, active or not (creation order)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class Host
    {
        internal static void SetDataFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = Path.GetFullPath(folder);
        }

        internal static void SetVersion(string version)
        {
            Application.version = version;
        }

        internal static void SetResourcesRoot(string folder)
        {
            Resources._root = folder;
        }

        internal static void SetVideoLoaded(bool loaded)
        {
            AndroidJavaObject._videoLoaded = loaded;
        }

        internal static void RegisterScene(string name, Action build)
        {
            Engine._sceneBuilders[name] = build;
        }

        internal static void LoadFirstScene(string name)
        {
            Engine._sceneBuilders[name]();
        }

        internal static void RunFrame()
        {
            Engine.RunFrame();
        }

        internal static void PressKey(KeyCode key)
        {
            Input._keysDown.Add(key);
        }

        internal static void SetTouches(params Touch[] touches)
        {
            Input._touches = touches;
        }

        internal static bool QuitRequested => Application._quitRequested;

        internal static void Quit()
        {
            PlayerPrefs.Save();
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            return Engine.LiveGameObjects();
        }
    }
}
