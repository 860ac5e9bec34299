/// <summary>
/// Holds one threshold value, AdDisplayThreshold, set to 7.
/// </summary>
public struct StageCostSetting
{
	public static readonly int AdDisplayThreshold = 7;
}
