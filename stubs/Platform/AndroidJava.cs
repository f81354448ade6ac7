// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: calls go to PhoneHost, a plain stand-in of the phone's side.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A Java object on the phone's side, named by its class; the host answers its calls.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public readonly string className;
        /// <summary>The entries put into a map object (unityLogEventMap).</summary>
        internal readonly Dictionary<string, string> map = new Dictionary<string, string>();

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Platform.PhoneHost.Call(this, methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Platform.PhoneHost.Call(this, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Platform.PhoneHost.Call(this, methodName, args);
        public T GetStatic<T>(string fieldName) => (T)Platform.PhoneHost.GetStatic(this, fieldName);
        public void Dispose() { }
    }

    /// <summary>A Java class; its static members are answered by the host.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
