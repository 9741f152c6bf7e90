// Stand-in for the Unity engine's Instantiate: deep copy of a GameObject tree with serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        // Unity's serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!serializedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AnyInstance))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        {
                            list.Add(f);
                        }
                    }
                }
                serializedFields[type] = fields = list.ToArray();
            }
            return fields;
        }

        internal static bool IsUserSerializable(Type t)
        {
            return (t.IsClass || t.IsValueType && !t.IsPrimitive && !t.IsEnum) && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsEngine(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                return original.CloneAsset();
            }
            var map = new Dictionary<Object, Object>();
            bool wasAsset = AssetMode;
            AssetMode = false;
            defer++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(pair.Key is Transform && pair.Key.GetType() == typeof(Transform)))
                    {
                        CopyFields(c, pair.Value, map);
                    }
                }
                Transform t = copy.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent == null || worldSpace)
                {
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                }
            }
            finally
            {
                defer--;
                AssetMode = wasAsset;
            }
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            Transform t = go.transform;
            if (parent != null)
            {
                RemoveRoot(go);
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var dst = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.gameObject = go;
                go.components.Add(dst);
                map[c] = dst;
                if (c is Behaviour b)
                {
                    ((Behaviour)dst).SetEnabledSilently(b.enabled);
                }
            }
            foreach (Transform child in src.transform.children)
            {
                if (!child.destroyed)
                {
                    CopyTree(child.gameObject, t, map);
                }
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (engine ? !f.IsStatic : Array.IndexOf(SerializedFields(t), f) >= 0)
                    {
                        object v = CopyValue(f.GetValue(src), map, engine, depth);
                        if (v != Skip)
                        {
                            f.SetValue(dst, v);
                        }
                    }
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            // A null field of a [Serializable] class type stays null here, whereas Unity's
            // serializer, for a field without [SerializeReference], puts a new default instance of
            // the declared type into such a field.
            if (v == null || v is string)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsValueType)
            {
                return v;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, engine, depth);
                    if (e == Skip)
                    {
                        return Skip;
                    }
                    copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, engine, depth);
                    if (e == Skip)
                    {
                        return Skip;
                    }
                    copy.Add(e);
                }
                return copy;
            }
            if ((IsUserSerializable(t) || v is Events.UnityEventBase) && depth < 10)
            {
                // The copy is built from the value's runtime type, so a derived instance held in a
                // base-typed field keeps its subtype in the clone; Unity's plain field
                // serialization uses the declared field type and so drops the subtype.
                object copy = NewInstance(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return engine ? v : Skip;
        }

        internal static object NewInstance(Type t)
        {
            return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
