// Stand-in for Unity's scene and prefab files, Resources and SceneManager: views in the plain text
// format of DESIGN.md are built into GameObject trees; Instantiate clones a tree, copying public and
// [SerializeField] fields (references inside the tree point at the clone's own objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    internal static class ViewLoader
    {
        static Dictionary<string, Type> componentTypes;

        /// <summary>A component class by name, among the engine stand-in's types and the game assembly's.</summary>
        static Type ComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (IOException)
                {
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException)
                    {
                        continue;
                    }
                    foreach (Type t in types)
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !componentTypes.ContainsKey(t.Name))
                        {
                            componentTypes[t.Name] = t;
                        }
                    }
                }
            }
            Type type;
            if (!componentTypes.TryGetValue(name, out type))
            {
                throw new InvalidDataException("view: unknown component " + name);
            }
            return type;
        }

        /// <summary>Builds the view's root objects, outside the world (prefab templates until adopted).</summary>
        internal static List<GameObject> Build(string text)
        {
            List<GameObject> roots = new List<GameObject>();
            List<GameObject> stack = new List<GameObject>();
            List<Action> references = new List<Action>();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                if (raw.Trim().Length == 0)
                {
                    continue;
                }
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                string line = raw.Trim();
                int colon = line.IndexOf(':');
                string name = colon < 0 ? line : line.Substring(0, colon).Trim();
                bool inactive = name.StartsWith("!");
                GameObject g = new GameObject(inactive ? name.Substring(1) : name, false);
                g.activeFlag = !inactive;
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth == 0)
                {
                    roots.Add(g);
                }
                else
                {
                    g.transform.parentT = stack[depth - 1].transform;
                    stack[depth - 1].transform.children.Add(g.transform);
                }
                stack.Add(g);
                if (colon < 0)
                {
                    continue;
                }
                foreach (string spec in line.Substring(colon + 1).Split(','))
                {
                    string[] parts = spec.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Type type = ComponentType(parts[0]);
                    Component c = typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AddComponent(type);
                    for (int i = 1; i < parts.Length; i++)
                    {
                        int eq = parts[i].IndexOf('=');
                        SetMember(c, parts[i].Substring(0, eq), parts[i].Substring(eq + 1), roots, references);
                    }
                }
            }
            foreach (Action resolve in references)
            {
                resolve();
            }
            return roots;
        }

        static void SetMember(Component c, string member, string value, List<GameObject> viewRoots, List<Action> references)
        {
            PropertyInfo property = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            FieldInfo field = property != null && property.CanWrite ? null : Cloner.SerializedField(c.GetType(), member);
            if (field == null && (property == null || !property.CanWrite))
            {
                throw new InvalidDataException("view: " + c.GetType().Name + " has no member " + member);
            }
            Type type = field != null ? field.FieldType : property.PropertyType;
            Action<object> set = v =>
            {
                if (field != null)
                {
                    field.SetValue(c, v);
                }
                else
                {
                    property.SetValue(c, v);
                }
            };
            if (typeof(Object).IsAssignableFrom(type))
            {
                references.Add(() => set(viewRoots.Select(g => Reference(g, value, type)).FirstOrDefault(found => found != null)));
            }
            else if (type.IsEnum)
            {
                set(Enum.Parse(type, value));
            }
            else
            {
                set(Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>A reference by object name (first in the view, in hierarchy order): the object or its component of that type.</summary>
        static object Reference(GameObject g, string name, Type type)
        {
            if (g.name == name)
            {
                if (type == typeof(GameObject))
                {
                    return g;
                }
                foreach (Component c in g.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            foreach (Transform child in g.transform.children)
            {
                object found = Reference(child.gameObject, name, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    internal static class Cloner
    {
        /// <summary>A public or [SerializeField] instance field declared by the type or a base below Component.</summary>
        internal static FieldInfo SerializedField(Type type, string name)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            return null;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            // Only a GameObject or a Component can be cloned here. Any other Object, such as a
            // ScriptableObject that Unity's Instantiate would copy, fails this cast.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                    }
                }
            }
            Engine.Adopt(clone, parent);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, false);
            g.activeFlag = source.activeFlag;
            map[source] = g;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != g.transform)
                {
                    copy.go = g;
                    g.components.Add(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t.parentT = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is UnityEventBase)
            {
                // UnityEvent fields come out as new empty events, whereas Unity's Instantiate
                // carries over their persistent listeners.
                return Activator.CreateInstance(value.GetType(), true);
            }
            IList list = value as IList;
            if (list == null)
            {
                // Other values, including instances of [Serializable] classes, are shared with the
                // original by reference. Unity instead gives the clone its own deep copy of such
                // nested data.
                return value;
            }
            IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (copy.Count > i)
                {
                    copy[i] = CopyValue(list[i], map);
                }
                else
                {
                    copy.Add(CopyValue(list[i], map));
                }
            }
            return copy;
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>A view for GameObjects (null when absent); blank placeholders for art, a silent clip when untyped.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                string file = Path.Combine(Engine.ProjectRoot, "Resources", path + ".txt");
                if (typeof(T).IsAssignableFrom(typeof(GameObject)) && File.Exists(file))
                {
                    asset = ViewLoader.Build(File.ReadAllText(file))[0];
                }
                else if (typeof(T) == typeof(Object) || typeof(T) == typeof(AudioClip))
                {
                    // A missing clip, or an untyped load with no view file, gives a one-second
                    // silent clip here (8000 samples at 8000 Hz), where Unity returns null for an
                    // absent asset.
                    asset = AudioClip.Create(path, 8000, 1, 8000, false);
                }
                else if (typeof(T) != typeof(GameObject))
                {
                    // Any other asset type gives a new blank object named after the path, rather
                    // than Unity's null for an absent asset.
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                    asset.name = path;
                }
                loaded[key] = asset;
            }
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Nothing is unloaded and the operation is finished at once, unlike Unity, which frees
            // unreferenced assets as the operation runs.
            op.done = true;
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Build indices map to this fixed list of scene names instead of the project's build
        /// settings.
        /// </summary>
        static readonly string[] buildOrder = { "Login", "Main", "Play" };

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(buildOrder[sceneBuildIndex]);
        }
    }
}
