// Stand-in for the Android host's ad plugin class com.CommonAbc: init and showAd are only recorded (AndroidJavaObject.Calls).
using UnityEngine;

namespace AndroidHost
{
    public class CommonAbc : JavaClassStandIn
    {
        public override string ClassName
        {
            get { return "com.CommonAbc"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            return null;
        }
    }
}
