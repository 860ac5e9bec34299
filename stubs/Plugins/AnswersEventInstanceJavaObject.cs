// Stand-in for Fabric's AnswersEventInstanceJavaObject: holds the Java object of one Answers event,
// which AnswersSharedInstanceJavaObject.Log passes to the shared Answers instance.
using UnityEngine;

namespace Fabric.Answers.Internal
{
	class AnswersEventInstanceJavaObject
	{
		public AndroidJavaObject javaObject;
	}
}
