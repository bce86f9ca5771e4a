// Stand-in for Unity's Transform: position, rotation and scale of an object, local to its
// parent and in the world; the parent and ordered children; Find by path; child enumeration.
//
// Transform.Find and GetChild on a placeholder (rule 4 of the stand-in) make the children they are
// asked for (GetChild names them by their index).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField]
        internal Vector3 _localPosition;
        [SerializeField]
        internal Quaternion _localRotation = Quaternion.identity;
        [SerializeField]
        internal Vector3 _localScale = Vector3.one;

        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        internal Transform()
        {
        }

        #region Hierarchy

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => _children.Count;

        public Transform GetChild(int index)
        {
            while (_gameObject._placeholder && _children.Count <= index)
            {
                MakePlaceholderChild(_children.Count.ToString());
            }
            // On an object that is not a placeholder, an index past the last child throws the
            // list's ArgumentOutOfRangeException here, where Unity throws a UnityException saying
            // the child is out of bounds.
            return _children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Moves this under p (null: to the scene root), keeping its world placement if asked.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = _gameObject.activeInHierarchy;
            bool wasKept = root._gameObject._dontDestroyOnLoad;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = p;
            if (p != null)
            {
                p._children.Add(this);
            }
            else
            {
                _gameObject._dontDestroyOnLoad = wasKept;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = _gameObject.activeInHierarchy;
            if (_gameObject.IsLive && wasActive != isActive)
            {
                if (isActive)
                {
                    Engine.Activate(_gameObject);
                }
                else
                {
                    Engine.Deactivate(_gameObject);
                }
            }
        }

        /// <summary>The descendant at a path of child names ("a/b/c"), inactive ones included; null if none.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null && t._gameObject._placeholder)
                {
                    next = t.MakePlaceholderChild(part);
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        private Transform MakePlaceholderChild(string childName)
        {
            GameObject go = new GameObject(childName, _gameObject._asset);
            go._placeholder = true;
            if (this is RectTransform)
            {
                MakeRect(go);
            }
            go._transform._parent = this;
            _children.Add(go._transform);
            return go._transform;
        }

        /// <summary>Gives the object a RectTransform in place of its Transform, keeping its place and children.</summary>
        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go._transform;
            RectTransform rt = new RectTransform();
            rt._gameObject = go;
            rt._localPosition = old._localPosition;
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            }
            foreach (Transform child in old._children)
            {
                child._parent = rt;
                rt._children.Add(child);
            }
            go._transform = rt;
            go._components[0] = rt;
            old._destroyed = true;
            return rt;
        }

        /// <summary>
        /// A root object keeps its place here, where Unity moves it to the end of its scene's root
        /// order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        /// <summary>
        /// Enumerates a copy of the children taken at the start, so children moved away or added
        /// during a foreach are still each visited once, unlike Unity, whose enumerator reads the
        /// live children by index and skips some when they move. On a placeholder it makes no
        /// children.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(_children).GetEnumerator();
        }

        #endregion

        #region Placement

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Internal here, where Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>Turns by Euler angles about its own axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            _localRotation = _localRotation * Quaternion.Euler(eulers);
        }

        /// <summary>Turns by angle degrees about an axis of its own.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>Turns by angle degrees about a world axis through a world point, moving and turning.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        #endregion
    }
}
