/*
 * Wraps the Android Flurry analytics Java class through Unity's JNI bridge and exposes it as a
 * lazily created singleton. Each method forwards its arguments to the static Java method of the
 * same name on one cached class reference. The session calls also pass the current Unity activity
 * first. Dispose releases that cached reference.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAgent : System.IDisposable {

	/// <summary>
	/// Looked up once, when the instance is constructed, and shared by every forwarding call.
	/// </summary>
	private AndroidJavaClass cls_FlurryAgent= new AndroidJavaClass("com.flurry.android.FlurryAgent");
	//============ Instance ============
	private static FlurryAgent _instance;
	public static FlurryAgent Instance {
		get {
			if (_instance == null) {
				_instance = new FlurryAgent();
			}
			return _instance;
		}
	}

	//=========================================================================================
	private static string dictionaryToSimpleString(Dictionary<string, string> dic) {
		// Joins entries as key{K}value with {P} between pairs; for example a=1, b=2 gives
		// a{K}1{P}b{K}2, and an empty dictionary gives an empty string.
		string s = string.Empty;
		string[] keys = dic.Keys.ToArray();
		bool first = true;
		foreach (string key in keys) {
			if (!first) {
				s += "{P}";
			}
			s += key + "{K}" + dic[key];
			first = false;
		}
		return s;
	}
	public void onStartSession(string apiKey) {
		// The Flurry session calls take an Android activity, read here from
		// UnityPlayer.currentActivity; both handles are released when the using blocks end.
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				cls_FlurryAgent.CallStatic("onStartSession", objActivity, apiKey);
			}
		}
	}

	public void onEndSession() { 
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				cls_FlurryAgent.CallStatic("onEndSession", objActivity);
			}
		}
	}
	
	public void logEvent(string eventId) {
		cls_FlurryAgent.CallStatic("logEvent", eventId);
	}
	
	public void setContinueSessionMillis(long milliseconds) {
		cls_FlurryAgent.CallStatic("setContinueSessionMillis", milliseconds);
	}
	
	public void onError(string errorId, string message, string errorClass) {
		cls_FlurryAgent.CallStatic("onError", errorId, message, errorClass);
	}
	
	public void onPageView() {
		cls_FlurryAgent.CallStatic("onPageView");
	}
	
	public void setLogEnabled(bool enabled) {
		cls_FlurryAgent.CallStatic("setLogEnabled", enabled);
	}
	
	public void setUserID(string userId) {
		cls_FlurryAgent.CallStatic("setUserID", userId);
	}
	
	public void setAge(int age) {
		cls_FlurryAgent.CallStatic("setAge", age);
	}
	
	public void setReportLocation(bool reportLocation) {
		cls_FlurryAgent.CallStatic("setReportLocation", reportLocation);
	}
	// Llama al logEvent de Flurry para anyadir un evento con parametros
	public void logEvent(string eventId, Dictionary<string, string> parameters) {
		
		// Flurry takes a Java Map here, so the C# dictionary is copied entry by entry into a new
		// java.util.HashMap.
		using (AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap")) {
			// Looked up once and reused for every entry; the signature is that of Map.put(Object,
			// Object).
			System.IntPtr method_Put = AndroidJNIHelper.GetMethodID(jo.GetRawClass(), "put",
			                                                 "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
			
			// Reused across iterations; each pass overwrites both slots.
			object[] args = new object[2];
			
			foreach (KeyValuePair<string, string> kvp in parameters) {
				// Each key and value is wrapped as a java.lang.String, and both wrappers are
				// disposed after their put.
				using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
				using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value)) {
					args[0] = k;
					args[1] = v;
					
					AndroidJNI.CallObjectMethod(jo.GetRawObject(),
					                            method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
				}
			}
			// Runs only after every pair has been added; the HashMap handle is released when the
			// outer using block ends.
			cls_FlurryAgent.CallStatic("logEvent", eventId, jo);
		}
	}
	public void Dispose() {
		cls_FlurryAgent.Dispose();
	}
}
