// Stand-in for the Android app that hosts the player, reached through AndroidJavaClass and AndroidJavaObject.
// It keeps every call it gets. It answers UTAGetDir by sending getDir, with the folder that PROGRAM_SAVE_DIR names
// (the system's temp folder when unset), and UTAshowQQqun by sending getQQ with PROGRAM_QQ ("0" when unset),
// to the object named in the call. Ads, toasts and QQ/WeChat sharing are not rebuilt: the call is kept, nothing more.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public void Dispose() {
		}

		public void Call(string methodName, params object[] args) {
			AndroidApp.call(methodName, args);
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() {
			// Ignores the field name and returns a new object, unlike Unity, which reads the Java
			// static field.
			return new T();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {
		}
	}

	public static class AndroidApp {
		// Each call: the method's name, then its arguments.
		public static List<string[]> calls = new List<string[]>();

		internal static void call(string method, object[] args) {
			string[] c = new string[args.Length + 1];
			c[0] = method;
			for (int i = 0; i < args.Length; i++) {
				c[i + 1] = Convert.ToString(args[i]);
			}
			calls.Add(c);
			if (method == "UTAGetDir") {
				send(c[1], "getDir", Environment.GetEnvironmentVariable("PROGRAM_SAVE_DIR") ?? Path.GetTempPath().TrimEnd('/'));
			} else if (method == "UTAshowQQqun") {
				send(c[1], "getQQ", Environment.GetEnvironmentVariable("PROGRAM_QQ") ?? "0");
			}
		}

		// UnityPlayer.UnitySendMessage: the named object's method, with one string.
		static void send(string objectName, string method, string message) {
			GameObject go = GameObject.Find(objectName);
			if (go != null) {
				go.SendMessage(method, message);
			}
		}
	}
}
