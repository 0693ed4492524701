// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): a device stand-in. Every call is
// recorded in Host.AndroidCalls as "class.method(arg, arg)" and shown as "android: ..."; typed calls answer what
// the host set with Host.SetAndroidAnswer(class, method, value) when it is of the asked type, else default.
// A shown dialog's button is pressed with Host.UnitySendMessage.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		private void Record(string methodName, object[] args)
		{
			string[] text = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < text.Length; ++i)
			{
				text[i] = args[i] == null ? "null" : Convert.ToString(args[i], CultureInfo.InvariantCulture);
			}
			string call = className + "." + methodName + "(" + string.Join(", ", text) + ")";
			Host.AndroidCalls.Add(call);
			Host.Show("android", call);
		}

		private T Answer<T>(string methodName)
		{
			object value;
			return Host.TryGetAndroidAnswer(className, methodName, out value) && value is T ? (T)value : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
