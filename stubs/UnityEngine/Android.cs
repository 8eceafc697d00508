// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJNI, AndroidJNIHelper): no Java side; static calls print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {
	public struct jvalue {
		public bool z;
		public sbyte b;
		public char c;
		public short s;
		public int i;
		public long j;
		public float f;
		public double d;
		public IntPtr l;
	}

	public class AndroidJavaObject : IDisposable {
		// Raw pointers handed out by GetRawObject/GetRawClass, and the method ids of GetMethodID (id = index + 1).
		static Dictionary<IntPtr, AndroidJavaObject> objects = new Dictionary<IntPtr, AndroidJavaObject>();
		internal static List<string> methods = new List<string>();
		static int lastHandle;

		readonly string className;
		readonly IntPtr handle;
		// The text of a java.lang.String, the pairs of a java.util.HashMap in insertion order.
		readonly string text;
		internal readonly List<KeyValuePair<string, string>> pairs;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			handle = new IntPtr(++lastHandle);
			objects[handle] = this;
			if (className == "java.lang.String" && args.Length > 0) text = describe(args[0]);
			if (className == "java.util.HashMap") pairs = new List<KeyValuePair<string, string>>();
		}

		public IntPtr GetRawObject() { return handle; }
		public IntPtr GetRawClass() { return handle; }

		public void CallStatic(string methodName, params object[] args) {
			Engine.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(describe)) + ")");
		}

		// An object field stands for that object (the current activity, say); other fields read their default.
		public T GetStatic<T>(string fieldName) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		public void Dispose() { objects.Remove(handle); }

		internal static AndroidJavaObject find(IntPtr raw) {
			AndroidJavaObject o;
			return objects.TryGetValue(raw, out o) ? o : null;
		}

		internal static string describe(object arg) {
			AndroidJavaObject o = arg as AndroidJavaObject;
			if (o == null) return arg == null ? "null" : Convert.ToString(arg, CultureInfo.InvariantCulture);
			if (o.pairs != null) return "{" + string.Join(", ", o.pairs.Select(p => p.Key + "=" + p.Value)) + "}";
			return o.text ?? o.className;
		}

		internal static void ResetState() {
			objects.Clear();
			methods.Clear();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}

	public static class AndroidJNIHelper {
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature = "", bool isStatic = false) {
			List<string> methods = AndroidJavaObject.methods;
			if (!methods.Contains(methodName)) methods.Add(methodName);
			return new IntPtr(methods.IndexOf(methodName) + 1);
		}

		// Java objects go by their raw pointer; a string becomes a java.lang.String, as Unity does.
		public static jvalue[] CreateJNIArgArray(object[] args) {
			jvalue[] values = new jvalue[args.Length];
			for (int n = 0; n < args.Length; n++) {
				object a = args[n];
				if (a is AndroidJavaObject) values[n].l = ((AndroidJavaObject)a).GetRawObject();
				else if (a is string) values[n].l = new AndroidJavaObject("java.lang.String", a).GetRawObject();
				else if (a is bool) values[n].z = (bool)a;
				else if (a is int) values[n].i = (int)a;
				else if (a is long) values[n].j = (long)a;
				else if (a is float) values[n].f = (float)a;
				else if (a is double) values[n].d = (double)a;
			}
			return values;
		}
	}

	public static class AndroidJNI {
		// Only HashMap.put has a Java side here: it keeps the pair (a new key goes last, an old one keeps its place).
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) {
			AndroidJavaObject map = AndroidJavaObject.find(obj);
			int id = (int)methodID - 1;
			if (map == null || map.pairs == null || id < 0 || id >= AndroidJavaObject.methods.Count || AndroidJavaObject.methods[id] != "put") return IntPtr.Zero;
			string key = AndroidJavaObject.describe(AndroidJavaObject.find(args[0].l));
			string value = AndroidJavaObject.describe(AndroidJavaObject.find(args[1].l));
			int at = map.pairs.FindIndex(p => p.Key == key);
			if (at < 0) map.pairs.Add(new KeyValuePair<string, string>(key, value));
			else map.pairs[at] = new KeyValuePair<string, string>(key, value);
			return IntPtr.Zero;
		}
	}
}
