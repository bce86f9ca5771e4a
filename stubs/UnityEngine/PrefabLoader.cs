// Stand-in for Unity's prefab assets (rule 5 of the stand-in): builds a GameObject from a
// prefab file. Plain UTF-8 text, one object per line, '#' starts a comment:
//
//     PATH [tag=T] [layer=N] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z] [active=false] [Component ...] [clip=...]
//
// PATH is the object's path under the root ('.' is the root; missing parents are made).
// A component is "TypeName" or "TypeName(field=value;field=value)", the type looked up by name
// in the loaded assemblies (game types too), the public fields and properties of simple types
// (numbers, bools, strings, enums, "x,y" / "x,y,z" vectors) set by reflection. Rotations are
// local Euler degrees. "clip=NAME:+P,-Q", after the object's Animation, gives it the clip NAME,
// which turns on P and off Q (paths under the object) as it starts playing. The result is an
// asset: Instantiate puts copies of it in the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string name)
        {
            GameObject root = new GameObject(name, true);
            foreach (string raw in File.ReadAllLines(file))
            {
                int hash = raw.IndexOf('#');
                string line = (hash >= 0 ? raw.Substring(0, hash) : raw).Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                List<string> tokens = Tokens(line);
                GameObject go = tokens[0] == "." ? root : Child(root, tokens[0]);
                for (int i = 1; i < tokens.Count; i++)
                {
                    Apply(go, tokens[i]);
                }
            }
            return root;
        }

        /// <summary>Splits at spaces that are not inside parentheses.</summary>
        private static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= line.Length; i++)
            {
                if (i == line.Length || line[i] == ' ' && depth == 0)
                {
                    if (i > start)
                    {
                        tokens.Add(line.Substring(start, i - start));
                    }
                    start = i + 1;
                }
                else if (line[i] == '(')
                {
                    depth++;
                }
                else if (line[i] == ')')
                {
                    depth--;
                }
            }
            return tokens;
        }

        private static GameObject Child(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next._parent = t;
                    t._children.Add(next);
                }
                t = next;
            }
            return t.gameObject;
        }

        private static void Apply(GameObject go, string token)
        {
            int eq = token.IndexOf('=');
            int paren = token.IndexOf('(');
            if (eq > 0 && (paren < 0 || eq < paren))
            {
                string value = token.Substring(eq + 1);
                switch (token.Substring(0, eq))
                {
                    case "tag":
                        go.tag = value;
                        return;
                    case "layer":
                        go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                        return;
                    case "pos":
                        go.transform.localPosition = (Vector3)Parse(typeof(Vector3), value);
                        return;
                    case "rot":
                        go.transform.localEulerAngles = (Vector3)Parse(typeof(Vector3), value);
                        return;
                    case "scale":
                        go.transform.localScale = (Vector3)Parse(typeof(Vector3), value);
                        return;
                    case "active":
                        go.SetActive(bool.Parse(value));
                        return;
                    case "clip":
                        string[] parts = value.Split(':', ',');
                        AnimationClip clip = go.GetComponent<Animation>().GetClip(parts[0]);
                        for (int i = 1; i < parts.Length; i++)
                        {
                            clip._switches[parts[i].Substring(1)] = parts[i][0] == '+';
                        }
                        return;
                }
                throw new FormatException("Unknown prefab setting: " + token);
            }
            string typeName = paren < 0 ? token : token.Substring(0, paren);
            Component c = go.AddComponent(FindType(typeName));
            if (paren < 0)
            {
                return;
            }
            string body = token.Substring(paren + 1, token.LastIndexOf(')') - paren - 1);
            foreach (string assignment in body.Split(';'))
            {
                int at = assignment.IndexOf('=');
                if (at > 0)
                {
                    SetMember(c, assignment.Substring(0, at).Trim(), assignment.Substring(at + 1));
                }
            }
        }

        private static Type FindType(string typeName)
        {
            if (_types.TryGetValue(typeName, out Type found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in assembly.GetTypes())
                {
                    if (typeof(Component).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName && found == null))
                    {
                        found = t;
                    }
                }
            }
            if (found == null)
            {
                throw new TypeLoadException("No component type named " + typeName);
            }
            _types[typeName] = found;
            return found;
        }

        private static void SetMember(Component c, string member, string value)
        {
            Type type = c.GetType();
            // A Unity prefab stores serialised fields, including private [SerializeField] ones.
            // This stub sets only public fields, and public properties when no such field exists.
            FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(c, Parse(field.FieldType, value));
                return;
            }
            PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                throw new MissingMemberException(type.Name, member);
            }
            property.SetValue(c, Parse(property.PropertyType, value));
        }

        private static object Parse(Type type, string value)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                string[] parts = value.Split(',');
                float[] f = new float[3];
                for (int i = 0; i < parts.Length; i++)
                {
                    f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                return type == typeof(Vector3) ? (object)new Vector3(f[0], f[1], f[2]) : new Vector2(f[0], f[1]);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
