/*
 * Wraps the Java Answers shared instance, fetched once on construction, and forwards logging calls
 * by method name with each event's underlying Java object.
 */
using UnityEngine;

namespace Fabric.Answers.Internal {
    class AnswersSharedInstanceJavaObject {
        AndroidJavaObject javaObject;

        public AnswersSharedInstanceJavaObject() {
            var androidJavaClass = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
            javaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance) {
            javaObject.Call(methodName, eventInstance.javaObject);
        }
    }
}
