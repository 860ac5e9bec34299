/// <summary>
/// Builds per-stage resource paths; for example, stage 3 gives Stages/stage3/monster or
/// Stages/stage3/monster_thumb.
/// </summary>
public struct ResourceSetting
{
	public static string MonsterImage(int stageNo) {
		return "Stages/stage" + stageNo + "/monster";
	}
	public static string MonsterThumbnailImage(int stageNo) {
		return "Stages/stage" + stageNo + "/monster_thumb";
	}
}
