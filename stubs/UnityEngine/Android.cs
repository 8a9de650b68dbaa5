// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) on a desktop player: there is no Java side,
// so calls reach nothing: void calls are dropped (with a warning), value calls give the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        T Nothing<T>(string member)
        {
            Debug.LogWarning("AndroidJava " + className + "." + member + ": no Java class on this player");
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default(T);
        }
        public void Call(string methodName, params object[] args) { Nothing<object>(methodName); }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Nothing<T>(fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
