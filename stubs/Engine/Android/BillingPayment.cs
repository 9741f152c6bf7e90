// Stand-in for the Android host's billing class com.games.gp.sdks.pay.Payment: a store that is never paid
// unless a test sets AnswerPaid. Answers go to the callback object by SendMessage, at once.
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace AndroidHost
{
    public class BillingPayment : JavaClassStandIn
    {
        /// <summary>Set by nothing but a test's own call: purchases succeed and every asked month is valid.</summary>
        public static bool AnswerPaid;

        public static string[] Products = new string[0];
        public static string[] MonthlyProducts = new string[0];

        /// <summary>Product details by charge id, as GetChargesDetail answered them.</summary>
        static Dictionary<string, Dictionary<string, object>> details = new Dictionary<string, Dictionary<string, object>>();

        public override string ClassName
        {
            get { return "com.games.gp.sdks.pay.Payment"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            switch (method)
            {
                case "setProducts":
                    Products = Names(args[0]);
                    MonthlyProducts = Names(args[1]);
                    break;
                case "Buy":
                    AnswerPurchase((string)args[0], (string)args[2]);
                    break;
                case "upgradeMonthCharge":
                    AnswerPurchase((string)args[1], (string)args[2]);
                    break;
                case "CheckMulMonthValidate":
                    Send((string)args[1], "OnSuccess", AnswerPaid ? string.Join("|", ChargeIds((string)args[0])) : "");
                    break;
                case "GetChargesDetail":
                    Send((string)args[1], "OnSuccess", Json.Serialize(ChargesDetail((string)args[0])));
                    break;
                case "getChargeDetailImmediate":
                    return details.ContainsKey((string)args[0]) ? Json.Serialize(details[(string)args[0]]) : "";
            }
            return null;
        }

        static string[] Names(object javaArray)
        {
            object[] elements = (object[])((AndroidJavaObject)javaArray).Value;
            string[] names = new string[elements.Length];
            for (int i = 0; i < elements.Length; i++)
                names[i] = elements[i].ToString();
            return names;
        }

        static void AnswerPurchase(string payJson, string callbackObjectName)
        {
            Dictionary<string, object> pay = Json.Deserialize(payJson) as Dictionary<string, object>;
            string goodsId = string.Concat(pay["code"]);
            if (AnswerPaid)
            {
                Send(callbackObjectName, "OnSuccess", goodsId);
                return;
            }
            Dictionary<string, object> fail = new Dictionary<string, object>();
            fail["goodsId"] = goodsId;
            fail["msg"] = "STRING_BILLING_RESPONSE_RESULT_USER_CANCELED";
            Send(callbackObjectName, "OnFail", Json.Serialize(fail));
        }

        static List<string> ChargeIds(string payListJson)
        {
            List<string> ids = new List<string>();
            foreach (object pay in (List<object>)Json.Deserialize(payListJson))
                ids.Add(string.Concat(((Dictionary<string, object>)pay)["cId"]));
            return ids;
        }

        static Dictionary<string, object> ChargesDetail(string payListJson)
        {
            Dictionary<string, object> answer = new Dictionary<string, object>();
            foreach (object item in (List<object>)Json.Deserialize(payListJson))
            {
                Dictionary<string, object> pay = (Dictionary<string, object>)item;
                Dictionary<string, object> detail = new Dictionary<string, object>();
                detail["cId"] = string.Concat(pay["cId"]);
                detail["productId"] = string.Concat(pay["code"]);
                detail["price"] = "$" + pay["price"];
                detail["title"] = string.Concat(pay["name"]);
                details[(string)detail["cId"]] = detail;
                answer[(string)detail["productId"]] = detail;
            }
            return answer;
        }

        static void Send(string objectName, string method, string data)
        {
            GameObject target = GameObject.Find(objectName);
            if (target != null)
                target.SendMessage(method, data);
        }
    }
}
