/// <summary>
/// Fixed hint ticket counts: starting amount, login bonus amount and ownership cap.
/// </summary>
public struct HintTicketSetting
{
	public static readonly int maxNumberToOwn = 99; // 持てるチケット数上限
	public static readonly int numToDistributeAsLoginBonus = 1; // ログイン時配布チケット数
	public static readonly int defaultOwnNumber = 3;	// 初期所持数

}
