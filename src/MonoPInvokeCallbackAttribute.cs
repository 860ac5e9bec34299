using System;

/// <summary>
/// Marks static methods that native code calls back into under IL2CPP.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
	/// <summary>
	/// The type of the method that will be marshalling object between Il2cpp and Mono.
	/// </summary>
	public MonoPInvokeCallbackAttribute(Type type) {

	}
}
