/*
 * Receives string messages, turns them into typed values and passes them either to the SDKCallback
 * held in callback or into JALDELIX's static fields and event. Reward replies are JSON with a
 * status and a data array of "type_itemId_count" strings. giveUserReward checks the status, and
 * ParseReward turns each string into a GRewardItem before a single OnGotServerData call.
 * onGotCDKey checks a code reply and then reuses the reward path, while reduceUserItems builds a
 * single consume item. onGotPackListData stores the raw reply and copies its param entries into
 * JALDELIX.serverDynamicData before raising the package-list event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class SDKCallbackInf : MonoBehaviour
{
    /// <summary>
    /// Receives every parsed result; when it is unset, handlers still parse but notify no one.
    /// </summary>
    internal SDKCallback callback;

    void Awake()
    {
        // Keeps this handler object alive across scene loads so messages that arrive after a load
        // still find it.
        DontDestroyOnLoad(gameObject);
    }

    void PrintLog( string message )
    {
        // Every trace is logged at error level, including normal traffic.
        Debug.LogError("SDKCallbackInf "+message );
    }

    /// <summary>
    /// 邮箱数量发生改变
    /// </summary>
    /// <param name="data">待领取的邮件数量</param>
    internal void onMailCountChanged(string data)
    {
        PrintLog("onMailCountChanged:" + data);

        // data must be a plain integer string; int.Parse throws otherwise, before the callback is
        // reached.
        int count = int.Parse(data);

        if (callback != null)
            callback.OnMailCountChanged(count);
    }

    /// <summary>
    /// sdk 返回reward
    /// </summary>
    /// <param name="data"></param>
    internal void giveUserReward( string data )
    {
		//20150930_12:24:02_INFO: giveUserReward:{"status":"200","data":["3_0_1","1_1_1","3_1_2"]}
		PrintLog("giveUserReward:"+ data);

        if(string.IsNullOrEmpty(data))
            return;

        // MiniJSON yields null here for text that is not a JSON object, and the check below
        // catches that.
        Dictionary<string, object> json = MiniJSON.Json.Deserialize( data ) as Dictionary<string, object>;

		if(json == null) {
			Debug.LogError("解析出来的数据 = "+ json);
			return ;
		}

        // string.Concat turns the status value into text, so a numeric 0 and the string "0" both
        // end the call without notifying the callback.
        if("0" == string.Concat(json["status"]))
            return;

        List<object> rewards = null;

        if(json.ContainsKey("data")) {
            // Without a "data" array, rewards stays null and ParseReward reports the raw reply
            // with a null item list.
            rewards = json["data"] as List<object>;
        } 

        ParseReward(data, rewards != null ? rewards.ToArray() : null );
    }

    private void ParseReward( string serverData,  object[] datas )
    {
        // A null array still notifies the callback, passing the raw reply with no items.
        if(datas == null)
        {
            if (callback != null)
                 callback.OnGotServerData(serverData, null);
            return;
        }


        List<GRewardItem> items = new List<GRewardItem>();

        int type, itemId;
        // TryParse writes 0 into a field that fails to parse; the resets below apply per entry.
        int count = -1;

        for (int i = 0; i < datas.Length; i++)
        {
            // Each entry is "type_itemId_count"; for example "3_1_2" gives typeId 3, itemId 1 and
            // count 2.
            string data = datas[i].ToString();
            string[] parts = data.Split('_');

            type = -1;
            itemId = -1;
            count = -1;

            int.TryParse(parts[0],out type);
            int.TryParse(parts[1],out itemId);
            int.TryParse(parts[2], out count);
            
            GRewardItem item = new GRewardItem();
            item.itemId = itemId;
            item.count = count;
            item.typeId = type;
            // The item is added before its type is set; the list holds the same object, so the
            // switch below still applies to it.
            items.Add(item);

            switch (type)
            {
                // Wire codes are one above the enum: code 1 maps to 添加物品 (0) and code 2 to 升级物品
                // (1).
                case 1:
                    item.type = GRewardType.添加物品;
                    break;

                case 2:
                    item.type = GRewardType.升级物品;
                    break;

                case 3:
                    // For code 3, itemId picks the unlock kind: 1 unlocks to a given level, 0
                    // unlocks the following levels and -1 opens all of them; any other itemId
                    // leaves type at its default 添加物品.
                    if (itemId == 1)
                    {
                        item.type = GRewardType.解锁到指定关卡;
                    }
                    else if (itemId == 0)
                    {
                        item.type = GRewardType.解锁后面关卡;
                    }
                    else if (itemId == -1)
                    {
                        item.type = GRewardType.开启全关卡;
                    }
                    break;

                default:
                    item.type = GRewardType.类型未知;
                    break;
            }

        }
        
        // One call carries all parsed items together with the original JSON text.
        if(callback!=null)
            callback.OnGotServerData(serverData,items);
    }

    /// <summary>
    /// 返回物品为 reduce 1000001_2   格式
    /// </summary>
    /// <param name="items"></param>
    internal void reduceUserItems(string items)
    {
        PrintLog("reduceUserItems:" + items);

        if (string.IsNullOrEmpty(items))
        {
            return;
        }

        // A non-numeric or short input makes Parse or the index throw, and the empty catch ends
        // the call with no callback.
        try
        {
            List<GRewardItem> datalist = new List<GRewardItem>();

            // "1000001_2" gives itemId 1000001 and count 2, while typeId stays 0.
            string[] datas = items.Split('_');
			int id = int.Parse(datas[0]);
			int count = int.Parse(datas[1]);
		
			GRewardItem item = new GRewardItem();
            item.itemId = id;
            item.count = count;
            item.type = GRewardType.消耗物品;
            datalist.Add(item);

            // The callback gets the raw "id_count" text as its server data, not JSON.
            if (callback != null)
                callback.OnGotServerData(items, datalist);
        }
        catch
        {
        }

    }

    internal void commonMethod( string data )
    {
        //20151109_16:55:04_INFO: commonMethod:{"param": "", "method": "getObjectAd"}
        
        Dictionary<string, object> json = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
        // The method and param are only logged; nothing is forwarded.
        string method = json["method"].ToString();
        string param = json["param"].ToString();

        PrintLog("commonMethod:" + method + "," + param);
    }

    internal void onGotPackListData( string data)
    {
        //{"status": "200", "param": {"windowTapDelay": "60", "AD_REWARD_1": "50", "AD_REWARD_0": "50" }}
        PrintLog("onGotPackListData:" + data);

        // A non-empty reply is stored whole in JALDELIX.serverControlData, and then its param
        // object is spread into serverDynamicData.
        if (data != "")
        {
            //20150911_17:24:07_INFO: onGotPackListData:{"status":"200","param":{"WINDOW_TAP_DELAY":"60"}}
            JALDELIX.serverControlData = data;
            Dictionary<string, object> json = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
            if(json!=null)
            {
                if (json.ContainsKey("param"))
                {
                    Dictionary<string, object> param = json["param"] as Dictionary<string, object>;
               
                    ParseParam(param);
                }
            }
        }

        // The package-list event fires even for an empty reply and receives the same text.
        if (JALDELIX._onGotPackageListDataEvent != null)
        {
            JALDELIX._onGotPackageListDataEvent(data);
        }
    }

    private void ParseParam(Dictionary<string, object> json)
    {
        IEnumerator e = json.Keys.GetEnumerator();

        while (e.MoveNext())
        {
            string id = e.Current.ToString();

            // Empty keys are skipped.
            if (!string.IsNullOrEmpty(id))
            {
                string val = json[id].ToString();

                // Values are stored as strings and replace earlier ones with the same key;
                // {"WINDOW_TAP_DELAY":"60"} sets serverDynamicData["WINDOW_TAP_DELAY"] to "60".
                JALDELIX.serverDynamicData[id] = val;
            }
        }
    }

    internal void onGotCDKey( string data)
    {
        PrintLog("onGotCDKey:" + data);

        if (string.IsNullOrEmpty(data))
        {
            if (JALDELIX.mInf != null) JALDELIX.mInf.ShowTips("Invalid Code");
        }
        else
        {
            Dictionary<string, object> json = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;

            // An unparseable reply or status "0" gives the same tip as an empty one.
            if (json == null || "0" == string.Concat(json["status"]))
            {
                if (JALDELIX.mInf != null) JALDELIX.mInf.ShowTips("Invalid Code");
            }
            else
            {
                // The full reply goes back through giveUserReward, which parses it again and
                // delivers its data entries as rewards.
                giveUserReward(data);
            }
        }

    }

    /// <summary>
    /// 跳转页面 统一设计 消息必须都以服务器为主
    /// </summary>
    /// <param name="data"></param>
    internal void jumpPage(string data)
    {
        PrintLog("jumpPage : " + data);
        if (callback != null)
            callback.JumpPage(data);
    }

    /// <summary>
    /// iPhoneX
    /// </summary>
    /// <param name="data"></param>
    internal void UseUIMode(string data)
    {
        PrintLog("UseUIMode:" + data);

        // data must be an integer string, and the parsed value is passed on as the UI mode index.
        int index = int.Parse(data);

        if (callback != null)
            callback.UseUIMode(index);
    }
}
