/*
 * Loads a JSON table from Resources that maps event names to tracking names, and translates names
 * through it. Init must run once before lookups; a second call throws, because the static
 * dictionary keeps its keys and Add rejects duplicates.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AdjustEventJson
{
    public int[] id;
    public string[] name;
    public string[] param;
}

public class AdjustTrackName
{
    static Dictionary<string,string> dic = new Dictionary<string, string>();

    public static void Init()
    {
        string result = Resources.Load<TextAsset>("Config/adjust_events").text;
        AdjustEventJson data = JsonMapper.ToObject<AdjustEventJson>(result);
        // The loop runs over id, so name and param must be at least as long.
        for (int i = 0; i < data.id.Length; i++)
        {
            dic.Add(data.name[i],data.param[i]);
        }
      
    }
    
    public static string GetAdjustTrackName(string eventName)
    {
       
        if (dic.ContainsKey(eventName))
        {
            return dic[eventName];
        }

        // Unknown names pass through unchanged.
        return eventName;
    }
    
}
