// Stand-in for the Android host's Java class com.unity3d.player.UnityPlayer: its static field currentActivity.
using UnityEngine;

namespace AndroidHost
{
    public class UnityPlayer : JavaClassStandIn
    {
        public static readonly AndroidJavaObject currentActivity = AndroidJavaObject.Wrap("com.unity3d.player.UnityPlayerActivity", null);

        public override string ClassName
        {
            get { return "com.unity3d.player.UnityPlayer"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            return method == "currentActivity" ? currentActivity : null;
        }
    }
}
