// Plain stand-in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass),
// standing in for the Java side of the device. It knows the publisher's SDK class, the player's
// current activity and android.os.Process; any other class or member throws, as a missing Java
// class would.
using System;

namespace UnityEngine {

public class AndroidJavaException : Exception {
	public AndroidJavaException(string message) : base(message) { }
}

public class AndroidJavaObject {
	const string Sdk = "com.gamemenu.engine.SDK", Player = "com.unity3d.player.UnityPlayer",
		Process = "android.os.Process", Activity = "android.app.Activity";
	// The stand-in's own package name, fixed.
	const string PackageName = "com.standin.player";
	static readonly string[] sdkCalls = { "onGameMenuHome", "onGamePause", "onGameOver", "onGameNextLevel", "onShowMore", "onBuy" };

	readonly string className;

	internal AndroidJavaObject(string className) {
		if (className != Sdk && className != Player && className != Process && className != Activity)
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		this.className = className;
	}

	Exception Missing(string member) { return new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + member); }

	public void CallStatic(string methodName, params object[] args) {
		if (className == Sdk && Array.IndexOf(sdkCalls, methodName) >= 0) {
			// onBuy answers unpaid: nothing comes back.
			Console.WriteLine("SDK " + methodName);
			return;
		}
		if (className == Process && methodName == "killProcess" && args.Length == 1) {
			Console.WriteLine("Process killProcess " + args[0]);
			Console.Out.Flush();
			Environment.Exit(0);
		}
		throw Missing(methodName);
	}

	public T CallStatic<T>(string methodName, params object[] args) {
		if (className == Process && methodName == "myPid" && typeof(T) == typeof(int)) return (T)(object)Environment.ProcessId;
		throw Missing(methodName);
	}

	public T GetStatic<T>(string fieldName) {
		if (className == Player && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
			return (T)(object)new AndroidJavaObject(Activity);
		throw Missing(fieldName);
	}

	public T Call<T>(string methodName, params object[] args) {
		if (className == Activity && methodName == "getPackageName" && typeof(T) == typeof(string)) return (T)(object)PackageName;
		throw Missing(methodName);
	}
}

public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) : base(className) { }
}
}
