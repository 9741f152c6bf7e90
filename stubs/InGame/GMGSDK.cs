// Stand-in for the publisher SDK's ad API (GMGSDK.ShowAdAndVideo): plays nothing and reports a finished play of the kind asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GMGSDK
{
    public static class GMGSDK
    {
        public static List<int> Requests = new List<int>();

        // A negative position asks for a reward video, any other for an ad.
        public static void ShowAdAndVideo(int position, Action<bool, global::PushType, global::AdPlayResultCode, int> callback)
        {
            Requests.Add(position);
            Debug.Log("[GMGSDK] ShowAdAndVideo(" + position + ")");
            callback(true, position < 0 ? global::PushType.Video : global::PushType.AD, global::AdPlayResultCode.成功, 0);
        }
    }
}
