/*
 * Data carriers handed from one scene to the next: a caller builds one of these classes, passes it
 * to a scene transition, and the receiving scene reads it back by asking for its own concrete
 * type. The empty interface only marks which classes may be passed; asking for a different type
 * than the one stored yields null.
 */
using UnityEngine;

public interface SceneDataPacker
{
}

public class EditSceneDataPacker: SceneDataPacker
{
    public StageData stageData;
    public EditSceneDataPacker(StageData stageData)
    {
        this.stageData = stageData;
    }
}

/// <summary>
/// The result screen gets these values exactly as given; nothing here checks the stage number or
/// cost.
/// </summary>
public class PlayResultSceneDataPacker : SceneDataPacker
{
    public int stageNo;
    public int stageCost;
    public string monsterName;
    public MonsterMotion.Type monsterMotionType;
    public UISettings.ColorTheme colorTheme;
    public PlayResultSceneDataPacker(int stageNo, int stageCost, string monsterName, MonsterMotion.Type monsterMotionType, UISettings.ColorTheme colorTheme)
    {
        this.stageNo = stageNo;
        this.stageCost = stageCost;
        this.monsterName = monsterName;
        this.monsterMotionType = monsterMotionType;
        this.colorTheme = colorTheme;
    }
}

public class PlaySceneDataPacker: SceneDataPacker
{
    public StageData stageData;
    public bool showMonsterPictureOnStart;
    /// <summary>
    /// Opened by the editor's preview, which going home returns to.
    /// </summary>
    public bool isPreview;
    /// <summary>
    /// isPreview is optional, so ordinary play launches may leave it out as false.
    /// </summary>
    public PlaySceneDataPacker(StageData stageData, bool showMonsterPictureOnStart, bool isPreview = false)
    {
        this.stageData = stageData;
        this.showMonsterPictureOnStart = showMonsterPictureOnStart;
        this.isPreview = isPreview;
    }
}

public class StageSelectSceneDataPacker : SceneDataPacker
{
    public int scrollToStageNo;
    public StageSelectSceneDataPacker(int scrollToStageNo)
    {
        this.scrollToStageNo = scrollToStageNo;
    }
}

public class WebViewSceneDataPacker: SceneDataPacker
{
    public string title;
    public string url;
    public WebViewSceneDataPacker(string title, string url)
    {
        this.title = title;
        this.url = url;
    }
}
