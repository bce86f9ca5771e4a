// Stand-in for Unity's Resources (rule 4 of the stand-in). Under the Resources folder the
// start gives, "<path>.txt" (or .json, .csv) is a TextAsset and "<path>.prefab" a GameObject
// built from that prefab file (PrefabLoader.cs); a path with no file gives a blank placeholder
// of the asked type, named after the path's last part. The same path and type give the same
// asset each time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".csv" };
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The Resources folder, set by the start.</summary>
        internal static string _root = "";

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/');
            if (!_loaded.TryGetValue((path, systemTypeInstance), out Object asset))
            {
                asset = Find(path, systemTypeInstance);
                _loaded[(path, systemTypeInstance)] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path, typeof(Object)));
        }

        private static Object Find(string path, Type type)
        {
            string file = Path.Combine(_root, path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in TextExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                return PrefabLoader.Load(file + ".prefab", Path.GetFileName(path));
            }
            return Placeholder(type, Path.GetFileName(path));
        }

        private static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                // A RectTransform from the start (it is a Transform too), so that code holding the
                // transform of a UI placeholder keeps it when it asks for its RectTransform.
                GameObject go = new GameObject(name, true) { _placeholder = true };
                Transform.MakeRect(go);
                return go;
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset("") { name = name };
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }
    }
}
