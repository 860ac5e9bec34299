// Stand-ins for the Java side of the Android plugins that the game reaches through
// AndroidJavaClass/AndroidJavaObject: the licence manager named in AlmlManager, and Fabric's
// Answers. NativePlugins.RegisterJavaClasses() maps their Java class names
// to these C# classes; the example (and the tests) call it once at start.
using UnityEngine;

public static class NativePlugins
{
	public static void RegisterJavaClasses()
	{
		AndroidJavaObject.RegisterClass("jp.co.welbelia.fez.almlmanagerunity.AlmlManagerUnity", typeof(JavaStandIns.AlmlManagerUnity));
		AndroidJavaObject.RegisterClass("com.crashlytics.android.answers.Answers", typeof(JavaStandIns.Answers));
	}
}

namespace JavaStandIns
{
	// The licence server stand-in. It never grants a licence: every authorization is refused with
	// RESULT_FAILURE, sent on the next frame to the named object's callback method, as the native
	// plugin answers through UnitySendMessage.
	public class AlmlManagerUnity
	{
		public static readonly string RESULT_SUCCESS = "success";
		public static readonly string RESULT_FAILURE = "failure";
		public static readonly string RESULT_NOT_JOINED = "not_joined";

		// The stand-in's own code for "refused by the licence server"; 0 before any request.
		const int REFUSED = 1;

		static int cacheSec;
		static int resultCode;

		public static int getCacheSec()
		{
			return cacheSec;
		}

		public static void setCacheSec(int sec)
		{
			cacheSec = sec;
		}

		public static int getResultCode()
		{
			return resultCode;
		}

		public static bool clearCache()
		{
			Engine.Report("[licence] clearCache");
			return true;
		}

		public static void authorizeLicense(string objectName, string methodName, int timeoutSec, bool debug)
		{
			Engine.Report("[licence] authorizeLicense timeout=" + timeoutSec + "s");
			NativePluginHost.Later(() => {
				resultCode = REFUSED;
				Engine.Report("[licence] refused: " + RESULT_FAILURE);
				var target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(methodName, RESULT_FAILURE);
			});
		}
	}

	// Fabric Answers' shared instance.
	public class Answers
	{
		static Answers instance = new Answers();

		public static Answers getInstance()
		{
			return instance;
		}
	}
}
