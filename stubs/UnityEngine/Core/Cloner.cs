// Stand-in for the Unity engine (UnityEngine): Instantiate's cloning (serialized field copy with references into the clone remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try { return Activator.CreateInstance(t, true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, original.GetType(), null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            EngineLoop.Build(() =>
            {
                clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                Transform st = srcGo.transform, ct = clone.transform;
                if (parent != null) ct.SetParent(parent, false);
                if (parent == null) { ct.m_LocalPosition = st.position; ct.m_LocalRotation = st.rotation; }
                else if (worldStays)
                {
                    ct.position = st.position; ct.rotation = st.rotation;
                    Vector3 ws = st.lossyScale, ps = parent.lossyScale;
                    ct.m_LocalScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
                }
                foreach (var kv in map)
                    if (kv.Key is Component sc && !(sc is Transform))
                    {
                        CopyFields(sc, kv.Value, sc.GetType(), map, 0);
                        if (sc is Behaviour sb) ((Behaviour)kv.Value).m_Enabled = sb.m_Enabled;
                    }
            });
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            var go = new GameObject(src.name, st is RectTransform) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            go.m_ActiveSelf = src.m_ActiveSelf;
            Transform ct = go.transform;
            ct.m_LocalPosition = st.m_LocalPosition; ct.m_LocalRotation = st.m_LocalRotation; ct.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && ct is RectTransform cr)
            {
                cr.sizeDelta = sr.sizeDelta; cr.anchorMin = sr.anchorMin; cr.anchorMax = sr.anchorMax; cr.pivot = sr.pivot;
            }
            map[src] = go; map[st] = ct;
            foreach (var c in src.m_Components.ToArray())
                if (!(c is Transform) && c) map[c] = go.AddComponentInternal(c.GetType(), false);
            foreach (var ch in st.m_Children.ToArray())
            {
                GameObject cc = CloneTree(ch.m_GameObject, map);
                cc.transform.m_Parent = ct;
                ct.m_Children.Add(cc.transform);
            }
            return go;
        }

        static bool IsCoreBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);

        // The fields a clone gets: Unity's serialized ones for game classes, every non-readonly field for the engine's own classes.
        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || IsDelegates(f.FieldType)) continue;
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))) continue;
                    list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            return IsCustom(t);
        }
        // Delegates (runtime listeners) are never serialized, so a clone starts without them.
        static bool IsDelegates(Type t) =>
            typeof(Delegate).IsAssignableFrom(t) || (t.IsArray && IsDelegates(t.GetElementType())) || (IsList(t) && IsDelegates(t.GetGenericArguments()[0]));
        static bool IsElement(Type e) => !e.IsArray && !IsList(e) && IsSerializable(e);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsCustom(Type t)
        {
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == s_Engine);
        }

        internal static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in FieldsOf(type)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            // Past ten levels of nesting the value is returned as is, so the clone shares the
            // source's object; Unity's serializer instead stops copying at its depth limit of ten.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10) return v;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(HashSet<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                Type src = t.GetGenericTypeDefinition() == typeof(HashSet<>)
                    ? typeof(IEnumerable<>).MakeGenericType(t.GetGenericArguments())
                    : typeof(IDictionary<,>).MakeGenericType(t.GetGenericArguments());
                return t.GetConstructor(new[] { src }).Invoke(new[] { v });
            }
            if (t.IsValueType)
            {
                if (t.Assembly == s_Engine || !IsCustom(t)) return v;
                object box = v; // already a boxed copy
                CopyFields(v, box, t, map, depth + 1);
                return box;
            }
            if (!IsCustom(t)) return v;
            object n = New(t);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
