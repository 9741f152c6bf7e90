/*
 * Provides a static JSON.Parse entry point that forwards to JSONNode.Parse, and a JSON array node.
 * The array keeps its children in insertion order in a list. Reads outside the list return a
 * JSONLazyCreator bound to the array instead of throwing, and writes outside it append. The array
 * renders as compact text, as indented text, or as a binary stream: a tag byte, the count, then
 * each child written recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Umeng
{
    #region Json and Json RPC API

    /// <summary>
    ///     Json API for serializing and deserializing JSON data.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        ///     Parse a JSON string and build a JSONNode from it. Returns null on invalid string.
        /// </summary>
        /// <param name="aJSON">JSON string to parse.</param>
        /// <returns></returns>
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    #endregion
    // End of JSON

    #region Rest API and Communication

    #region API Helper Objects

    /// <summary>
    ///     JSON Array.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        /// <summary>
        /// Entries added through the indexers or Add are never null, because a null value is
        /// replaced by a JSONNull first.
        /// </summary>
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray()
        {
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override bool IsArray { get { return true; } }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Any index below 0 or at or past Count yields a JSONLazyCreator holding this
                // array, so chained reads on missing entries do not throw.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                // Out-of-range writes append instead of failing. With two elements, arr[5] = x and
                // arr[-1] = x both place x at index 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        /// <summary>
        /// Arrays have no keys: the key is ignored, reads always give a lazy creator, and writes
        /// append.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                if (value == null)
                    value = new JSONNull();
                m_List.Add(value);
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// The key is ignored and the item is appended at the end.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            // Returns null for an invalid index instead of throwing.
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            var tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Returns the argument whether or not it was in the list; List.Remove drops only the first
        /// matching entry.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                // Iterates the live list, so changing the array during the loop makes the
                // enumerator throw InvalidOperationException.
                foreach (var N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            var resultString = "[ ";
            foreach (var N in m_List)
            {
                // The opening "[ " is 2 characters long, so the separator is added only after an
                // element has been written. [1,2] gives "[ 1, 2 ]", and an empty array gives "[
                // ]".
                if (resultString.Length > 2) resultString += ", ";
                resultString += N.ToString();
            }
            resultString += " ]";
            return resultString;
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            var resultString = "[ ";
            foreach (var N in m_List)
            {
                if (resultString.Length > 3) resultString += ", ";
                // Each element goes on its own line, indented one step past aPrefix; the closing
                // bracket is written at aPrefix.
                resultString += "\n" + aPrefix + aIndent + N.ToString(aIndent, aPrefix + aIndent);
            }
            resultString += "\n" + aPrefix + "]";
            return resultString;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Layout: one Array tag byte, a 4-byte count from BinaryWriter.Write(int), then each
            // child's own serialized form in order.
            aWriter.Write((byte) JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }

    #endregion
    #endregion

    public class DplusAgent
    {
        public static void track(string eventName)
        {
          
        }

        public static void track(string eventName, JSONObject jsonObject)
        {
           
        }

        public static void registerSuperProperty(JSONObject jsonObject)
        {
           
        }

        public static void unregisterSuperProperty(string propertyName)
        {
           

        }

        public static JSONNode getSuperProperty(string propertyName)
        {
            return null;
        }

        public static JSONObject getSuperProperties()
        {
           
            return null;
        }

        public static void clearSuperProperties()
        {
           
        }

        public static void setFirstLaunchEvent(string[] trackID)
        {
            
        }
    }

}
