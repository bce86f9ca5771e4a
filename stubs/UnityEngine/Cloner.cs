// Stand-in for Unity's Object.Instantiate: a deep copy of a hierarchy made the way Unity's
// serialiser copies it (see Object.cs): object names, tags, layers, active flags, transforms
// and the serialised fields of every component, with references into the original remapped
// into the copy. The copy of a placeholder is a placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            Transform t = copy._transform;
            if (parent == null || worldPositionStays)
            {
                t._localPosition = source._transform.position;
                t._localRotation = source._transform.rotation;
            }
            if (parent != null)
            {
                t.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            Engine.MakeLive(copy);
            return map[original];
        }

        /// <summary>Makes the objects and components of the copy (as an asset, so no messages run yet).</summary>
        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy._placeholder = source._placeholder;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            if (source._transform is RectTransform)
            {
                Transform.MakeRect(copy);
            }
            map[source] = copy;
            map[source._transform] = copy._transform;
            foreach (Component c in source._components)
            {
                if (!(c is Transform) && !c._destroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc._gameObject = copy;
                    copy._components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childCopy = CopyObjects(child._gameObject, map);
                childCopy._transform._parent = copy._transform;
                copy._transform._children.Add(childCopy._transform);
            }
            return copy;
        }

        /// <summary>Copies the serialised fields of type and its bases, up to UnityEngine.Object.</summary>
        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerialisedFields(type))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            }
        }

        private static FieldInfo[] SerialisedFields(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] found))
            {
                return found;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool marked = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
                    if (marked && !f.IsInitOnly && IsSerialisable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            found = list.ToArray();
            _fields[type] = found;
            return found;
        }

        private static bool IsSerialisable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerialisableElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerialisableElement(t.GetGenericArguments()[0]);
            }
            return IsSerialisableElement(t);
        }

        private static bool IsSerialisableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Namespace == "UnityEngine")
            {
                return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null value stays null here, even for a field whose type is a plain [Serializable]
            // class. Unity's serialiser cannot store null for such a field, so its copy gets a new
            // instance.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, element, map));
                }
                return copy;
            }
            object result = type.IsValueType ? value
                : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            // Copying goes down through nested class values for as long as they go; Unity's
            // serialiser stops at a fixed nesting depth.
            CopyFields(value, result, type, map);
            return result;
        }
    }
}
