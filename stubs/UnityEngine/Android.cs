// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject), plain: no
// device here. Enough to build an intent from a parsed URI and start it; the started intent's action
// and data URI are recorded for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_className;
        internal readonly object[] m_args;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            m_args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent && intent.m_args.Length == 2)
                EngineHost.Intents.Add(new[] { (string)intent.m_args[0], ((AndroidJavaObject)intent.m_args[1]).m_args[0].ToString() });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, object> s_statics = new Dictionary<string, object>
        {
            { "android.content.Intent.ACTION_VIEW", "android.intent.action.VIEW" },
            { "com.unity3d.player.UnityPlayer.currentActivity", new AndroidJavaObject("android.app.Activity") },
        };

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) { return (T)s_statics[m_className + "." + fieldName]; }

        /// <summary>Only android.net.Uri.parse is known: it gives a Uri object holding the string.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (m_className == "android.net.Uri" && methodName == "parse") return (T)(object)new AndroidJavaObject("android.net.Uri", args);
            throw new System.NotSupportedException(m_className + "." + methodName);
        }
    }
}
