using UnityEngine;

/// <summary>
/// MonoBehaviourã®ã‚·ãƒ³ã‚°ãƒ«ãƒˆãƒ³åŒ–ã‚’å®Ÿç¾ã™ã‚‹ã‚¸ã‚§ãƒãƒªãƒƒã‚¯è¦ªã‚¯ãƒ©ã‚¹ã€‚
/// ï¿½ägameObj.AddComponent<hogehoge>()ï¿½hã§ãƒ‰ã‚¿ã‚­ãƒ£ãƒ³ã—ãªã„é™ã‚Šå¿…ãšå­˜åœ¨ã™ã‚‹ã€‚
/// å­ã‚¯ãƒ©ã‚¹ã§ã®Awake()ã¾ãŸã¯Start()ã‚’ä¸Šæ›¸ãã—ãŸå ´åˆã¯ã€base.Awake()ã¾ãŸã¯base.Start()ã®å‘¼ã³å‡ºã—ã‚’å¿˜ã‚Œãªã„ã“ã¨ã€‚
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour
{
	static volatile T instance;
	static object syncObj = new object();
	static bool applicationIsQuitting = false;

	protected SingletonMonoBehaviour()
	{
	}

	/// <summary>
	/// Finds an existing instance or creates one on a new persistent object; returns null once
	/// quitting has begun, so no new object is created during shutdown.
	/// </summary>
	public static T Instance 
	{
		get 
		{
			// shutting downã˜ã‚ƒã‚ã‚‹ã®ã«nullã‚’è¿”ã™ã¨instantiateã§ã¯ãªãAddcomponentã•ã‚Œrecurzeã«ã¤ãªãŒã‚‹
			if (applicationIsQuitting) {
				return null;
			}
			if (instance == null) {
				instance = FindObjectOfType<T> () as T;
				// With duplicates present, the found instance is returned without creating one, so
				// the duplicates stay visible.
				if (FindObjectsOfType<T>().Length > 1) {
					// è¤‡æ•°ã®SingletonBehaviourãŒã‚ã‚‹ã“ã¨ã¯æƒ³å®šã—ãªã„ã®ã§ã™ãåˆ¤æ˜ã§ãã‚‹ã‚ˆã†ã«ã™ã‚‹
					return instance;
				} 
				if (instance == null) {
					lock (syncObj) {
						GameObject singletonObject = new GameObject ();
						singletonObject.name = typeof(T).ToString () + " (singleton)";
						instance = singletonObject.AddComponent<T> ();

						// ã‚·ãƒ¼ãƒ³åˆ‡ã‚Šæ›¿ãˆã§ç ´æ£„ã•ã‚Œãªã„ã‚ˆã†ã«ã™ã‚‹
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

	/// <summary>
	/// The first instance to wake becomes the singleton and persists; later copies destroy their
	/// whole object. Subclasses defining their own Awake hide this method.
	/// </summary>
	void Awake () 
	{
		// ä»–ã®ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆã«ã‚¢ã‚¿ãƒƒãƒã•ã‚Œã¦ã„ã‚‹å ´åˆã¯ç ´æ£„ã™ã‚‹ã€‚
		if (instance == null) {
			instance = this as T;
			// ã‚·ãƒ¼ãƒ³åˆ‡ã‚Šæ›¿ãˆã§ç ´æ£„ã•ã‚Œãªã„ã‚ˆã†ã«ã™ã‚‹
			DontDestroyOnLoad (gameObject);
		} 
		// è¤‡æ•°å­˜åœ¨ã—ã¦ã„ãŸã‚‰ã‚‚ã†æœ€åˆã®åˆæœŸåŒ–ã ã‘ã«ã™ã‚‹
		else if (instance != this) {
			Destroy (gameObject);
		}
	}
}
