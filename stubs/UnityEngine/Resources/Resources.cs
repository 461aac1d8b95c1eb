// Stand-in for the Unity engine (UnityEngine): Resources.Load over the Resources folder beside the program, and the filling of unset serialized references.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Carried by the objects of a prefab template (and so by their clones): their unset references were already filled.
    internal sealed class FilledTemplate : Component { }

    public static class Resources
    {
        static Dictionary<string, List<string>> s_Files;
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();
        static readonly ConditionalWeakTable<GameObject, object> s_FillMade = new ConditionalWeakTable<GameObject, object>();
        const int FillDepth = 3;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (path == null || type == null) return null;
            string tKey = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            List<string> tFiles = Files(tKey);
            string tAsset = tFiles.FirstOrDefault(f => Ext(f) == ".asset");
            string tPrefab = tFiles.FirstOrDefault(f => Ext(f) == ".prefab");
            string tText = tFiles.FirstOrDefault(f => Ext(f) != ".asset" && Ext(f) != ".prefab");

            // A GameObject or component type always gets an object here: with no prefab under the
            // path a new empty template is made, and a missing component is added to the template
            // and then filled. Unity's Resources.Load gives null when nothing matches the path or
            // type.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return TemplateFor(tKey, path, tPrefab, type);
            if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (tAsset != null)
                {
                    Object tSo = Cached(tKey + "|asset", () => AssetReader.LoadScriptable(tAsset, LastSegment(path)));
                    if (type.IsInstanceOfType(tSo)) return tSo;
                }
                if (type != typeof(Object)) return null;
                if (tPrefab != null) return TemplateFor(tKey, path, tPrefab, typeof(GameObject));
            }
            if (type == typeof(Object) || type.IsAssignableFrom(typeof(TextAsset)))
            {
                if (tText == null) return null;
                return Cached(tKey + "|text", () => new TextAsset(File.ReadAllBytes(tText)) { name = Path.GetFileNameWithoutExtension(tText) });
            }
            // Any other type falls back to a cached placeholder named after the requested path: a
            // 1x1 Texture2D, or a blank instance for a concrete Object type. Unity gives null for
            // an asset that is not there.
            return Cached(tKey + "|" + type.FullName, () => Placeholder(type, path));
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!s_Assets.TryGetValue(key, out Object tObj)) s_Assets[key] = tObj = make();
            return tObj;
        }

        static Object Placeholder(Type type, string name)
        {
            Object tObj;
            if (type.IsAssignableFrom(typeof(Texture2D))) tObj = new Texture2D(1, 1);
            else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            else tObj = (Object)Activator.CreateInstance(type, true);
            tObj.name = name;
            return tObj;
        }

        static Object TemplateFor(string key, string path, string prefabFile, Type type)
        {
            if (!s_Templates.TryGetValue(key, out GameObject tGo) || tGo == null)
            {
                tGo = prefabFile != null ? AssetReader.BuildPrefab(prefabFile) : NewTemplateObject(LastSegment(path), null);
                s_Templates[key] = tGo;
            }
            if (type == typeof(GameObject)) return tGo;
            Component tComp = tGo.GetComponent(type);
            if (tComp == null && !type.IsAbstract)
            {
                tComp = tGo.AddComponent(type);
                Fill(tGo, 0, new List<Type>());
                MarkFilled(tGo);
            }
            return tComp;
        }

        internal static GameObject NewTemplateObject(string name, Transform parent)
        {
            var tGo = new GameObject(name);
            tGo.transform.SetParent(parent != null ? parent : EngineLoop.AssetRoot.transform, false);
            return tGo;
        }

        static Dictionary<string, List<string>> FileIndex()
        {
            if (s_Files != null) return s_Files;
            s_Files = new Dictionary<string, List<string>>();
            string tRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(tRoot)) return s_Files;
            foreach (string tFile in Directory.GetFiles(tRoot, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Ext(tFile) == ".meta") continue;
                string tRel = Path.GetRelativePath(tRoot, tFile).Replace('\\', '/');
                string tKey = tRel.Substring(0, tRel.Length - Path.GetExtension(tRel).Length).ToLowerInvariant();
                if (!s_Files.TryGetValue(tKey, out var tList)) s_Files[tKey] = tList = new List<string>();
                tList.Add(tFile);
            }
            return s_Files;
        }

        static List<string> Files(string key) => FileIndex().TryGetValue(key, out var tList) ? tList : new List<string>();

        static string Ext(string file) => Path.GetExtension(file).ToLowerInvariant();

        static string LastSegment(string path) => path.Replace('\\', '/').TrimEnd('/').Split('/').Last();

        // Fills go's null serialized references with blank children (see Fill); prefab templates and their clones are filled once, when loaded.
        public static void FillUnset(GameObject go)
        {
            if (go == null || s_FillMade.TryGetValue(go, out _) || go.GetComponent<FilledTemplate>() != null) return;
            Fill(go, 0, new List<Type>());
        }

        // Each null public/[SerializeField] GameObject or Component field gets a child named after the field carrying that type, itself filled
        // (up to FillDepth levels, no type repeated along the chain); null lists and arrays become empty.
        static void Fill(GameObject go, int depth, List<Type> chain)
        {
            foreach (Component tComp in go.GetComponents<Component>())
            {
                if (tComp == null) continue;
                foreach (var tField in AssetReader.SerializedFields(tComp.GetType()))
                {
                    Type tType = tField.FieldType;
                    if (tField.DeclaringType.Assembly == typeof(Resources).Assembly || tField.GetValue(tComp) != null) continue;
                    if (tType.IsArray && tType.GetArrayRank() == 1)
                        tField.SetValue(tComp, Array.CreateInstance(tType.GetElementType(), 0));
                    else if (tType.IsGenericType && tType.GetGenericTypeDefinition() == typeof(List<>))
                        tField.SetValue(tComp, Activator.CreateInstance(tType));
                    else if ((tType == typeof(GameObject) || typeof(Component).IsAssignableFrom(tType)) && !tType.IsAbstract
                             && depth < FillDepth && !chain.Contains(tType))
                    {
                        GameObject tChild = null;
                        for (int i = 0; i < go.transform.childCount && tChild == null; i++)
                            if (go.transform.GetChild(i).name == tField.Name) tChild = go.transform.GetChild(i).gameObject;
                        if (tChild == null)
                        {
                            tChild = new GameObject(tField.Name);
                            s_FillMade.AddOrUpdate(tChild, null);
                            tChild.transform.SetParent(go.transform, false);
                        }
                        tField.SetValue(tComp, tType == typeof(GameObject) ? tChild : (tChild.GetComponent(tType) ?? tChild.AddComponent(tType)));
                        Fill(tChild, depth + 1, new List<Type>(chain) { tType });
                    }
                }
            }
        }

        // Marks the objects of a loaded template as filled, so that its clones are not filled again.
        internal static void MarkFilled(GameObject go)
        {
            if (go.GetComponent<FilledTemplate>() == null) go.AddComponent<FilledTemplate>();
            for (int i = 0; i < go.transform.childCount; i++) MarkFilled(go.transform.GetChild(i).gameObject);
        }
    }
}
