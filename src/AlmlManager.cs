/*
 * Bridges Unity to an Android Java class for license authorization. Static members call static
 * Java methods directly. AuthorizeLicense instead creates a uniquely named GameObject carrying an
 * Adapter, whose name and callback method go to Java so the result can come back as a Unity
 * message. The adapter maps the returned status string to a success call or an error kind, then
 * releases its callbacks and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

public static class AlmlErrorTypeExt {
    /// <summary>
    /// Returns a Japanese user-facing message for each error kind; any value other than the two
    /// listed gets a generic system-error text.
    /// </summary>
    public static string GetMessage(this AlmlError type) {
        switch (type) {
            case AlmlError.SYTEM_ERROR: {
                return "auスマートパス会員認証に失敗しました。しばらくお待ちいただき再度お試しください。";
            }
            case AlmlError.NOT_JOINED: {
                return "auスマートパス会員認証に失敗しました。auスマートパス会員ではありません。";
            }
            default: {
                return "システムエラーが発生しました。";
            }
        }
    }
}

public class AlmlManager {
    private static readonly string JAVA_CLASS = "jp.co.welbelia.fez.almlmanagerunity.AlmlManagerUnity";

    /// <summary>
    /// Each get or set opens a new Java class handle and disposes it at once; nothing is cached on
    /// the C# side.
    /// </summary>
    public static int CacheSec {
        get {
            using (var c = new AndroidJavaClass(JAVA_CLASS)) {
                return c.CallStatic<int>("getCacheSec");
            }
        }
        set {
            using (var c = new AndroidJavaClass(JAVA_CLASS)) {
                c.CallStatic("setCacheSec", value);
            }
        }
    }

    public static int ResultCode {
        get {
            using (var c = new AndroidJavaClass(JAVA_CLASS)) {
                return c.CallStatic<int>("getResultCode");
            }
        }
    }

    public static void AuthorizeLicense(int timeoutSec, UnityAction onSuccess, UnityAction<AlmlError> onFailure) {
        var adapter = CreateAdapter();
        if (adapter != null) {
            adapter.AuthorizeLicense(timeoutSec, onSuccess, onFailure);
        }
    }

    public static bool ClearCache() {
        using (var c = new AndroidJavaClass(JAVA_CLASS)) {
            return c.CallStatic<bool>("clearCache");
        }
    }

    /// <summary>
    /// Suffix for adapter object names, so overlapping requests get distinct names such as
    /// AlmlManager_0 and AlmlManager_1 that Java can address separately.
    /// </summary>
    private static int counter;

    private static Adapter CreateAdapter() {
        var gameObject = new GameObject(Adapter.OBJECT_NAME + "_" + (counter++));
        return gameObject.AddComponent<Adapter>();
    }

    public class Adapter : MonoBehaviour {
        public static readonly string OBJECT_NAME = "AlmlManager";
        public static readonly string METHOD_NAME = "OnFinishAuthorize";

        private UnityAction mOnSuccess;
        private UnityAction<AlmlError> mOnFailure;

        public void AuthorizeLicense(int timeoutSec, UnityAction onSuccess, UnityAction<AlmlError> onFailure) {
            mOnSuccess = onSuccess;
            mOnFailure = onFailure;
            using (var c = new AndroidJavaClass(JAVA_CLASS)) {
                var debug = Debug.isDebugBuild;
                // The object name and METHOD_NAME tell the Java side where to send the result
                // string; whether this is a debug build is passed along too.
                c.CallStatic("authorizeLicense", gameObject.name, METHOD_NAME, timeoutSec, debug);
            }
        }

        /// <summary>
        /// Compares the status with constants read from the Java class; a status matching none of
        /// the three calls no callback, but the object is still destroyed below.
        /// </summary>
        public void OnFinishAuthorize(string resultStatus) {
            using (var c = new AndroidJavaClass(JAVA_CLASS)) {
                if (mOnSuccess != null && (resultStatus == c.GetStatic<string>("RESULT_SUCCESS"))) {
                    mOnSuccess();
                }
                if (mOnFailure != null) {
                    if (resultStatus == c.GetStatic<string>("RESULT_FAILURE")) {
                        mOnFailure(AlmlError.SYTEM_ERROR);
                    } else if (resultStatus == c.GetStatic<string>("RESULT_NOT_JOINED")) {
                        mOnFailure(AlmlError.NOT_JOINED);
                    }
                }
            }
            // Clearing the callbacks before Destroy releases the captured closures, and each
            // adapter handles only one result.
            mOnSuccess = null;
            mOnFailure = null;
            Destroy(gameObject);
        }
    }
}
