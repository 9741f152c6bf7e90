// Stand-in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass): calls are recorded and answered by Java-class stand-ins.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A Java class of the Android host. Every concrete subclass in this assembly is registered by its
    /// ClassName; Register adds or replaces one. self is null for static calls and static fields;
    /// a constructor comes as method "&lt;init&gt;" and its answer becomes the new object's Value.
    /// </summary>
    public abstract class JavaClassStandIn
    {
        static Dictionary<string, JavaClassStandIn> registry;

        public abstract string ClassName { get; }

        public abstract object Invoke(AndroidJavaObject self, string method, object[] args);

        public static void Register(JavaClassStandIn javaClass)
        {
            Registry()[javaClass.ClassName] = javaClass;
        }

        internal static JavaClassStandIn Find(string className)
        {
            JavaClassStandIn javaClass;
            return Registry().TryGetValue(className, out javaClass) ? javaClass : null;
        }

        static Dictionary<string, JavaClassStandIn> Registry()
        {
            if (registry == null)
            {
                registry = new Dictionary<string, JavaClassStandIn>();
                foreach (Type type in typeof(JavaClassStandIn).Assembly.GetTypes())
                {
                    if (!type.IsAbstract && type.IsSubclassOf(typeof(JavaClassStandIn)))
                    {
                        JavaClassStandIn javaClass = (JavaClassStandIn)Activator.CreateInstance(type);
                        registry[javaClass.ClassName] = javaClass;
                    }
                }
            }
            return registry;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call, field read and constructor, e.g. "com.x.Y.method(a,b)".</summary>
        public static List<string> Calls = new List<string>();

        public string ClassName { get; protected set; }

        /// <summary>The Java side's state (a string, an array's elements...), kept by the stand-in.</summary>
        public object Value;

        protected AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Value = Send(this, "<init>", args);
        }

        internal static AndroidJavaObject Wrap(string className, object value)
        {
            return new AndroidJavaObject { ClassName = className, Value = value };
        }

        public void Call(string methodName, params object[] args)
        {
            Send(this, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Send(this, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Send(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Send(null, methodName, args));
        }

        public T Get<T>(string fieldName)
        {
            return As<T>(Send(this, fieldName, null));
        }

        public T GetStatic<T>(string fieldName)
        {
            return As<T>(Send(null, fieldName, null));
        }

        /// <summary>
        /// Holds nothing to release; Unity's Dispose frees the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            if (Value is string)
                return (string)Value;
            if (Value is object[])
                return "[" + Format((object[])Value) + "]";
            return ClassName;
        }

        object Send(AndroidJavaObject self, string name, object[] args)
        {
            Calls.Add(ClassName + "." + name + (args == null ? "" : "(" + Format(args) + ")"));
            JavaClassStandIn javaClass = JavaClassStandIn.Find(ClassName);
            return javaClass == null ? null : javaClass.Invoke(self, name, args ?? new object[0]);
        }

        static string Format(object[] args)
        {
            string[] texts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                texts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
            return string.Join(",", texts);
        }

        static T As<T>(object value)
        {
            // An answer not of type T becomes default(T) instead of raising an error as in Unity.
            return value is T ? (T)value : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            ClassName = className;
        }
    }
}
