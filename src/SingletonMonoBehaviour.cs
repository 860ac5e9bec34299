/*
 * Generic base that gives a MonoBehaviour subclass one shared instance. Instance first searches
 * the loaded scenes for a T and otherwise creates a new GameObject carrying one, while Awake
 * registers the first instance to run and destroys the GameObject of any later one. Both keep the
 * instance alive across scene loads.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourのシングルトン化を実現するジェネリック親クラス。
/// 「gameObj.AddComponent<hogehoge>()」でドタキャンしない限り必ず存在する。
/// 子クラスでのAwake()またはStart()を上書きした場合は、base.Awake()またはbase.Start()の呼び出しを忘れないこと。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour
{
	static volatile T instance;
	static object syncObj = new object();
	/// <summary>
	/// Static per T and never reset once set, so Instance keeps returning null for the rest of the
	/// run.
	/// </summary>
	static bool applicationIsQuitting = false;

	protected SingletonMonoBehaviour()
	{
	}

	public static T Instance 
	{
		get 
		{
			// shutting downじゃあるのにnullを返すとinstantiateではなくAddcomponentされrecurzeにつながる
			if (applicationIsQuitting) {
				return null;
			}
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (FindObjectsOfType<T>().Length > 1) {
					// 複数のSingletonBehaviourがあることは想定しないのですぐ判明できるようにする
					return instance;
				} 
				if (instance == null) {
					lock (syncObj) {
						GameObject singletonObject = new GameObject ();
						singletonObject.name = typeof(T).ToString () + " (singleton)";
						instance = singletonObject.AddComponent<T> ();

						// シーン切り替えで破棄されないようにする
						DontDestroyOnLoad (instance);
					}
				}
			}
			return instance;
		}
		private set{ instance = value; }
	}
	void OnApplicationQuit() 
	{
		applicationIsQuitting = true;
	}

	void Awake () 
	{
		// 他のオブジェクトにアタッチされている場合は破棄する。
		if (instance == null) {
			instance = this as T;
			// シーン切り替えで破棄されないようにする
			DontDestroyOnLoad (gameObject);
		} 
		// 複数存在していたらもう最初の初期化だけにする
		else if (instance != this) {
			Destroy (gameObject);
		}
	}
}
