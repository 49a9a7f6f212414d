// Stand-in for the engine's Android bridge: AndroidJavaClass and AndroidJavaObject log every call;
// the only answers are the objects on the way to the display's metrics, which come from Screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
            Engine.Log("android: new " + className);
        }

        /// <summary>
        /// Unlike Unity, which calls the Java method through JNI, this stub only logs the call;
        /// getMetrics alone has an effect, filling the given object's fields from Screen.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Engine.Log("android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
            if (methodName == "getMetrics" && args.Length == 1 && args[0] is AndroidJavaObject m)
            {
                m.fields["densityDpi"] = (int)Screen.dpi;
                m.fields["widthPixels"] = Screen.width;
                m.fields["heightPixels"] = Screen.height;
                m.fields["xdpi"] = Screen.dpi;
                m.fields["ydpi"] = Screen.dpi;
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
            switch (methodName)
            {
                case "getWindowManager": return (T)(object)new AndroidJavaObject("android.view.WindowManager");
                case "getDefaultDisplay": return (T)(object)new AndroidJavaObject("android.view.Display");
                default: return default(T);
            }
        }

        public T Get<T>(string fieldName) { return fields.TryGetValue(fieldName, out var v) ? (T)System.Convert.ChangeType(v, typeof(T)) : default(T); }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        /// <summary>
        /// Gives the default for every field except currentActivity.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            Engine.Log("android: " + className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
