// Stand-in for Unity's Android/Java bridge; there is no Java here, and the app's Java side (ShowButtons, Toast, the
// Unity activity) is not written. Every Call, CallStatic and GetStatic is recorded in `calls` (class, method,
// arguments; "ui: " before those made on the UI thread) for the host and the tests to read. An AndroidJavaObject that
// one of them returns is a stand-in named for it, and runOnUiThread runs its runnable at once, as the UI thread would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();
        static bool onUiThread;
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName != "runOnUiThread") return;
            onUiThread = true;
            try
            {
                ((AndroidJavaRunnable)args[0])();
            }
            finally
            {
                onUiThread = false;
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Returned<T>(className);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Returned<T>(className + "." + fieldName);
        }

        static T Returned<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default;

        void Record(string member, object[] args) => calls.Add((onUiThread ? "ui: " : "") + className + "." + member
            + (args == null ? "" : "(" + string.Join(", ", args.Select(Show)) + ")"));

        static string Show(object arg) =>
            arg is string text ? "\"" + text + "\"" : arg is AndroidJavaObject obj ? obj.className : arg is Delegate ? "runnable" : arg.ToString();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
