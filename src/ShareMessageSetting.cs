/// <summary>
/// Holds the fixed share text and the link sent along with it.
/// </summary>
public struct ShareMessageSetting
{
	public static readonly string message = "脳トレパズル[monster block]は、\nステージクリアで100体以上のモンスターに会えるよ♪\n #monsterblock #モンブロ";
	public static readonly string url = "http://links.example/v1/share";
}
