// Stand-in for Unity's Android JNI bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException in
// UnityEngine); calls are answered by the emulated device in AndroidDevice.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        internal AndroidJavaObject(bool isClass, string className) { this.className = className; }
        public AndroidJavaObject(string className, params object[] args) : this(false, className) { AndroidDevice.New(this, args); }

        public void Call(string methodName, params object[] args) { AndroidDevice.Call(this, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)AndroidDevice.Call(this, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { AndroidDevice.CallStatic(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)AndroidDevice.CallStatic(className, methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)AndroidDevice.GetStatic(className, fieldName); }

        public T Get<T>(string fieldName)
        {
            if (!fields.TryGetValue(fieldName, out object value)) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            return (T)value;
        }

        public void Dispose() { }

        public override string ToString() { return AndroidDevice.Describe(this); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className) { }
    }
}
