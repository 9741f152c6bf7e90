/*
 * Turns payment result messages into two events: success passes the goods id through unchanged,
 * while failure parses a JSON body with goodsId and msg keys. Listeners subscribe through
 * OnSuccessEvt and OnFailEvt, and an unset event is skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class U3DPayCallback : MonoBehaviour
{
    public Action<string> OnSuccessEvt;
    public Action<string, string> OnFailEvt;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnSuccess(string goodsId)
    {
        Debug.Log("Pay OnSuccess");
        if (OnSuccessEvt != null)
            OnSuccessEvt(goodsId);
    }

    //{"goodsId": "gm_charge_pack_01", "msg": "STRING_BILLING_FAILED_INIT_NO_FINISH"}
    //{"goodsId": "gm_charge_pack_02", "msg": "STRING_BILLING_RESPONSE_RESULT_USER_CANCELED"}
    void OnFail(string data)
    {
        Debug.Log("Pay OnFail : " + data);

        // Both stay empty when data is empty, is not a JSON object or lacks the key, so OnFailEvt
        // still fires with "" values.
        string goodsId = "";
        string errorMsg = "";

        if (!string.IsNullOrEmpty(data))
        {
            Dictionary<string, object> json = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
            if (json != null)
            {
                goodsId = json.ContainsKey("goodsId") ? json["goodsId"].ToString() : "";
                errorMsg = json.ContainsKey("msg") ? json["msg"].ToString() : "";
            }
        }

        if (OnFailEvt != null)
            OnFailEvt(goodsId, errorMsg);
    }

}
