// Stand-in for the Android device's Java bridge (not rebuilt): every call answers a default value,
// and a call on a class that the ad stand-in handles goes to it (AndroidJavaClass.Handlers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { CallStatic(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
		public T Get<T>(string fieldName) { return Default<T>(); }
		public T GetStatic<T>(string fieldName) { return Default<T>(); }
		public void CallStatic(string methodName, params object[] args)
		{
			if (AndroidJavaClass.Handlers.TryGetValue(className, out Action<string, object[]> handler)) handler(methodName, args);
		}
		/// <summary>A Java object answers with another blank Java object, so chained calls go on.</summary>
		static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>Static (and void instance) calls by Java class name, for the stand-ins of the SDKs behind them.</summary>
		public static readonly Dictionary<string, Action<string, object[]>> Handlers = new Dictionary<string, Action<string, object[]>>();
		public AndroidJavaClass(string className) : base(className) { }
	}
}
