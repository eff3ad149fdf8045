// Stand-in for UnityEngine (Unity engine core): AndroidJavaObject and AndroidJavaClass, standing for the
// Android side that Adunion4Unity calls: the Unity activity, the ad SDK and the payment SDK.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A Java object. Calls reach the stand-in Android side: the Unity player's activity and window,
    /// the ad SDK (com.offsdkcallnov.UnityCallOffNov) and the payment SDK (paycom.paynovoff.PayCallNovOff).
    /// Anything else is logged and answers the default value.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        internal const string AdSdkClass = "com.offsdkcallnov.UnityCallOffNov";
        internal const string PaySdkClass = "paycom.paynovoff.PayCallNovOff";

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal string ClassName
        {
            get { return className; }
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidJavaClass.Dispatch(className, methodName, args, false);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(AndroidJavaClass.Dispatch(className, methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidJavaClass.Dispatch(className, methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(AndroidJavaClass.Dispatch(className, methodName, args, true));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return As<FieldType>(AndroidJavaClass.Field(className, fieldName));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return As<FieldType>(AndroidJavaClass.Field(className, fieldName));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            Debug.Log("[Android] " + className + "." + fieldName + " = " + val);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            Debug.Log("[Android] " + className + "." + fieldName + " = " + val);
        }

        public void Dispose()
        {
        }

        private static T As<T>(object value)
        {
            return value is T ? (T)value : default(T);
        }
    }

    /// <summary>A Java class: static calls on the stand-in Android side (see AndroidJavaObject).</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        private static string adHandlerName;
        private static string payHandlerName;
        private static Rect? videoIcon;

        /// <summary>
        /// When true, the payment SDK answers each charge paid ("1,…"); by default it answers unpaid ("0,…").
        /// Only a test sets it; EngineLoop.ResetAll sets it back to false.
        /// </summary>
        public static bool PayAnswersPaid;

        public AndroidJavaClass(string className) : base(className)
        {
        }

        internal static object Field(string className, string fieldName)
        {
            if (className == UnityPlayerClass && fieldName == "currentActivity")
            {
                return new AndroidJavaObject("android.app.Activity");
            }
            Debug.Log("[Android] " + className + "." + fieldName + " (no such field here)");
            return null;
        }

        internal static object Dispatch(string className, string method, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            Debug.Log("[Android] " + className + "." + method + "(" + Describe(args) + ")");
            if (className == "android.app.Activity" && method == "getWindow")
            {
                return new AndroidJavaObject("android.view.Window");
            }
            if (className == AdSdkClass)
            {
                return AdSdk(method, args);
            }
            if (className == PaySdkClass)
            {
                PaySdk(method, args);
            }
            return null;
        }

        /// <summary>
        /// The ad SDK: draws nothing, but keeps the place of the video icon shown, for checkVideoIconClick;
        /// each requested video is reported watched at the next frame.
        /// </summary>
        private static object AdSdk(string method, object[] args)
        {
            switch (method)
            {
                case "setHandleName":
                    adHandlerName = args[args.Length - 1] as string;
                    break;
                case "showVideo":
                    string type = args.Length > 1 ? args[1] as string : "";
                    string handler = adHandlerName;
                    EngineLoop.AtNextFrame(() => Deliver(handler, "OnVideoFinished", type));
                    break;
                case "showVideoIcon":
                    // x and y: percent of the screen space that the icon leaves, from the top left; w and h: pixels.
                    float w = Convert.ToSingle(args[4]), h = Convert.ToSingle(args[5]);
                    videoIcon = new Rect(Convert.ToSingle(args[2]) / 100f * (Screen.width - w), Convert.ToSingle(args[3]) / 100f * (Screen.height - h), w, h);
                    break;
                case "hiddenVideoIcon":
                    videoIcon = null;
                    break;
                case "checkVideoIconClick":
                    // The touch is in Unity's screen points, y from the bottom.
                    return videoIcon.HasValue && videoIcon.Value.Contains(new Vector2(Convert.ToSingle(args[0]), Screen.height - Convert.ToSingle(args[1])));
            }
            return null;
        }

        /// <summary>The payment SDK: answers each charge at the next frame, "0,payid,payStr" (unpaid) or, when PayAnswersPaid, "1,…".</summary>
        private static void PaySdk(string method, object[] args)
        {
            switch (method)
            {
                case "setHandleName":
                    payHandlerName = args[args.Length - 1] as string;
                    break;
                case "doCharge":
                    string payId = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                    string payStr = args.Length > 1 ? args[1] as string : "";
                    string result = (PayAnswersPaid ? "1," : "0,") + payId + "," + payStr;
                    string handler = payHandlerName;
                    EngineLoop.AtNextFrame(() => Deliver(handler, "handleResult", result));
                    break;
            }
        }

        /// <summary>As UnitySendMessage: a message with a string to the GameObject of that name.</summary>
        private static void Deliver(string objectName, string method, string value)
        {
            GameObject target = objectName == null ? null : GameObject.Find(objectName);
            if ((object)target == null)
            {
                Debug.LogError("[Android] UnitySendMessage: object " + objectName + " not found");
                return;
            }
            target.SendMessage(method, value);
        }

        private static string Describe(object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).ClassName : Convert.ToString(args[i], CultureInfo.InvariantCulture);
            }
            return string.Join(", ", parts);
        }

        internal static void ResetAll()
        {
            adHandlerName = null;
            payHandlerName = null;
            videoIcon = null;
            PayAnswersPaid = false;
        }
    }
}
