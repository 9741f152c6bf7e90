// Stand-in for the Android host's Java class java.lang.reflect.Array: newInstance and set on arrays held as object[].
using UnityEngine;

namespace AndroidHost
{
    public class ReflectArray : JavaClassStandIn
    {
        public override string ClassName
        {
            get { return "java.lang.reflect.Array"; }
        }

        public override object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            if (method == "newInstance")
            {
                AndroidJavaObject elementClass = (AndroidJavaObject)args[0];
                return AndroidJavaObject.Wrap("[L" + elementClass.ClassName + ";", new object[(int)args[1]]);
            }
            if (method == "set")
            {
                object[] elements = (object[])((AndroidJavaObject)args[0]).Value;
                // Stores any value; Java's Array.set throws IllegalArgumentException when it
                // doesn't fit the element type.
                elements[(int)args[1]] = args[2];
            }
            return null;
        }
    }
}
