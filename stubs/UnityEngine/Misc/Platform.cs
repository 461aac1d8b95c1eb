// Stand-in for the Unity engine (UnityEngine, UnityEngine.Diagnostics): AndroidJavaObject/AndroidJavaClass (calls are logged; there is no Java here), WWW (local files only), Utils.ForceCrash.
using System;
using System.Collections;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            Debug.Log("AndroidJava new " + className + "(" + Describe(args) + ")");
        }

        protected AndroidJavaObject(string className, bool silent) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return Stand<ReturnType>(); }
        /// <summary>
        /// Nothing is released here, while Unity's Dispose frees the underlying Java reference.
        /// </summary>
        public void Dispose() { }

        // Java objects come back as logging stand-ins so that chained calls are logged too; other results are default.
        private ReturnType Stand<ReturnType>()
        {
            return typeof(ReturnType) == typeof(AndroidJavaObject) ? (ReturnType)(object)new AndroidJavaObject(m_ClassName + "#result", true) : default;
        }

        private void Log(string methodName, object[] args) { Debug.Log("AndroidJava " + m_ClassName + "." + methodName + "(" + Describe(args) + ")"); }

        private static string Describe(object[] args)
        {
            return args == null ? "" : string.Join(", ", args.Select(a => a is IEnumerable e && !(a is string) ? "[" + string.Join(",", e.Cast<object>()) + "]" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    // Reads file:// URLs and plain paths at once; any other URL fails with an error, as there is no network.
    public class WWW : IEnumerator, IDisposable
    {
        public WWW(string url)
        {
            try
            {
                string tPath = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
                if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) error = "Cannot connect to destination host";
                else bytes = File.ReadAllBytes(tPath);
            }
            catch (Exception e) { error = e.Message; }
            if (bytes == null) bytes = new byte[0];
        }

        public byte[] bytes { get; }
        public string error { get; }

        public object Current { get { return null; } }
        public bool MoveNext() { return false; }
        public void Reset() { }
        public void Dispose() { }
    }
}

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { AccessViolation = 0, FatalError = 1, Abort = 2, PureVirtualFunction = 3 }

    public static class Utils
    {
        /// <summary>
        /// No real crash happens here: the category is only logged and the process exits with code
        /// 134, whereas Unity faults in the chosen way.
        /// </summary>
        public static void ForceCrash(ForcedCrashCategory crashCategory)
        {
            Debug.LogError("ForceCrash: " + crashCategory);
            Console.Out.Flush();
            Environment.Exit(134);
        }
    }
}
