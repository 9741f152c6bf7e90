// Stand-in for the Unity engine (UnityEngine.JsonUtility): serialized fields of [Serializable] types to and from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
            {
                return "";
            }
            var options = new JsonSerializerOptions { WriteIndented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            return WriteObject(obj, obj.GetType(), 0).ToJsonString(options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object obj = Host.NewInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (JsonNode.Parse(json) is JsonObject o)
            {
                ReadObject(o, objectToOverwrite, objectToOverwrite.GetType());
            }
            else
            {
                throw new ArgumentException("JSON parse error: The document root must be an object.");
            }
        }

        static bool Supported(Type t)
        {
            if (t.IsArray)
            {
                // Array and List<> types are judged only by their element type here, so jagged
                // arrays, multidimensional arrays and lists of lists count as supported and get
                // written and read. Unity's serializer does not handle such nested or
                // multidimensional containers and skips those fields.
                return Supported(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Supported(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Host.IsUserSerializable(t);
        }

        static JsonObject WriteObject(object obj, Type type, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var o = new JsonObject();
            foreach (FieldInfo f in Host.SerializedFields(type))
            {
                if (Supported(f.FieldType))
                {
                    o[f.Name] = WriteValue(f.GetValue(obj), f.FieldType, depth);
                }
            }
            return o;
        }

        static JsonNode WriteValue(object v, Type t, int depth)
        {
            if (t == typeof(string))
            {
                return JsonValue.Create((string)v ?? "");
            }
            if (t.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(v));
            }
            if (t.IsPrimitive)
            {
                switch (v)
                {
                    case bool b: return JsonValue.Create(b);
                    case float f: return JsonValue.Create(f);
                    case double d: return JsonValue.Create(d);
                    case char c: return JsonValue.Create((int)c);
                    case ulong u: return JsonValue.Create(u);
                    default: return JsonValue.Create(Convert.ToInt64(v));
                }
            }
            if (t.IsArray || t.IsGenericType)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var a = new JsonArray();
                foreach (object item in (IEnumerable)v ?? new object[0])
                {
                    a.Add(WriteValue(item, e, depth));
                }
                return a;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return new JsonObject { ["instanceID"] = v is Object o && o ? o.GetInstanceID() : 0 };
            }
            return depth < 10 ? WriteObject(v ?? Host.NewInstance(t), t, depth + 1) : new JsonObject();
        }

        static void ReadObject(JsonObject o, object target, Type type)
        {
            foreach (FieldInfo f in Host.SerializedFields(type))
            {
                if (o.TryGetPropertyValue(f.Name, out JsonNode node) && node != null && Supported(f.FieldType))
                {
                    f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target)));
                }
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonNode node, Type t, object existing)
        {
            if (node == null || typeof(Object).IsAssignableFrom(t))
            {
                return existing;
            }
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum)
            {
                return Scalar(node, t);
            }
            if (t.IsArray || t.IsGenericType)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonNode item in node.AsArray())
                {
                    items.Add(ReadValue(item, e, e.IsValueType ? Activator.CreateInstance(e) : null));
                }
                return MakeList(t, e, items);
            }
            object inst = existing ?? Host.NewInstance(t);
            ReadObject(node.AsObject(), inst, t);
            return inst;
        }

        internal static object MakeList(Type t, Type e, List<object> items)
        {
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    a.SetValue(items[i], i);
                }
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // A JSON string, number or bool as a string, primitive or enum.
        internal static object Scalar(JsonNode node, Type t)
        {
            JsonValue v = node.AsValue();
            JsonValueKind kind = v.GetValueKind();
            if (t == typeof(string))
            {
                return kind == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            }
            if (t == typeof(bool))
            {
                return kind == JsonValueKind.String ? bool.Parse(v.GetValue<string>()) : v.GetValue<bool>();
            }
            if (t.IsEnum && kind == JsonValueKind.String)
            {
                return Enum.Parse(t, v.GetValue<string>(), true);
            }
            double d = kind == JsonValueKind.String ? double.Parse(v.GetValue<string>(), System.Globalization.CultureInfo.InvariantCulture) : v.GetValue<double>();
            if (t.IsEnum)
            {
                return Enum.ToObject(t, (long)d);
            }
            if (t == typeof(long) && kind == JsonValueKind.Number && v.TryGetValue(out long l))
            {
                return l;
            }
            return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(d, t) : Convert.ChangeType(Math.Round(d), t);
        }
    }
}
