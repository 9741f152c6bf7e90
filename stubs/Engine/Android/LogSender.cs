// Stand-in for the SDK's native log class com.sdk.log.LogSender (JALDELIXLog calls it): sendLog is only recorded (AndroidJavaObject.Calls).
using UnityEngine;

namespace AndroidHost
{
    public class LogSender : JavaClassStandIn
    {
        public override string ClassName
        {
            get { return "com.sdk.log.LogSender"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            return null;
        }
    }
}
