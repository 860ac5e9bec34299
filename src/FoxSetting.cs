/// <summary>
/// Holds one fixed integer id, tuotrialLtvId, as a static read-only value.
/// </summary>
public struct FoxSetting
{
	public static readonly int tuotrialLtvId = 10308;
}
