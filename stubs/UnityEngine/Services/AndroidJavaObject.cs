// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (the engine's Java bridge): there is no Java VM;
// each call is logged and kept in AndroidJavaObject.calls ("ClassName.method(arg, ...)").
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        internal static void ResetState()
        {
            calls.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Debug.Log("AndroidJavaClass.CallStatic " + call + ": no Java VM");
        }
    }
}
