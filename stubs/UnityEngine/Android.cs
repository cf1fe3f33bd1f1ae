// Stand-in for Android's Java bridge in the Unity engine: there is no Java here. An object keeps its
// class name and the calls made on it with their arguments, and prints each call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        private void Record(string method, object[] args)
        {
            calls.Add((method, args));
            Debug.Log($"[Java] {className}.{method}({string.Join(", ", args)})");
        }

        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default;
        }

        /// <summary>An object field gives back an object that stands for it.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Record("get " + fieldName, new object[0]);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
