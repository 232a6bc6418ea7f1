// Stand-in for the Unity engine: the prefab layout reader (the plain text form the Resources/*.prefab files take).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// One object a line, two spaces of indent a level, the first line the root:
    /// <c>NAME [: Component field=value ... [; Component ...]]</c>; a leading '-' on NAME makes the
    /// object start inactive; '#' starts a comment line. Values: numbers, true/false, a word
    /// (string or enum name), "quoted string", 1,2,3 (Vector2/3, Color, Quaternion as Euler angles),
    /// @child/path (object, transform or component in this layout; @ alone is the root), $res/path
    /// (a Resources asset of the field's type), [a b c] (array or List). A field is any field of
    /// the class chain or a settable property. Transform is always there; naming it (or
    /// RectTransform) sets its values. An object gets a RectTransform when it names one, has a
    /// UnityEngine.UI component, or its parent has one. Component names are simple type names.
    /// </summary>
    internal static class Layout
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static Dictionary<string, Type> _types = new Dictionary<string, Type>();

        // Builds the layout as a template: out of any scene, never awake.
        internal static GameObject Build(string text, string source)
        {
            GameObject root = null;
            var path = new List<GameObject>();
            var assignments = new List<(int, object, string)>();
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                string body = line.TrimStart(' ');
                if (body.Length == 0 || body[0] == '#')
                {
                    continue;
                }
                try
                {
                    int depth = (line.Length - body.Length) / 2;
                    if (depth > path.Count || (depth == 0 && root != null))
                    {
                        throw new FormatException("bad indent");
                    }
                    int colon = body.IndexOf(':');
                    string name = (colon < 0 ? body : body.Substring(0, colon)).Trim();
                    List<List<string>> segments = Split(colon < 0 ? string.Empty : body.Substring(colon + 1), true);
                    List<Type> types = segments.ConvertAll(s => FindType(s[0]));
                    GameObject parent = depth > 0 ? path[depth - 1] : null;
                    bool rect = types.Any(t => t == typeof(RectTransform) || t.Namespace == "UnityEngine.UI")
                        || parent?.transform is RectTransform;

                    var go = new GameObject(name.TrimStart('-'), rect) { Asset = true, ActiveSelf = !name.StartsWith("-") };
                    go.transform.Attach(parent?.transform);
                    path.RemoveRange(depth, path.Count - depth);
                    path.Add(go);
                    root = root ?? go;
                    for (int i = 0; i < segments.Count; i++)
                    {
                        object target = typeof(Transform).IsAssignableFrom(types[i]) ? go.transform : Engine.Attach(go, types[i]);
                        foreach (string field in segments[i].Skip(1))
                        {
                            assignments.Add((n, target, field));
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new FormatException(source + ":" + (n + 1) + ": " + e.Message, e);
                }
            }
            foreach ((int n, object target, string field) in assignments)
            {
                try
                {
                    int eq = field.IndexOf('=');
                    if (eq < 0)
                    {
                        throw new FormatException("field=value expected: " + field);
                    }
                    Set(target, field.Substring(0, eq), field.Substring(eq + 1), root);
                }
                catch (Exception e)
                {
                    throw new FormatException(source + ":" + (n + 1) + ": " + e.Message, e);
                }
            }
            return root;
        }

        /// <summary>
        /// Any instance field can be written here, public or private, with or without
        /// SerializeField, and so can any settable property. Unity's serializer restores only
        /// public or SerializeField fields and never calls property setters.
        /// </summary>
        private static void Set(object target, string member, string raw, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members);
                if (f != null)
                {
                    f.SetValue(target, Parse(raw, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, Members);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Parse(raw, p.PropertyType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name + " has no field or settable property '" + member + "'");
        }

        private static object Parse(string raw, Type type, GameObject root)
        {
            if (raw.StartsWith("["))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<string> items = Split(raw.Substring(1, raw.Length - 2), false)[0];
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Parse(items[i], element, root), i);
                }
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (raw.StartsWith("@"))
            {
                Transform t = raw.Length == 1 ? root.transform : root.transform.Find(raw.Substring(1));
                if (t == null)
                {
                    throw new FormatException("no object at " + raw);
                }
                object found = type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : (object)t.GetComponent(type);
                return found ?? throw new FormatException("no " + type.Name + " at " + raw);
            }
            if (raw.StartsWith("$"))
            {
                return Resources.Load(raw.Substring(1), type) ?? throw new FormatException("no resource " + raw);
            }
            if (raw.StartsWith("\""))
            {
                raw = Unquote(raw);
            }
            if (type == typeof(string))
            {
                return raw;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw);
            }
            float[] n = type.IsPrimitive ? null : raw.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            }
            if (type == typeof(Color))
            {
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (type == typeof(Quaternion))
            {
                // Three numbers are read as Euler angles here, while Unity's serialized data
                // always stores a quaternion as its four components.
                return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
            }
            if (type == typeof(Rect))
            {
                return new Rect(n[0], n[1], n[2], n[3]);
            }
            return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }

        // Splits on blanks (and into segments on ';' when asked), keeping "quoted" and [bracketed] parts whole.
        private static List<List<string>> Split(string s, bool segments)
        {
            var result = new List<List<string>> { new List<string>() };
            var token = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                char c = i < s.Length ? s[i] : ' ';
                if (quoted)
                {
                    token.Append(c);
                    if (c == '\\' && i + 1 < s.Length)
                    {
                        token.Append(s[++i]);
                    }
                    quoted = c != '"';
                    continue;
                }
                if (depth == 0 && (char.IsWhiteSpace(c) || (segments && c == ';')))
                {
                    if (token.Length > 0)
                    {
                        result[result.Count - 1].Add(token.ToString());
                        token.Clear();
                    }
                    if (c == ';')
                    {
                        result.Add(new List<string>());
                    }
                    continue;
                }
                quoted = c == '"';
                depth += c == '[' ? 1 : c == ']' ? -1 : 0;
                token.Append(c);
            }
            if (segments)
            {
                result.RemoveAll(seg => seg.Count == 0);
            }
            return result;
        }

        private static string Unquote(string s)
        {
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\')
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // A component type by simple name, from all loaded assemblies (and those they reference);
        // a game class (global namespace) wins over an engine one of the same name.
        private static Type FindType(string name)
        {
            if (!_types.ContainsKey(name))
            {
                ScanTypes(false);
            }
            if (!_types.ContainsKey(name))
            {
                ScanTypes(true);
            }
            return _types.TryGetValue(name, out Type type) ? type : throw new TypeLoadException("unknown component " + name);
        }

        private static void ScanTypes(bool loadReferences)
        {
            if (loadReferences)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (AssemblyName reference in a.GetReferencedAssemblies())
                    {
                        try
                        {
                            Assembly.Load(reference);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            var types = new Dictionary<string, Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic)
                {
                    continue;
                }
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in all)
                {
                    if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
                        && (!types.ContainsKey(t.Name) || t.Namespace == null))
                    {
                        types[t.Name] = t;
                    }
                }
            }
            _types = types;
        }
    }
}
