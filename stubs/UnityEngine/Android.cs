// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass: there is no Java side, calls are recorded and printed to the log.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>The names of the Java methods called, in order.</summary>
		public static readonly List<string> Calls = new List<string>();

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Calls.Add(methodName);
			Debug.Log("Java call: " + methodName + "(" + string.Join(", ", args) + ")");
			return default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject() : default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
