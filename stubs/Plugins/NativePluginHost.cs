// Stand-in helper shared by the native plugin stand-ins (analytics, ads, licence server): a hidden
// persistent object whose coroutines deliver their answers on the next frame, as a native plugin
// answers after the call that asked. Clearing the engine drops them.
using System;
using System.Collections;
using UnityEngine;

class NativePluginHost : MonoBehaviour
{
	static NativePluginHost host;

	public static void Later(Action action)
	{
		if (!host) {
			host = new GameObject("NativePluginHost").AddComponent<NativePluginHost>();
			DontDestroyOnLoad(host.gameObject);
		}
		host.StartCoroutine(NextFrame(action));
	}

	static IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
