// Stands in for the Unity engine's Java bridge on an Android device: Java objects keep what is set
// on them, a java.io.File answers "exists" from the file system, and startActivity prints the
// intent it was given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;
		readonly object[] args;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		/// <summary>
		/// Unlike Unity, which calls the Java method, this answers only exists on a java.io.File;
		/// any other call returns this object cast to T.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "exists" && className == "java.io.File")
			{
				return (T)(object)File.Exists((string)this.args[0]);
			}
			if (methodName == "putExtra")
			{
				extras.Add(new KeyValuePair<string, object>((string)args[0], args[1]));
			}
			else if (methodName.StartsWith("set"))
			{
				values[methodName.Substring(3)] = args[0];
			}
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity")
			{
				AndroidJavaObject intent = (AndroidJavaObject)args[0];
				Console.WriteLine("startActivity: " + intent);
			}
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			// Other fields come from the name, not from Java: ACTION_SEND gives
			// android.intent.action.SEND.
			return (T)(object)((fieldName.StartsWith("ACTION_") ? "android.intent.action." : "android.intent.extra.") + fieldName.Substring(fieldName.IndexOf('_') + 1));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
		}

		public override string ToString()
		{
			IEnumerable<string> parts = values.Select(v => v.Key.ToLowerInvariant() + "=" + v.Value)
				.Concat(extras.Select(e => "extra " + e.Key + "=" + e.Value))
				.Concat(args.Select(a => a.ToString()));
			return className + "(" + string.Join(", ", parts) + ")";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
