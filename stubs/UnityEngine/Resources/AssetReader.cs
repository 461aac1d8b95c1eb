// Stand-in for the Unity engine (UnityEngine): reading .asset / .prefab JSON files into objects, serialized field values and type lookup by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Builds Unity objects from JSON files. LoadScriptable fills one ScriptableObject, and
    /// BuildPrefab makes a whole tree of template objects before any component gets its fields, so
    /// a reference by name can point at any object in the tree. Unity's own .asset and .prefab
    /// files are YAML with fileID and guid references, whereas here references are plain names or
    /// Resources paths.
    /// </summary>
    internal static class AssetReader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        // Resolves a string naming a referenced object (a prefab object or a Resources path) for a field of the given type.
        internal delegate Object Resolver(string name, Type type);

        static JsonDocument Parse(string file)
        {
            try { return JsonDocument.Parse(File.ReadAllText(file), s_Options); }
            catch (JsonException e) { throw new InvalidDataException("Resources: " + file + ": " + e.Message, e); }
        }

        internal static ScriptableObject LoadScriptable(string file, string defaultName)
        {
            using var tDoc = Parse(file);
            JsonElement tRoot = tDoc.RootElement;
            // m_Script is taken as a class name and looked up through FindType, while Unity stores
            // it as a reference to the script asset by guid.
            string tScript = Str(tRoot, "m_Script");
            Type tType = tScript == null ? null : FindType(tScript, typeof(ScriptableObject));
            if (tType == null)
            {
                Debug.LogError("Resources: no ScriptableObject class '" + tScript + "' for " + file);
                return null;
            }
            var tSo = ScriptableObject.CreateInstance(tType);
            tSo.name = Str(tRoot, "m_Name") ?? defaultName;
            SetMembers(tSo, tRoot, ResolveAsset);
            return tSo;
        }

        internal static GameObject BuildPrefab(string file)
        {
            using var tDoc = Parse(file);
            var tComps = new List<(Component, JsonElement)>();
            var tObjects = new List<GameObject>();
            GameObject tRoot = BuildNode(tDoc.RootElement, null, tComps, tObjects);
            Resolver tResolve = (name, type) => ResolveInPrefab(tRoot, name, type);
            foreach (var (tComp, tFields) in tComps) SetMembers(tComp, tFields, tResolve);
            foreach (GameObject tGo in tObjects) Resources.FillUnset(tGo);
            Resources.MarkFilled(tRoot);
            return tRoot;
        }

        static GameObject BuildNode(JsonElement node, Transform parent, List<(Component, JsonElement)> comps, List<GameObject> objects)
        {
            GameObject tGo = Resources.NewTemplateObject(Str(node, "name") ?? "GameObject", parent);
            objects.Add(tGo);
            Transform tTrans = tGo.transform;
            if (node.TryGetProperty("size", out JsonElement tSize))
            {
                var tRect = tGo.GetComponent<RectTransform>() ?? tGo.AddComponent<RectTransform>();
                tRect.sizeDelta = (Vector2)Read(tSize, typeof(Vector2), null);
                if (node.TryGetProperty("pivot", out JsonElement tPivot)) tRect.pivot = (Vector2)Read(tPivot, typeof(Vector2), null);
                tTrans = tRect;
            }
            if (node.TryGetProperty("tag", out JsonElement tTag)) tGo.tag = tTag.GetString();
            if (node.TryGetProperty("layer", out JsonElement tLayer)) tGo.layer = Math.Max(0, LayerMask.NameToLayer(tLayer.GetString()));
            if (node.TryGetProperty("position", out JsonElement tPos)) tTrans.localPosition = (Vector3)Read(tPos, typeof(Vector3), null);
            if (node.TryGetProperty("components", out JsonElement tList))
            {
                foreach (JsonElement tEntry in tList.EnumerateArray())
                {
                    string tName = Str(tEntry, "type");
                    Type tType = tName == null ? null : FindType(tName, typeof(Component));
                    if (tType == null || tType.IsAbstract)
                    {
                        Debug.LogError("Resources: no component class '" + tName + "' in prefab object " + tGo.name);
                        continue;
                    }
                    Component tComp = typeof(Transform).IsAssignableFrom(tType) ? tGo.GetComponent(tType) : tGo.AddComponent(tType);
                    if (tComp == null) continue;
                    if (tEntry.TryGetProperty("enabled", out JsonElement tEnabled))
                        tType.GetProperty("enabled")?.SetValue(tComp, tEnabled.ValueKind == JsonValueKind.True);
                    if (tEntry.TryGetProperty("fields", out JsonElement tFields)) comps.Add((tComp, tFields));
                }
            }
            if (node.TryGetProperty("children", out JsonElement tChildren))
                foreach (JsonElement tChild in tChildren.EnumerateArray()) BuildNode(tChild, tTrans, comps, objects);
            if (node.TryGetProperty("active", out JsonElement tActive) && tActive.ValueKind == JsonValueKind.False) tGo.SetActive(false);
            return tGo;
        }

        // An object of this prefab (a path from the root, or a name searched depth-first), else a Resources path. For a plain
        // Object field (a persistent call's target) the object's component whose type the last name names, else the object.
        static Object ResolveInPrefab(GameObject root, string name, Type type)
        {
            bool tLocal = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            GameObject tGo = !tLocal ? null : name == root.name ? root : FindPath(root.transform, name) ?? FindDepthFirst(root.transform, name);
            if (tGo == null) return ResolveAsset(name, type);
            if (type == typeof(GameObject)) return tGo;
            if (type == typeof(Object)) return (Object)tGo.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == name.Split('/').Last()) ?? tGo;
            return tGo.GetComponent(type);
        }

        static GameObject FindPath(Transform from, string path)
        {
            foreach (string tPart in path.Split('/'))
            {
                Transform tNext = null;
                for (int i = 0; i < from.childCount && tNext == null; i++)
                    if (from.GetChild(i).name == tPart) tNext = from.GetChild(i);
                if (tNext == null) return null;
                from = tNext;
            }
            return from.gameObject;
        }

        static GameObject FindDepthFirst(Transform from, string name)
        {
            if (from.name == name) return from.gameObject;
            for (int i = 0; i < from.childCount; i++)
            {
                GameObject tFound = FindDepthFirst(from.GetChild(i), name);
                if (tFound != null) return tFound;
            }
            return null;
        }

        static Object ResolveAsset(string name, Type type) => Resources.Load(name, type);

        static string Str(JsonElement obj, string key) =>
            obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(key, out JsonElement tValue) && tValue.ValueKind == JsonValueKind.String ? tValue.GetString() : null;

        // Public or [SerializeField] instance fields, inherited ones included (Unity's serialization rule).
        internal static FieldInfo[] SerializedFields(Type type)
        {
            // Unlike Unity, the field's type is not checked, so fields of types Unity does not
            // serialize, such as Dictionary or classes without [Serializable], are still filled
            // from JSON.
            if (s_Fields.TryGetValue(type, out FieldInfo[] tCached)) return tCached;
            var tList = new List<FieldInfo>();
            // A base-class field with the same name as one already listed is skipped, so the most
            // derived field wins, where Unity reports a field name serialized more than once in a
            // class and its parents as an error.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !tList.Any(o => o.Name == f.Name))
                        tList.Add(f);
            return s_Fields[type] = tList.ToArray();
        }

        static void SetMembers(object target, JsonElement obj, Resolver resolve)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            Type tType = target.GetType();
            FieldInfo[] tFields = SerializedFields(tType);
            foreach (JsonProperty tProp in obj.EnumerateObject())
            {
                try
                {
                    FieldInfo tField = tFields.FirstOrDefault(f => f.Name == tProp.Name);
                    if (tField != null)
                    {
                        tField.SetValue(target, Read(tProp.Value, tField.FieldType, resolve));
                        continue;
                    }
                    // Unity's serializer fills fields only, but here a key with no matching field
                    // can also set a public writable property, running its setter.
                    PropertyInfo tInfo = tType.GetProperty(tProp.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (tInfo != null && tInfo.CanWrite && tInfo.GetIndexParameters().Length == 0)
                        tInfo.SetValue(target, Read(tProp.Value, tInfo.PropertyType, resolve));
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is OverflowException || e is TargetInvocationException)
                {
                    Debug.LogError("Resources: " + tType.Name + "." + tProp.Name + " = " + tProp.Value.GetRawText() + ": " + (e.InnerException ?? e).Message);
                }
            }
        }

        internal static object Read(JsonElement v, Type t, Resolver resolve)
        {
            Type tUnder = Nullable.GetUnderlyingType(t);
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType && tUnder == null ? Activator.CreateInstance(t) : null;
            if (tUnder != null) t = tUnder;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0)
                                          || (v.ValueKind == JsonValueKind.String && bool.TryParse(v.GetString(), out bool b) && b);
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(decimal.Parse(v.GetString(), CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                return v.TryGetInt64(out long l) ? Convert.ChangeType(l, t, CultureInfo.InvariantCulture) : Convert.ChangeType(v.GetDecimal(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return v.ValueKind == JsonValueKind.String && resolve != null && v.GetString().Length > 0 ? resolve(v.GetString(), t) : null;
            if (t.IsArray)
            {
                var tItems = v.EnumerateArray().Select(e => Read(e, t.GetElementType(), resolve)).ToList();
                var tArray = Array.CreateInstance(t.GetElementType(), tItems.Count);
                for (int i = 0; i < tItems.Count; i++) tArray.SetValue(tItems[i], i);
                return tArray;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var tList = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) tList.Add(Read(e, t.GetGenericArguments()[0], resolve));
                return tList;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vector2/Vector3/Color and similar structs: a constructor taking that many floats.
                object[] tArgs = v.EnumerateArray().Select(e => (object)(float)e.GetDouble()).ToArray();
                ConstructorInfo tCtor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == tArgs.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                if (tCtor != null) return tCtor.Invoke(tArgs);
            }
            if (v.ValueKind == JsonValueKind.Number || v.ValueKind == JsonValueKind.String)
            {
                // Types such as LayerMask that convert implicitly from a number or a string.
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name != "op_Implicit" || m.ReturnType != t) continue;
                    Type tFrom = m.GetParameters()[0].ParameterType;
                    if (tFrom == typeof(int) || tFrom == typeof(float) || tFrom == typeof(string))
                        return m.Invoke(null, new[] { Read(v, tFrom, resolve) });
                }
            }
            if (v.ValueKind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface)
            {
                object tObj = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? (t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t))
                    : Activator.CreateInstance(t, true);
                SetMembers(tObj, v, resolve);
                return tObj;
            }
            Debug.LogError("Resources: cannot read " + v.GetRawText() + " as " + t.Name);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        // Finds a class by simple or full name in every loaded assembly (the program's included), preferring subclasses of baseType.
        internal static Type FindType(string name, Type baseType)
        {
            string tKey = baseType.FullName + "|" + name;
            if (s_Types.TryGetValue(tKey, out Type tFound)) return tFound;
            var tAssemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            Assembly tEntry = Assembly.GetEntryAssembly();
            if (tEntry != null && !tAssemblies.Contains(tEntry)) tAssemblies.Add(tEntry);
            var tMatches = new List<Type>();
            foreach (Assembly tAsm in tAssemblies)
            {
                if (tAsm.IsDynamic) continue;
                Type[] tTypes;
                try { tTypes = tAsm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { tTypes = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type tType in tTypes)
                    if (tType.FullName == name || tType.Name == name || tType.FullName?.Replace('+', '.') == name) tMatches.Add(tType);
            }
            tFound = tMatches.OrderBy(x => baseType.IsAssignableFrom(x) ? 0 : 1).ThenBy(x => x.FullName == name ? 0 : 1).FirstOrDefault();
            if (tFound != null && baseType.IsAssignableFrom(tFound)) s_Types[tKey] = tFound;
            else tFound = null;
            return tFound;
        }
    }
}
