// Stand-in for the Umeng SDK (Umeng.Analytics) and the JSON nodes its JSONArray builds on (JSONNode, JSONObject, JSONData, JSONNull).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static List<string> Logged = new List<string>();

        /// <summary>
        /// Only records the call and logs it; unlike the real SDK, no session is started and
        /// nothing is sent.
        /// </summary>
        public static void Start()
        {
            Logged.Add("Start");
            Debug.Log("[Umeng] Start");
        }
    }

    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7
    }

    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }

    public abstract class JSONNode
    {
        public virtual JSONNodeType Tag { get { return JSONNodeType.None; } }
        public virtual bool IsArray { get { return false; } }
        public virtual int Count { get { return 0; } }

        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }

        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        internal virtual string ToString(string aIndent, string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public virtual int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsFloat;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
            set { Value = value ? "true" : "false"; }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONData(n);
        }

        public static implicit operator JSONNode(float n)
        {
            return new JSONData(n);
        }

        public static implicit operator JSONNode(bool b)
        {
            return new JSONData(b);
        }

        private static readonly JsonSerializerOptions quoteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static string Quote(string s)
        {
            return JsonSerializer.Serialize(s, quoteOptions);
        }

        // Returns null when the text is not JSON.
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                // Parsing is strict JSON through System.Text.Json, so text that SimpleJSON's own
                // lenient parser accepts, such as single-quoted strings, gives null here.
                using (JsonDocument doc = JsonDocument.Parse(aJSON))
                {
                    return FromElement(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, FromElement(p.Value));
                    }
                    return obj;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Number:
                    return new JSONData(e.GetRawText(), JSONNodeType.Number);
                case JsonValueKind.True:
                    return new JSONData(true);
                case JsonValueKind.False:
                    return new JSONData(false);
                default:
                    return new JSONNull();
            }
        }
    }

    // A string, number or bool value; numbers and bools keep their JSON text.
    public class JSONData : JSONNode
    {
        private string m_Data;
        private JSONNodeType m_Type;

        public JSONData(string aData)
            : this(aData, JSONNodeType.String)
        {
        }

        public JSONData(int aData)
            : this(aData.ToString(CultureInfo.InvariantCulture), JSONNodeType.Number)
        {
        }

        public JSONData(float aData)
            : this(aData.ToString(CultureInfo.InvariantCulture), JSONNodeType.Number)
        {
        }

        public JSONData(bool aData)
            : this(aData ? "true" : "false", JSONNodeType.Boolean)
        {
        }

        internal JSONData(string aData, JSONNodeType aType)
        {
            m_Data = aData;
            m_Type = aType;
        }

        public override JSONNodeType Tag { get { return m_Type; } }

        public override string Value
        {
            get { return m_Data; }
            set
            {
                m_Data = value;
                m_Type = JSONNodeType.String;
            }
        }

        public override string ToString()
        {
            return m_Type == JSONNodeType.String ? Quote(m_Data) : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            int i;
            if (m_Type == JSONNodeType.Boolean)
            {
                aWriter.Write((byte)JSONBinaryTag.BoolValue);
                aWriter.Write(m_Data == "true");
            }
            else if (m_Type == JSONNodeType.Number && int.TryParse(m_Data, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                aWriter.Write((byte)JSONBinaryTag.IntValue);
                aWriter.Write(i);
            }
            else if (m_Type == JSONNodeType.Number)
            {
                aWriter.Write((byte)JSONBinaryTag.DoubleValue);
                aWriter.Write(double.Parse(m_Data, CultureInfo.InvariantCulture));
            }
            else
            {
                aWriter.Write((byte)JSONBinaryTag.Value);
                aWriter.Write(m_Data);
            }
        }
    }

    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override string Value { get { return "null"; } set { } }

        public override string ToString()
        {
            return "null";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write("null");
        }
    }

    public class JSONObject : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override int Count { get { return m_Dict.Count; } }

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                // A missing key gives a JSONLazyCreator, which in this stub is not == null because
                // JSONNode overloads no equality operator; SimpleJSON overloads == so that such a
                // node compares equal to null.
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { m_Dict[aKey] = value ?? new JSONNull(); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_Dict.Count ? null : new List<JSONNode>(m_Dict.Values)[aIndex]; }
            set
            {
                if (aIndex >= 0 && aIndex < m_Dict.Count)
                {
                    m_Dict[new List<string>(m_Dict.Keys)[aIndex]] = value ?? new JSONNull();
                }
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[string.IsNullOrEmpty(aKey) ? System.Guid.NewGuid().ToString() : aKey] = aItem ?? new JSONNull();
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
            {
                return null;
            }
            var item = new List<KeyValuePair<string, JSONNode>>(m_Dict)[aIndex];
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            foreach (var kv in m_Dict)
            {
                if (kv.Value == aNode)
                {
                    m_Dict.Remove(kv.Key);
                    break;
                }
            }
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (var kv in m_Dict)
                {
                    yield return kv.Value;
                }
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{ ");
            foreach (var kv in m_Dict)
            {
                if (sb.Length > 2)
                {
                    sb.Append(", ");
                }
                sb.Append(Quote(kv.Key)).Append(": ").Append(kv.Value.ToString());
            }
            return sb.Append(" }").ToString();
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            var sb = new StringBuilder("{ ");
            foreach (var kv in m_Dict)
            {
                if (sb.Length > 3)
                {
                    sb.Append(", ");
                }
                sb.Append("\n" + aPrefix + aIndent + Quote(kv.Key) + ": " + kv.Value.ToString(aIndent, aPrefix + aIndent));
            }
            return sb.Append("\n" + aPrefix + "}").ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (var kv in m_Dict)
            {
                aWriter.Write(kv.Key);
                kv.Value.Serialize(aWriter);
            }
        }
    }

    // Stands for a missing entry; becomes real in its parent when something is assigned to it.
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
            {
                m_Node.Add(aVal);
            }
            else
            {
                m_Node.Add(m_Key, aVal);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                var tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                var tmp = new JSONObject();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(JSONNode aItem)
        {
            var tmp = new JSONArray();
            tmp.Add(aItem);
            Set(tmp);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var tmp = new JSONObject();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override string Value
        {
            get { return ""; }
            set { Set(new JSONData(value)); }
        }

        public override int AsInt
        {
            get { return 0; }
            set { Set(new JSONData(value)); }
        }

        public override float AsFloat
        {
            get { return 0f; }
            set { Set(new JSONData(value)); }
        }

        public override bool AsBool
        {
            get { return false; }
            set { Set(new JSONData(value)); }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
