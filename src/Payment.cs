/*
 * Connects game purchases to a static Android Java payment class. Init hands over every one-time
 * and monthly charge code. After that, each purchase, subscription check or detail query turns
 * PayItem data into JSON and calls a Java method, passing the name of a new GameObject that
 * carries a U3DPayCallback; the success and fail delegates on that component turn the reply into
 * the caller's Action. In the Unity Editor no Java is touched: charges succeed at once and queries
 * yield null. Successful payments add their price to spending totals kept in PlayerPrefs.
 */
using UnityEngine;

using System;
using System.Collections.Generic;




class Payment {
    /// <summary>
    /// Stays null until Init runs outside the Editor; every device-side call except
    /// GetChargeDetailImmediate uses it without a null check, so Init must come first.
    /// </summary>
    private AndroidJavaClass mJava;

    internal void Init() {
        if (Application.isEditor)
            return;

        Debug.LogError("Try init Payment");
        mJava = new AndroidJavaClass("com.games.gp.sdks.pay.Payment");
        // false selects one-time charges and true selects monthly ones; each list becomes a
        // separate Java String array.
        var oneTimeCharges = U3DPayConfig.getAllCharges(false);
        var monthlyCharges = U3DPayConfig.getAllCharges(true);
        mJava.CallStatic("setProducts", javaArrayFromCS(oneTimeCharges), javaArrayFromCS(monthlyCharges));
    }

    /// <summary>
    /// Builds a Java String array through java.lang.reflect.Array: newInstance allocates
    /// values.Length slots, then each slot is set to a new Java String. An empty input gives a
    /// zero-length array.
    /// </summary>
    private AndroidJavaObject javaArrayFromCS(string[] values) {
        AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
        AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass("java.lang.String"), values.Length);
        for (int i = 0; i < values.Length; ++i) {
            arrayClass.CallStatic("set", arrayObject, i, new AndroidJavaObject("java.lang.String", values[i]));
        }
        return arrayObject;
    }


    /// <summary>
    /// The GameObject name joins the current tick count and the tag, for example "U3DPayCallback_"
    /// + ticks + "DoCharge_5", and that name is what each Java call receives as its reply target.
    /// </summary>
    private U3DPayCallback createPayCallback(string tag) {
        return new GameObject("U3DPayCallback_" + DateTime.Now.Ticks + tag).AddComponent<U3DPayCallback>();
    }

    /// <summary>
    /// Resolves the PayItem by id, then follows the same flow as the PayItem overload. In the
    /// Editor it adds gpPrice to both totals and reports success at once, with no native call and
    /// no payment log.
    /// </summary>
    public void DoCharge(int chargeId, bool isBuyItem, int itemIdFor, int consumePath, Action<bool> _callback) {
        PayItem item = U3DPayConfig.GetPayItem(chargeId);
        if (Application.isEditor) {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;

            if (_callback != null)
                _callback(true);

            return;
        }

        var callback = createPayCallback("DoCharge_" + chargeId);
        // Totals are updated before the caller's callback runs, and the payment log is sent after
        // it.
        callback.OnSuccessEvt = delegate(string goodsId) {
            onPaySuccess(item);

            if (_callback != null)
                _callback(true);
            JALDELIX.log.SendPaymentLog(isBuyItem, chargeId, itemIdFor, consumePath);
        };
        callback.OnFailEvt = delegate(string goodsId, string message) {
            if (_callback != null)
                _callback(false);
        };

        var s = getPayData(item);
        Debug.LogError("s=" + s);
        if (item.isMonthly) {
            mJava.CallStatic("Buy", s, item.isMonthly, callback.name);
        }
        else {
            mJava.CallStatic("Buy", s, item.isMonthly, callback.name);
        }
    }

    /// <summary>
    /// Same flow as the id-based overload, except that the id used in the callback name and the log
    /// is read from item.chargeId.
    /// </summary>
    public void DoCharge(PayItem item, bool isBuyItem, int itemIdFor, int consumePath, Action<bool> _callback) {

        if (Application.isEditor) {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;

            if (_callback != null)
                _callback(true);

            return;
        }

        var callback = createPayCallback("DoCharge_" + item.chargeId);
        callback.OnSuccessEvt = delegate(string goodsId) {
            onPaySuccess(item);

            if (_callback != null)
                _callback(true);
            JALDELIX.log.SendPaymentLog(isBuyItem, item.chargeId, itemIdFor, consumePath);
        };
        callback.OnFailEvt = delegate(string goodsId, string message) {
            if (_callback != null)
                _callback(false);
        };

        var s = getPayData(item);
        Debug.LogError("s=" + s);
        if (item.isMonthly) {
            mJava.CallStatic("Buy", s, item.isMonthly, callback.name);
        }
        else {
            mJava.CallStatic("Buy", s, item.isMonthly, callback.name);
        }
    }


    /// <summary>
    /// Reduces the multi-id check to one id: the result is true only when the returned list
    /// contains chargeId, and a null or empty list gives false. With a null _callback the check
    /// still runs but its result is dropped.
    /// </summary>
    public void CheckMonthValidate(int chargeId, Action<bool> _callback) {
        var list = new List<int>();
        list.Add(chargeId);
        CheckMulMonthValidate(list, delegate(List<int> ids) {
            if (_callback == null)
                return;
            if (ids == null || ids.Count == 0) {
                _callback(false);
                return;
            }

            bool found = false;
            for (int i = 0; i < ids.Count; ++i) {
                if (ids[i] == chargeId)
                    found = true;
            }
            _callback(found);
        });
    }

    public void CheckMulMonthValidate(List<int> chargeIds, Action<List<int>> _callback) {
        if (Application.isEditor) {
            if (_callback != null)
                _callback(null);
            return;
        }

        var callback = createPayCallback("CheckMulMonthValidate_" + chargeIds.GetHashCode());
        // A reply such as "3|7" is split on '|' into [3, 7]; an empty reply, a failure or the
        // Editor all give null rather than an empty list.
        callback.OnSuccessEvt = delegate(string goodsId) {
            if (string.IsNullOrEmpty(goodsId)) {
                if (_callback != null)
                    _callback(null);
                return;
            }

            var validIds = new List<int>();
            var array = goodsId.Split('|');
            for (int i = 0; i < array.Length; ++i) {
                validIds.Add(Int32.Parse(array[i]));
            }

            if (_callback != null)
                _callback(validIds);
        };
        callback.OnFailEvt = delegate(string goodsId, string message) {
            if (_callback != null)
                _callback(null);
        };

        // Every id becomes one pay dictionary, and the whole list goes to Java as a single JSON
        // array.
        var listDic = new List<Dictionary<string, object>>();
        for (int i = 0; i < chargeIds.Count; ++i) {
            var item = U3DPayConfig.GetPayItem(chargeIds[i]);
            listDic.Add(getPayDic(item));
        }
        mJava.CallStatic("CheckMulMonthValidate", MiniJSON.Json.Serialize(listDic), callback.name);
    }

    /// <summary>
    /// Unwraps a single SkuDetails from the map; it yields null when the map is null or has no
    /// entry for chargeId.
    /// </summary>
    internal void GetChargeDetail(int chargeId, Action<SkuDetails> callback) {
        var listId = new List<int>();
        listId.Add(chargeId);
        GetChargesDetail(listId, delegate(Dictionary<int, SkuDetails> dic) {
            if (callback == null)
                return;
            if (dic == null || !dic.ContainsKey(chargeId)) {
                callback(null);
                return;
            }
            callback(dic[chargeId]);
        });
    }

    /// <summary>
    /// Synchronous query that returns an empty string both when Init has not set mJava and when the
    /// Java call throws.
    /// </summary>
    internal string GetChargeDetailImmediate(string cid) {
        if (mJava == null)
            return "";
        try {
            return mJava.CallStatic<string>("getChargeDetailImmediate", cid);
        }
        catch (Exception) {
            return "";
        } 
    }

    internal void GetChargesDetail(List<int> chargeIds, Action<Dictionary<int, SkuDetails>> _callback) {
        if (Application.isEditor) {
            if (_callback != null)
                _callback(null);
            return;
        }

        var callback = createPayCallback("GetChargesDetail_" + chargeIds.GetHashCode());
        // If the data does not parse to a JSON object, the callback is never invoked.
        callback.OnSuccessEvt = delegate(string data) {
            if (_callback == null)
                return;
            if (string.IsNullOrEmpty(data)) {
                if (_callback != null)
                    _callback(null);
                return;
            }

            var dic = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
            if (dic == null)
                return;

            var iter = dic.Keys.GetEnumerator();
            Dictionary<int, SkuDetails> detailsMap = new Dictionary<int, SkuDetails>();

            // Each value is a per-SKU dictionary, and entries are keyed by their mChargeIndex, not
            // by the JSON key; two entries with the same mChargeIndex make Add throw.
            while (iter.MoveNext()) {
                var key = iter.Current;
                var skuInfo = dic[key] as Dictionary<string, object>;
                var details = new SkuDetails(skuInfo);
                detailsMap.Add(details.mChargeIndex, details);
            }

            _callback(detailsMap);
        };
        callback.OnFailEvt = delegate(string goodsId, string message) {
            if (_callback != null)
                _callback(null);
        };

        var listDic = new List<Dictionary<string, object>>();
        for (int i = 0; i < chargeIds.Count; ++i) {
            var item = U3DPayConfig.GetPayItem(chargeIds[i]);
            listDic.Add(getPayDic(item));
        }
        mJava.CallStatic("GetChargesDetail", MiniJSON.Json.Serialize(listDic), callback.name);
    }

    /// <summary>
    /// Switches a monthly charge from the old item to the new one. On success both totals grow by
    /// the price difference: a new price of 9.99 and an old one of 4.99 add 5.00. In the Editor it
    /// reports success without changing the totals.
    /// </summary>
    public void upgardeChargeTo(int chargeIdNew, int chargeIdOld, int itemIdFor, int consumePath, Action<bool> _callback) {
                var itemNew = U3DPayConfig.GetPayItem(chargeIdNew);
        var itemOld = U3DPayConfig.GetPayItem(chargeIdOld);
        if (Application.isEditor) {
            

            if (_callback != null)
                _callback(true);

            return;
        }

        var callback = createPayCallback("upgardeChargeTo_" + chargeIdNew + "_" + chargeIdOld);
        callback.OnSuccessEvt = delegate(string goodsId) {
            if (U3DPayConfig.Instance.isMIPay)
            {
                TodayPay += itemNew.miPrice - itemOld.miPrice;
                TotalPay += itemNew.miPrice - itemOld.miPrice;
            }
            else
            {
                TodayPay += itemNew.gpPrice - itemOld.gpPrice;
                TotalPay += itemNew.gpPrice - itemOld.gpPrice;
            }

            if (_callback != null)
                _callback(true);

            JALDELIX.log.SendPaymentLog(true, chargeIdNew, itemIdFor, consumePath);
        };
        callback.OnFailEvt = delegate(string goodsId, string message) {
            if (_callback != null)
                _callback(false);
        };

        var chargeNew = getPayData(itemNew);
        var chargeOld = getPayData(itemOld);
        Debug.LogError("chargeNew=" + chargeNew);
        Debug.LogError("chargeOld=" + chargeOld);

        // The Java method takes the old charge first and the new charge second.
        mJava.CallStatic("upgradeMonthCharge", chargeOld, chargeNew, callback.name);
    }


    /// <summary>
    /// isMIPay decides whether miPrice or gpPrice is counted; both totals always grow by the same
    /// amount.
    /// </summary>
    private void onPaySuccess(PayItem item) {

        if (U3DPayConfig.Instance.isMIPay)
        {
            TodayPay += item.miPrice;
            TotalPay += item.miPrice;
        }
        else
        {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;
        }
    }

    /// <summary>
    /// cId and price are stored as strings and month as 1 or 0. For example, a monthly gp item with
    /// id 12 at 4.99 gives cId "12", month 1, type "gp", code gpName, price "4.99" and name
    /// displayName.
    /// </summary>
    Dictionary<string, object> getPayDic(PayItem item) {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("cId", "" + item.chargeId);
        dic.Add("month", item.isMonthly ? 1 : 0);
       
        if (U3DPayConfig.Instance.isMIPay)
        {        
            dic.Add("type", "mi");
            dic.Add("code", item.miName);
            dic.Add("price", "" + item.miPrice);
            dic.Add("name", item.displayName);
        }
        else {

            dic.Add("type", "gp");
            dic.Add("code", item.gpName);
            dic.Add("price", "" + item.gpPrice);
            dic.Add("name", item.displayName);
        }
        return dic;
    }


    string getPayData(PayItem item) {
        return MiniJSON.Json.Serialize(getPayDic(item));
    }

    /// <summary>
    /// Lifetime spend is kept under an encoded PlayerPrefs key that defaults to 0; every write is
    /// saved to disk at once.
    /// </summary>
    public float TotalPay {
        get {
            return PlayerPrefs.GetFloat(__MD5Code.Encode("TotalPay_"), 0);
        }
        internal set {
            PlayerPrefs.SetFloat(__MD5Code.Encode("TotalPay_"), value);
            PlayerPrefs.Save();
        }
    }

    public float TodayPay {
        get {
            // The key ends with the local date, so each day starts from 0 and entries for earlier
            // days stay stored. A += computes the day separately in the getter and the setter.
            return PlayerPrefs.GetFloat(__MD5Code.Encode("TodayPay_") + GetCurrentDay(), 0);
        }
        internal set {
            PlayerPrefs.SetFloat(__MD5Code.Encode("TodayPay_") + GetCurrentDay(), value);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Month and day have no zero padding, so a single-digit month is written as one digit.
    /// </summary>
    private string GetCurrentDay() {
        DateTime now = DateTime.Now;
        return String.Format("{0}-{1}-{2}", now.Year, now.Month, now.Day);
    }
}
