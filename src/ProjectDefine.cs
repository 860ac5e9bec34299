/// <summary>
/// Holds the bundle version string as a static read-only field.
/// </summary>
public class ProjectDefine
{
	public static readonly string BUNDLE_VERSION = "1.0";
}
