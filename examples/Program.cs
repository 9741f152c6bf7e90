// One short example of the SDK part: it plays the game's part (pay config, callback, payments) and sends the
// native layer's messages, printing what comes back.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

class Program
{
    const string CallbackObjectName = "SDKCallbackInf";

    static void Main()
    {
        // PlayerPrefs is pointed at a file in the temp folder, and the file is deleted first so
        // that each run starts from an empty save; File.Delete does not throw when the file is
        // absent, so the first run works too.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sdk_example_playerprefs.json");
        File.Delete(PlayerPrefs.FilePath);
        // Each line the SDK reports through Host.Output is printed indented and prefixed, so it
        // can be told apart from the example's own output.
        Host.Output = line => Console.WriteLine("   sdk log: " + line);

        // The pay config wakes with its items already set.
        GameObject configObject = new GameObject("U3DPayConfig");
        // Unity defers Awake on a component added to an inactive object until the object is
        // activated, so U3DPayConfig sees GPPayItems already filled when SetActive(true) runs
        // below.
        configObject.SetActive(false);
        U3DPayConfig config = configObject.AddComponent<U3DPayConfig>();
        // There are three items, with charge ids 1 to 3. Only id 3 is monthly, which is the id the
        // month card check below asks about.
        config.GPPayItems = new List<PayItem>
        {
            new PayItem { chargeId = 1, displayName = "100 Coins", gpName = "coins_100", gpPrice = 0.99f },
            new PayItem { chargeId = 2, displayName = "600 Coins", gpName = "coins_600", gpPrice = 4.99f },
            new PayItem { chargeId = 3, displayName = "Month Card", gpName = "month_card", gpPrice = 2.99f, isMonthly = true },
        };
        configObject.SetActive(true);

        // One ExampleCallback instance serves both JALDELIX.mInf and the callback object, so both
        // routes print through the same methods.
        ExampleCallback game = new ExampleCallback();
        JALDELIX.mInf = game;
        JALDELIX._onGotPackageListDataEvent = data => Console.WriteLine("package list event: " + data);
        // The object's name must equal CallbackObjectName, because Native finds it by that name.
        new GameObject(CallbackObjectName).AddComponent<SDKCallbackInf>().callback = game;

        Console.WriteLine("== native messages");
        // Each Native call prints the message and delivers it; what happens to the data is decided
        // by SDKCallbackInf.
        Native("giveUserReward", "{\"status\":\"200\",\"data\":[\"3_0_1\",\"1_1_1\",\"3_1_2\"]}");
        Native("reduceUserItems", "1000001_2");
        Native("onMailCountChanged", "3");
        Native("UseUIMode", "1");
        Native("onGotPackListData", "{\"status\":\"200\",\"param\":{\"WINDOW_TAP_DELAY\":\"60\",\"AD_REWARD_0\":\"50\"}}");
        // This is read right after onGotPackListData, so any entries that message added show up
        // here.
        foreach (KeyValuePair<string, string> pair in JALDELIX.serverDynamicData)
            Console.WriteLine("serverDynamicData[" + pair.Key + "] = " + pair.Value);
        Native("onGotCDKey", "{\"status\":\"0\"}");
        Native("jumpPage", "{\"page\":\"shop\"}");
        Native("commonMethod", "{\"param\": \"\", \"method\": \"getObjectAd\"}");

        Console.WriteLine("== payment");
        Payment payment = new Payment();
        // Init runs before any charge or query on this Payment instance.
        payment.Init();
        Console.WriteLine("TotalPay before: " + payment.TotalPay);
        // Charge id 2 is the "600 Coins" item of the config; the lambda prints the purchase result
        // it is given.
        payment.DoCharge(2, true, 0, 0, ok => Console.WriteLine("purchase of charge 2: " + (ok ? "paid" : "failed")));
        Console.WriteLine("TotalPay after: " + payment.TotalPay);
        payment.CheckMonthValidate(3, valid => Console.WriteLine("month card 3 valid: " + valid));
        // The details arrive as a SkuDetails, whose fields are printed as they came.
        payment.GetChargeDetail(1, details => Console.WriteLine("charge detail: cId " + details.mChargeIndex
            + ", product " + details.mProductId + ", price " + details.mPrice + ", title " + details.mTitle));

        Console.WriteLine("== calls to the billing class");
        // Only entries that start with the Payment class's full Java name are printed; other
        // recorded calls are left out.
        foreach (string call in AndroidJavaObject.Calls)
            if (call.StartsWith("com.games.gp.sdks.pay.Payment."))
                Console.WriteLine(call);
    }

    /// <summary>
    /// What the native layer does: a message to the callback object by name.
    /// </summary>
    static void Native(string method, string data)
    {
        // The message is printed before it is sent, so each reply appears after its message.
        Console.WriteLine("-> " + method + " " + data);
        // GameObject.Find returns null when no active object has that name. SendMessage calls the
        // method of that name on the object's components with the string argument.
        GameObject.Find(CallbackObjectName).SendMessage(method, data);
    }

    /// <summary>
    /// The methods that print show what SDKCallbackInf delivered; GetUserData, GetMaxScore and
    /// GetGameLevel answer with fixed values ("", 0 and 1).
    /// </summary>
    class ExampleCallback : SDKCallback
    {
        public void OnMailCountChanged(int count)
        {
            Console.WriteLine("mail count: " + count);
        }

        public void UseUIMode(int modeId)
        {
            Console.WriteLine("UI mode: " + modeId);
        }

        public void OnGotServerData(string data, List<GRewardItem> items)
        {
            Console.WriteLine("server data: " + data);
            foreach (GRewardItem item in items)
                Console.WriteLine("  item: itemId " + item.itemId + ", count " + item.count + ", typeId " + item.typeId + ", type " + item.type);
        }

        public string GetUserData()
        {
            return "";
        }

        public void JumpPage(string data)
        {
            Console.WriteLine("jump page: " + data);
        }

        public int GetMaxScore()
        {
            return 0;
        }

        public int GetGameLevel(bool isMax)
        {
            return 1;
        }

        public void ShowTips(string tip)
        {
            Console.WriteLine("tip: " + tip);
        }
    }
}
