// Stand-in for Unity's GameObject: a named node holding a Transform and components, with
// active self and in hierarchy, tag, layer, static Find and SendMessage.
//
// A placeholder (rule 4 of the stand-in: a missing Resources prefab, its children and their
// clones) adds a concrete component type that GetComponent asks for and is missing, except a
// behaviour that binds itself (a static BuildBind that adds it and runs its Init): the code adds
// those, so no real prefab holds one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        private bool _activeSelf = true;

        /// <summary>Part of an asset (a loaded prefab): not in any scene, no messages run.</summary>
        internal bool _asset;

        /// <summary>A blank stand-in for missing art (rule 4).</summary>
        internal bool _placeholder;

        /// <summary>A root kept through scene loads.</summary>
        internal bool _dontDestroyOnLoad;

        public GameObject(string name)
            : this(name, false)
        {
        }

        /// <summary>Makes an object in the scene, or a part of an asset.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);

        /// <summary>In a scene, not destroyed: messages run for it.</summary>
        internal bool IsLive => !_asset && !_destroyed;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (IsLive && was != now)
            {
                if (now)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return _transform is RectTransform rt ? rt : Transform.MakeRect(this);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && IsLive)
            {
                Engine.AddBehaviour(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            if (found == null && _placeholder && IsConcreteComponent(type) && type.GetMethod("BuildBind") == null)
            {
                return AddComponent(type);
            }
            return found;
        }

        private static bool IsConcreteComponent(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        /// <summary>The first component of the type, or null; never adds one.</summary>
        internal Component FindComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>The first T on this object or its descendants, depth first; inactive ones only if asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components)
            {
                if (c is T t && !c._destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go._transform._children)
            {
                CollectInChildren(child._gameObject, includeInactive, found);
            }
        }

        /// <summary>The first T on this object or its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components)
                {
                    if (c is T found && !c._destroyed)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        #endregion

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>Calls the method on every behaviour of this object that has it; an error line if none has.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!Engine.SendMessageToAll(this, methodName, value))
            {
                Debug.LogError("SendMessage: no behaviour on '" + name + "' has " + methodName);
            }
        }

        /// <summary>The active object with this name, or at this path ("a/b", "/root/b"); null if none.</summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.activeInHierarchy && Matches(go._transform, parts, fromRoot))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool Matches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t._parent;
            }
            return !fromRoot || t == null;
        }
    }
}
