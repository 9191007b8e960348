// Stand-in for the Android device behind the engine's Java bridge (AndroidJavaClass,
// AndroidJavaObject, AndroidJNI): each call prints "[android] <class>.<method>(<args>)" and returns
// the default of its type; a call typed AndroidJavaObject returns a new plain object.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new " + className + "(" + Args(args) + ")");
        }

        public override string ToString() { return className; }

        static string Args(object[] args) { return string.Join(", ", args.Select(a => a == null ? "null" : a is bool b ? (b ? "true" : "false") : a.ToString().Replace("\n", "\\n"))); }

        static void Print(string call) { Debug.Log("[android] " + call); }

        T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject { className = className + "." + member };
            return default(T);
        }

        /// <summary>
        /// Calls here only print and reach no Java code, unlike Unity, where they run the Java
        /// method on the device. Call&lt;T&gt; gives the default value, or for AndroidJavaObject a
        /// new object named after the member.
        /// </summary>
        public void Call(string methodName, params object[] args) { Print(className + "." + methodName + "(" + Args(args) + ")"); }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            Print(className + "." + fieldName);
            return Answer<T>(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { this.className = className; }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            Debug.Log("[android] AndroidJNI.AttachCurrentThread()");
            return 0;
        }
    }
}
