/*
 * Loads stage definitions from JSON meta files under Resources and builds list cells for a stage
 * menu. Stages are loaded lazily on first use by probing stage1, stage2 and so on until a file is
 * missing. They are kept in a list indexed by stage number minus one. Each cell is marked opened
 * up to the given progress, the next stage is flagged as the edge, and each cell takes a planet
 * from a cycle kept separately for light and dark stages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public struct StageData
{
    public int stageNo;
    public int stageCost;
    public string monsterName;
    public string monsterDescription;
    public int monsterMotionType;
    public bool isLoopingField;
    public Vector2 hintPosition;
    public Vector2 hintDirection;
    public BlockData[] blocks;

    public MonsterMotion.Type monsterMotion
    {
        get
        {
            // Values 1 to 3 map to their patterns; any other value falls back to Pattern1.
            switch (monsterMotionType)
            {
                case 1:
                    return MonsterMotion.Type.Pattern1;
                case 2:
                    return MonsterMotion.Type.Pattern2;
                case 3:
                    return MonsterMotion.Type.Pattern3;
                default:
                    return MonsterMotion.Type.Pattern1;
            }
        }
    }

    public UISettings.ColorTheme colorTheme
    {
        get
        {
            return isLoopingField ? UISettings.ColorTheme.Dark : UISettings.ColorTheme.Light;
        }
    }
}

public class StageListDataLoader : SingletonMonoBehaviour<StageListDataLoader>
{
    private List<StageData> stageData = new List<StageData>();
    private static PlanetType[] planetTypes = new PlanetType[]
    {
        PlanetType.Planet1,
        PlanetType.Planet2,
        PlanetType.Planet3,
        PlanetType.Planet4,
    };

    /// <summary>
    /// These counters persist across MakeData calls, so a second call continues the planet cycle
    /// where the first one stopped.
    /// </summary>
    private int lightStageCount;
    private int darkStageCount;

    public List<StageListCellData> MakeData(int currentStageProgress)
    {
        if (stageData.Count <= 0)
        {
            Load();
        }
        var cellDataList = stageData
            .Select(data => ToListCellData(data, currentStageProgress))
            .ToList();
        return AppCmSetting.InsertCmData(cellDataList);
    }

    public StageData? GetStageData(int stageNo)
    {
        if (stageData.Count <= 0)
        {
            Load();
        }

        // Stage numbers are 1-based: 0, negative numbers and numbers past the last loaded stage
        // all return null.
        var hasStageData = stageNo > 0 && stageData.Count >= stageNo;
        return hasStageData ? stageData[stageNo - 1] : (StageData?)null;
    }

    private void Load()
    {
        // Loading stops at the first missing stage, so if stage3 is missing, stage4 and later are
        // never loaded. If stage1 is missing, the list stays empty and the next call tries loading
        // again.
        stageData = Enumerable
            .Range(1, int.MaxValue)
            .Select(LoadStageData)
            .TakeWhile(data => data != null)
            .Select(data => data ?? new StageData())
            .ToList();
    }

    private StageListCellData ToListCellData(StageData data, int currentStageProgress)
    {
        var viewType = data.isLoopingField ? StageListViewType.Dark : StageListViewType.Light;
        // Example: with progress 4, stages 1 to 4 are opened and stage 5 is the edge.
        return new StageListCellData
        {
            stageNumber = data.stageNo,
            viewType = viewType,
            planetType = TogglePlanetType(viewType),
            isOpened = currentStageProgress >= data.stageNo,
            isEdge = currentStageProgress + 1 == data.stageNo
        };
    }

    private PlanetType TogglePlanetType(StageListViewType viewType)
    {
        return viewType == StageListViewType.Light
            ? planetTypes[lightStageCount++ % planetTypes.Length]
            : planetTypes[darkStageCount++ % planetTypes.Length];
    }

    private static StageData? LoadStageData(int stageNo)
    {
        var file = Resources.Load<TextAsset>($"{resourcePathForStage(stageNo)}/meta");
        return file != null ? JsonUtility.FromJson<StageData>(file.text) : (StageData?)null;
    }

    private static string resourcePathForStage(int stageNo)
    {
        return $"Stages/stage{stageNo}";
    }
}
