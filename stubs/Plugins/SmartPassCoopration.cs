// Stand-in for the SmartPass cooperation library's namespace, which PlaySceneManager names in a
// using but whose types nothing calls.
namespace Smartphonegame.SmartPassCoopration
{
	// Placeholder: C# has no empty namespaces, so one unused type keeps this one declared.
	internal static class NamespacePlaceholder
	{
	}
}
