/*
 * Renders one slot of a stage list row in one of four modes: CM icon, edge stage, opened stage or
 * locked stage. Each mode switches on its own set of child objects and switches off the others, so
 * a recycled view carries nothing over from its last mode. Sprites are loaded from resource paths
 * taken from the cell data.
 */
using UnityEngine;
using UnityEngine.UI;

///
/// StageMonsterListCellView を構成するセルビュー
///
public class StageListRowCellView : MonoBehaviour {

    #region ---- props ----

    [SerializeField]
    private         GameObject              container;
    [SerializeField]
    private         GameObject              edgeIndicator;
    [SerializeField]
    private         GameObject              outerShadow;
    [SerializeField]
    private         GameObject              planet;
    [SerializeField]
    private         GameObject              monsterContainer;
    [SerializeField]
    private         GameObject              monsterImage;
    [SerializeField]
    private         GameObject              stageNumber;
    [SerializeField]
    private         GameObject              lockdedIndicator;

    [SerializeField]
    private         GameObject              appCmView;

    [SerializeField]
    private         Image                   appCmImage;

    /// <summary>
    /// The row view reads this on click, so it must stay in step with what is shown.
    /// </summary>
    public          StageListCellData       cellData { get; private set; }

    #endregion ---- props ----

    // set the cell view data.
    public void SetData(StageListCellData data) {

        var hasData = data != null;
        // A null entry only hides the container; cellData keeps its previous value.
        this.container.SetActive(hasData);

        if (hasData) {

            this.cellData = data;
            this.UpdateView(data);
        }
    }

    // 単体のセルのビューを更新する

    /// <summary>
    /// 単体のセルのビューを更新する
    /// </summary>
    /// <param name="data"></param>
    private void UpdateView(StageListCellData data) {

        // cellData was set to data just before this call, so both refer to the same object. The
        // checks run in priority order: a CM cell wins over edge, and edge wins over opened.
        if (this.cellData.isCmCell) {
            this.UpdateViewForAppCm(data.appCmCellData);
            return;
        }

        if (data.isEdge) {
            this.UpdateViewForEdgeStage(data);
            return;
        }

        if (data.isOpened) {
            UpdateViewForOpendedStage(data);
            return;
        }

        // After the branches above, this check is always true, so every non-CM, non-edge, unopened
        // cell ends up locked.
        if (data.isOpened == false) {
            UpdateViewForLockedStage(data);
            return;
        }
    }

    /// <summary>
    /// AppCmの表示を行う
    /// </summary>
    private void UpdateViewForAppCm(AppCmCellData data) {
        // Every other mode leaves appCmView off, so it must be turned on here; the stage-number
        // text is left unchanged in this mode.
        this.edgeIndicator.SetActive(false);
        this.planet.SetActive(false);
        this.monsterContainer.SetActive(false);
        this.lockdedIndicator.SetActive(false);

        this.outerShadow.SetActive(true);
        this.appCmView.SetActive(true);

        // Only the icon path is used; the url is not read in this view.
        this.appCmImage.sprite = data.appIconResPath.LoadThisResourcePathAsSprite();
    }

    /// <summary>
    /// ステージリストの下端にきたときの Stage1 を表示する
    /// </summary>
    private void UpdateViewForEdgeStage(StageListCellData data) {
        this.edgeIndicator.SetActive(true);
        this.planet.SetActive(true);
        this.outerShadow.SetActive(false);
        this.monsterContainer.SetActive(false);
        this.lockdedIndicator.SetActive(false);
        this.appCmView.SetActive(false);

        // The edge cell shows the planet with the default number color instead of the view-type
        // color.
        this.planet.GetComponent<Image>().sprite = data.PlanetResPath.LoadThisResourcePathAsSprite();

        this.stageNumber.GetComponent<Text>().text = GetFormattedStageNumberString(data.stageNumber);
        this.stageNumber.GetComponent<Text>().color = UISettings.defaultStageNumberColor;
    }

    /// <summary>
    /// プレイ済みのステージを表示する
    /// </summary>
	private void UpdateViewForOpendedStage(StageListCellData data) {

        this.monsterContainer.SetActive(true);
        this.edgeIndicator.SetActive(false);
        this.planet.SetActive(false);
        this.outerShadow.SetActive(false);
        this.lockdedIndicator.SetActive(false);
        this.appCmView.SetActive(false);

        // opened stage

        this.monsterContainer.GetComponent<Image>().color = data.ThumbBackColor;

        this.monsterImage.GetComponent<Image>().sprite = data.ThumbResPath.LoadThisResourcePathAsSprite();

        this.stageNumber.GetComponent<Text>().text = GetFormattedStageNumberString(data.stageNumber);
        this.stageNumber.GetComponent<Text>().color = data.StageNumberColor;
    }

    /// <summary>
    /// プレイしていないステージを表示する
    /// </summary>
    private void UpdateViewForLockedStage(StageListCellData data) {
        this.outerShadow.SetActive(true);
        this.planet.SetActive(true);
        this.lockdedIndicator.SetActive(true);
        this.edgeIndicator.SetActive(false);
        this.monsterContainer.SetActive(false);
        this.appCmView.SetActive(false);

        // Locked cells show the planet image under a lock layer tinted by view type.
        this.planet.GetComponent<Image>().sprite = data.PlanetResPath.LoadThisResourcePathAsSprite();

        this.stageNumber.GetComponent<Text>().text = GetFormattedStageNumberString(data.stageNumber);

        this.lockdedIndicator.GetComponent<Image>().color = data.LockedLayerColor;
        this.stageNumber.GetComponent<Text>().color = UISettings.defaultStageNumberColor;
    }

    private string GetFormattedStageNumberString(int number)
    {
        // Pads to at least three digits: 7 becomes "007", and 1234 stays "1234".
        return number.ToString().PadLeft(3, '0');
    }
}
