// Stand-in for the Android host's Java class java.lang.String: an object holding its string.
using UnityEngine;

namespace AndroidHost
{
    public class JavaString : JavaClassStandIn
    {
        public override string ClassName
        {
            get { return "java.lang.String"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            return method == "<init>" ? args[0] : null;
        }
    }
}
