// The SDK part (pay config, payments through the billing stand-in, native messages, pay callbacks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidHost;
using UnityEngine;
using Xunit;

public class SdkTests : IDisposable
{
    readonly List<string> log = new List<string>();
    /// <summary>
    /// One Recorder serves as both JALDELIX.mInf and the SDKCallbackInf callback, so every callback
    /// these tests trigger lands in its Calls.
    /// </summary>
    readonly Recorder game = new Recorder();

    public SdkTests()
    {
        Host.Reset();
        Host.Output = log.Add;
        // Each test gets its own prefs file, deleted in Dispose, so saved values never carry from
        // one test to the next.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sdk-test-" + Guid.NewGuid().ToString("N") + ".json");
        // These fields are static, so each is reset here; otherwise data, handlers and Java calls
        // from an earlier test would show up in a later one.
        AndroidJavaObject.Calls.Clear();
        JALDELIX.mInf = game;
        JALDELIX.serverDynamicData.Clear();
        JALDELIX._onGotPackageListDataEvent = null;
        // Native finds this object by the name given here.
        new GameObject("SDKCallbackInf").AddComponent<SDKCallbackInf>().callback = game;
    }

    public void Dispose()
    {
        // AnswerPaid is static; if it were not reset, tests that run after a paid test would get
        // paid answers.
        BillingPayment.AnswerPaid = false;
        File.Delete(PlayerPrefs.FilePath);
    }

    class Recorder : SDKCallback
    {
        /// <summary>
        /// Each callback is recorded as a short string so a whole sequence can be compared at once;
        /// the getters just return fixed values.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public void OnMailCountChanged(int count) { Calls.Add("mail " + count); }
        public void UseUIMode(int modeId) { Calls.Add("ui " + modeId); }
        public string GetUserData() { return ""; }
        public void JumpPage(string data) { Calls.Add("jump " + data); }
        public int GetMaxScore() { return 0; }
        public int GetGameLevel(bool isMax) { return 0; }
        public void ShowTips(string tip) { Calls.Add("tip " + tip); }

        public void OnGotServerData(string data, List<GRewardItem> items)
        {
            // Items are written as typeId_itemId_count:type, or as null when no list came, which
            // the status test relies on.
            Calls.Add("data " + data + " " + (items == null ? "null"
                : string.Join(",", items.Select(i => i.typeId + "_" + i.itemId + "_" + i.count + ":" + i.type))));
        }
    }

    /// <summary>
    /// A pay config that wakes with its items already set, as a scene's does.
    /// </summary>
    static U3DPayConfig Config(params PayItem[] items)
    {
        GameObject go = new GameObject("U3DPayConfig");
        // Unity runs Awake when an inactive object is first activated, so adding the component
        // while the object is inactive and activating it after GPPayItems is set lets Awake see
        // the items.
        go.SetActive(false);
        U3DPayConfig config = go.AddComponent<U3DPayConfig>();
        config.GPPayItems = new List<PayItem>(items);
        go.SetActive(true);
        return config;
    }

    static PayItem Item(int chargeId, string name, float price, bool monthly = false)
    {
        // displayName repeats the product name, which GetChargeDetail is expected to return as the
        // title.
        return new PayItem { chargeId = chargeId, gpName = name, gpPrice = price, displayName = name, isMonthly = monthly };
    }

    static void Native(string method, string data)
    {
        GameObject.Find("SDKCallbackInf").SendMessage(method, data);
    }

    [Fact]
    public void PayConfigLooksUpItemsAndListsCharges()
    {
        PayItem coins = Item(1, "coins", 0.99f);
        Config(coins, Item(2, "month", 2.99f, true));
        // Lookups go through a static method backed by the awakened config; an unknown id gives
        // null.
        Assert.Same(coins, U3DPayConfig.GetPayItem(1));
        Assert.Null(U3DPayConfig.GetPayItem(9));
        // Passing null asks for every charge, monthly or not, in list order.
        Assert.Equal(new[] { "coins", "month" }, U3DPayConfig.getAllCharges(null));
    }

    [Fact]
    public void ChargeListsFilterByMonthlyAndTakeMiNamesForMiPay()
    {
        // The null entry between the items is expected to be skipped without error.
        U3DPayConfig config = Config(new PayItem { chargeId = 1, gpName = "gp1", miName = "mi1" }, null,
            new PayItem { chargeId = 2, gpName = "gp2", miName = "mi2", isMonthly = true });
        Assert.Equal(new[] { "gp2" }, U3DPayConfig.getAllCharges(true));
        Assert.Equal(new[] { "gp1" }, U3DPayConfig.getAllCharges(false));
        // Setting isMIPay on the instance changes what the static getAllCharges returns: miName
        // instead of gpName.
        config.isMIPay = true;
        Assert.Equal(new[] { "mi1", "mi2" }, U3DPayConfig.getAllCharges(null));
    }

    [Fact]
    public void LookupLeavesOutItemsWithoutGpOrIosNameAndKeepsTheLastOfAChargeId()
    {
        PayItem later = Item(1, "later", 2);
        // Charge id 1 appears twice and the later item wins; an item with only iosName is kept,
        // and one with only miName is not.
        Config(Item(1, "first", 1), later, new PayItem { chargeId = 2, iosName = "ios" }, new PayItem { chargeId = 3, miName = "mi" });
        Assert.Same(later, U3DPayConfig.GetPayItem(1));
        Assert.NotNull(U3DPayConfig.GetPayItem(2));
        Assert.Null(U3DPayConfig.GetPayItem(3));
    }

    [Fact]
    public void PaymentThroughUnpaidBillingStandIn()
    {
        Config(Item(1, "coins", 0.99f), Item(2, "gems", 4.99f), Item(3, "month", 2.99f, true), Item(4, "month_plus", 5.99f, true));
        Payment payment = new Payment();
        // Init is expected to hand the gp names to billing split by isMonthly, keeping list order.
        payment.Init();
        Assert.Equal(new[] { "coins", "gems" }, BillingPayment.Products);
        Assert.Equal(new[] { "month", "month_plus" }, BillingPayment.MonthlyProducts);

        List<string> answers = new List<string>();
        // With AnswerPaid false every answer is false and arrives at once, in call order, as the
        // asserted list shows.
        payment.DoCharge(2, true, 0, 0, ok => answers.Add("buy " + ok));
        payment.CheckMonthValidate(3, ok => answers.Add("month " + ok));
        // The price 0.99 comes back formatted as $0.99, and the title is the item's displayName.
        payment.GetChargeDetail(1, d => answers.Add("detail " + d.mChargeIndex + " " + d.mProductId + " " + d.mPrice + " " + d.mTitle));
        payment.upgardeChargeTo(4, 3, 0, 0, ok => answers.Add("upgrade " + ok));

        Assert.Equal(new[] { "buy False", "month False", "detail 1 coins $0.99 coins", "upgrade False" }, answers);
        Assert.Equal(0, payment.TotalPay);
        Assert.Equal(0, payment.TodayPay);
        // No unpaid charge adds to the totals or sends a payment log.
        Assert.DoesNotContain(AndroidJavaObject.Calls, call => call.StartsWith("com.sdk.log"));
    }

    [Fact]
    public void PaidPurchasesAddThePriceAndSendThePaymentLog()
    {
        PayItem gems = Item(2, "gems", 4.99f);
        Config(gems, Item(3, "month", 2.99f, true), Item(4, "month_plus", 5.99f, true));
        Payment payment = new Payment();
        payment.Init();
        BillingPayment.AnswerPaid = true;

        List<bool> answers = new List<bool>();
        // Charging by id and by PayItem each add 4.99.
        payment.DoCharge(2, true, 7, 9, answers.Add);
        payment.DoCharge(gems, false, 8, 1, answers.Add);
        // Upgrading from charge 3 to charge 4 adds the difference 5.99 − 2.99 = 3, and checking a
        // month adds nothing, so the total is 4.99 × 2 + 3 = 12.98.
        payment.upgardeChargeTo(4, 3, 0, 2, answers.Add);
        payment.CheckMonthValidate(3, answers.Add);

        Assert.Equal(new[] { true, true, true, true }, answers);
        Assert.Equal(4.99f * 2 + 3f, payment.TotalPay, 3);
        Assert.Equal(4.99f * 2 + 3f, payment.TodayPay, 3);
        // The third and fourth arguments are logged as itemId and consumePath; the first sendLog
        // argument is 3 for the DoCharge with true and for the upgrade, and 2 for the DoCharge
        // with false.
        Assert.Contains("com.sdk.log.LogSender.sendLog(3,{\"chargeId\":2,\"itemId\":7,\"consumePath\":9})", AndroidJavaObject.Calls);
        Assert.Contains("com.sdk.log.LogSender.sendLog(2,{\"chargeId\":2,\"itemId\":8,\"consumePath\":1})", AndroidJavaObject.Calls);
        Assert.Contains("com.sdk.log.LogSender.sendLog(3,{\"chargeId\":4,\"itemId\":0,\"consumePath\":2})", AndroidJavaObject.Calls);
    }

    [Fact]
    public void PaidMiPurchaseAddsTheMiPriceItWasSoldFor()
    {
        // gpPrice 0.99 and miPrice 6 differ, so the total shows which of the two prices was used.
        U3DPayConfig config = Config(new PayItem { chargeId = 1, gpName = "gp", gpPrice = 0.99f, miName = "mi", miPrice = 6 });
        config.isMIPay = true;
        Payment payment = new Payment();
        payment.Init();
        BillingPayment.AnswerPaid = true;

        // A null callback is accepted.
        payment.DoCharge(1, true, 0, 0, null);

        // With MI pay the log carries the mi name as its code and 6 as its price, and 6, not 0.99,
        // is added to the total.
        Assert.Contains(AndroidJavaObject.Calls, call => call.Contains("\"code\":\"mi\",\"price\":\"6\""));
        Assert.Equal(6f, payment.TotalPay);
    }

    [Fact]
    public void NativeMessagesAreParsedAndHandedToTheCallback()
    {
        string package = null;
        JALDELIX._onGotPackageListDataEvent = data => package = data;
        string packageData = "{\"status\":\"200\",\"param\":{\"WINDOW_TAP_DELAY\":\"60\",\"AD_REWARD_0\":50}}";

        // The messages are sent in this order and, apart from the package list, each one lands in
        // Calls in the same order.
        Native("giveUserReward", "{\"status\":\"200\",\"data\":[\"1_5_2\"]}");
        // A bare string like 1000001_2 is expected to become typeId 0, itemId 1000001 and count 2,
        // with the raw string passed on as the data.
        Native("reduceUserItems", "1000001_2");
        Native("onMailCountChanged", "3");
        Native("UseUIMode", "1");
        // The package list goes to the event and the JALDELIX fields, not to the Recorder.
        Native("onGotPackListData", packageData);
        // A status of 0 gives only a tip and no data.
        Native("onGotCDKey", "{\"status\":\"0\"}");
        Native("onGotCDKey", "{\"status\":\"200\",\"data\":[\"2_7_1\"]}");
        Native("jumpPage", "{\"page\":\"shop\"}");

        Assert.Equal(new[]
        {
            "data {\"status\":\"200\",\"data\":[\"1_5_2\"]} 1_5_2:添加物品",
            "data 1000001_2 0_1000001_2:消耗物品",
            "mail 3",
            "ui 1",
            "tip Invalid Code",
            "data {\"status\":\"200\",\"data\":[\"2_7_1\"]} 2_7_1:升级物品",
            "jump {\"page\":\"shop\"}",
        }, game.Calls);
        Assert.Equal(packageData, package);
        Assert.Equal(packageData, JALDELIX.serverControlData);
        Assert.Equal("60", JALDELIX.serverDynamicData["WINDOW_TAP_DELAY"]);
        // The number 50 in param is stored as the string "50", just like the quoted 60.
        Assert.Equal("50", JALDELIX.serverDynamicData["AD_REWARD_0"]);
    }

    [Fact]
    public void RewardTypesMapByTypeAndForType3ByItemId()
    {
        // All seven items arrive in one message and produce a single callback.
        Native("giveUserReward", "{\"status\":\"200\",\"data\":[\"1_1_1\",\"2_1_1\",\"3_1_1\",\"3_0_1\",\"3_-1_1\",\"3_5_1\",\"9_1_1\"]}");
        // For type 3 the label depends on itemId: 1, 0 and -1 each have their own, while 5 falls
        // back to the type-1 label, and type 9 is unknown.
        Assert.EndsWith(" 1_1_1:添加物品,2_1_1:升级物品,3_1_1:解锁到指定关卡,3_0_1:解锁后面关卡,3_-1_1:开启全关卡,3_5_1:添加物品,9_1_1:类型未知",
            Assert.Single(game.Calls));
    }

    [Fact]
    public void RewardWithStatusZeroIsDroppedAndWithoutDataGivesRawStringAndNullItems()
    {
        // A status of 0 drops the message, whether it is sent as a string or as a number.
        Native("giveUserReward", "{\"status\":\"0\",\"data\":[\"1_1_1\"]}");
        Native("giveUserReward", "{\"status\":0,\"data\":[\"1_1_1\"]}");
        // Status 200 without data still calls back, with the raw string and null items.
        Native("giveUserReward", "{\"status\":\"200\"}");
        Assert.Equal(new[] { "data {\"status\":\"200\"} null" }, game.Calls);
    }

    [Fact]
    public void PayCallbackHandsOnSuccessAndParsedFailure()
    {
        GameObject go = new GameObject("U3DPayCallback_test");
        U3DPayCallback callback = go.AddComponent<U3DPayCallback>();
        List<string> got = new List<string>();
        callback.OnSuccessEvt = goodsId => got.Add("ok " + goodsId);
        callback.OnFailEvt = (goodsId, msg) => got.Add("fail " + goodsId + " " + msg);

        go.SendMessage("OnSuccess", "gems");
        // OnFail parses goodsId and msg from JSON; a missing goodsId becomes empty, and an empty
        // string leaves both empty.
        go.SendMessage("OnFail", "{\"goodsId\":\"gems\",\"msg\":\"STRING_BILLING_RESPONSE_RESULT_USER_CANCELED\"}");
        go.SendMessage("OnFail", "{\"msg\":\"STRING_BILLING_FAILED_INIT_NO_FINISH\"}");
        go.SendMessage("OnFail", "");

        Assert.Equal(new[]
        {
            "ok gems",
            "fail gems STRING_BILLING_RESPONSE_RESULT_USER_CANCELED",
            "fail  STRING_BILLING_FAILED_INIT_NO_FINISH",
            "fail  ",
        }, got);
    }
}
