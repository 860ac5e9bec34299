/*
 * Lets the user pick grid points by tapping a background and turns them into shape blocks.
 * SetupGrids fills the grid with cells. Pointer events then drive a small state machine held in
 * isCreatingMesh and selectedGridCells. A press starts a shape, drags move the edge marker and a
 * rubber-band line, and each release asks EvaluateNewPointAction whether to add a point, build a
 * circle, close a polygon or do nothing. Finished blocks come from editBlockFactory and are pushed
 * through OnCreatedBlock, and then the selection and lines are reset.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using System.IO;

public class EditGrid : MonoBehaviour {
    [SerializeField]
    LineDrawer lineDrawer;

    [SerializeField]
    EditBlockFactory editBlockFactory;

    [SerializeField]
    GameObject editGridCellPrefab;

    [SerializeField]
    ObservableEventTrigger background;

    // ==================== Privates ====================

    bool isCreatingMesh = false;

    // 選択されたグリッドを順次格納する。
    List<EditGridCell> selectedGridCells = new List<EditGridCell>();

    // 全グリッド。
    List<EditGridCell> allEditGridCells = new List<EditGridCell>();

    // ブロック作成完了通知
    Subject<EditBlock> editBlockCreateSubject = new Subject<EditBlock>();

    enum AddPointAction {
        AddNewPoint = 0,
        CreateCircle = 1,
        CreateFreeForm = 2,
        DoNothing = 3,
    }

    #region Public

    // 外部からsubscribeする。
    public IObservable<EditBlock> OnCreatedBlock { get { return editBlockCreateSubject; } }

    /// <summary>
    /// Drops any shape in progress with its drawn lines.
    /// </summary>
    public void Clear() {
        // 作り掛けのものがあれば消す
        isCreatingMesh = false;
        // All cells are reset, not only the chosen ones, so an edge marker left by dragging is
        // hidden too.
        UpdateSelected(allEditGridCells, false);
        selectedGridCells.Clear();
        lineDrawer.ClearLines();
    }

    #endregion

    #region Unity回り

    void Start() {
        // 編集画面のグリッドに埋めていく。
        SetupGrids();

        // ドラッグ操作で頂点情報を取る処理はここで実装する。
        background
            .OnPointerDownAsObservable()
            .Where(_ => !isCreatingMesh)
            .Subscribe(_ => {
                // Further presses are filtered out until a shape ends, so only the first press of
                // each shape lands here; the following taps act through the release subscriptions.
                StartCreatingMesh();

                // 始動したタップから最も近いポイントをゲットしてグリッドを光らせる。
                UpdateCreatingView(PointerUtil.GetMousePositionOnWordPoint());
            })
            .AddTo(gameObject);

        // 面メッシュを作る場合。
        background
            .OnPointerUpAsObservable()
            .Where(_ => isCreatingMesh)
            .Where(_ => (AddPointAction.CreateFreeForm == EvaluateNewPointAction(PointerUtil.GetMousePositionOnWordPoint())))
            .Select(_ => {
                // Vertices keep the order the cells were chosen, and the first cell is not
                // repeated; chosen A, B, C closed by releasing on A gives the factory A, B, C.
                return (from grid in selectedGridCells
                        select (Vector2)grid.gameObject.transform.position).ToArray<Vector2>();
            })
            .Subscribe(vertices => {
                // 面メッシュ作成
                GameObject block = editBlockFactory.Create(vertices);
                editBlockCreateSubject.OnNext(block.GetComponent<EditBlock>());

                EndCreatingMesh();
            })
            .AddTo(gameObject);

        // 円を作る場合。
        background
            .OnPointerUpAsObservable()
            .Where(_ => isCreatingMesh)
            .Where(_ => (AddPointAction.CreateCircle == EvaluateNewPointAction(PointerUtil.GetMousePositionOnWordPoint())))
            .Select(_ => {
                // Reached with exactly one chosen cell and a release on that same cell, which
                // becomes the center.
                return selectedGridCells[0].transform.position;
            })
            .Subscribe(centerPoint => {
                var block = editBlockFactory.CreateCircle(centerPoint, GridSystem.GridSize);
                editBlockCreateSubject.OnNext(block.GetComponent<EditBlock>());

                EndCreatingMesh();
            })
            .AddTo(gameObject);

        // 面メッシュを作らない場合頂点を作る
        background
            .OnPointerUpAsObservable()
            .Where(_ => isCreatingMesh)
            .Where(_ => (AddPointAction.AddNewPoint == EvaluateNewPointAction(PointerUtil.GetMousePositionOnWordPoint())))
            .Subscribe(_ => {
                // Each release is evaluated by the three release subscriptions in the order they
                // were registered, and this one comes last. Were it first, the first release would
                // add a cell, and the circle check would then see that cell under the pointer and
                // build a circle at once. A finished shape also clears isCreatingMesh, which stops
                // this one.
                AddNewMeshPoint(PointerUtil.GetMousePositionOnWordPoint());
            })
            .AddTo(gameObject);

        // 作成中のデータを更新する処理
        background
            .OnDragAsObservable()
            .Where(_ => isCreatingMesh)
            .Subscribe(_ => {
                UpdateCreatingView(PointerUtil.GetMousePositionOnWordPoint());
            }).AddTo(gameObject);
    }

    #endregion

    void StartCreatingMesh() {
        isCreatingMesh = true;
    }

    void EndCreatingMesh() {
        UpdateSelected(selectedGridCells, false);
        selectedGridCells.Clear();
        lineDrawer.ClearLines();
        isCreatingMesh = false;
    }

    /// <summary>
    /// 作成中ビューを更新する。
    /// </summary>
    /// <param name="edgePoint">Edge point.</param>
    void UpdateCreatingView(Vector2 edgePoint) {
        // Reset all, then re-highlight the chosen cells, which also hides the marker left at the
        // previous pointer position.
        UpdateSelected(allEditGridCells, false);
        UpdateSelected(selectedGridCells, true);

        // 選択されたグリッドの一番近くにあるグリッド
        EditGridCell edgeGrid = GetGridCell(edgePoint);
        // SetIsEdge shrinks the dot before showing the marker, so over an already chosen cell the
        // marker replaces its enlarged dot.
        edgeGrid.SetIsEdge(true);

        // ドラッグしたポイントのそこまで線を引いてあげる。
        DrawLinesWithCreatingMeshPoints();

        if (selectedGridCells.Count >= 1) {// まだ一つも点を作ってないとき以外
            // The rubber band runs from the most recently chosen cell to the cell under the
            // pointer; the previous one was cleared with the other lines.
            Vector3 point1 = selectedGridCells[selectedGridCells.Count - 1].transform.position;
            Vector3 point2 = edgeGrid.transform.position;
            lineDrawer.DrawLine(point1, point2);
        }
    }

    /// <summary>
    /// 新しい点を追加すると何が起こるかを決める。
    /// </summary>
    /// <returns>The new point action.</returns>
    /// <param name="point">Point.</param>
    AddPointAction EvaluateNewPointAction(Vector2 point) {
        // The release snaps to its nearest cell, and cells are compared by reference. With nothing
        // chosen it falls through to AddNewPoint. Examples: chosen A, release on A gives
        // CreateCircle; chosen A, B, C, release on A gives CreateFreeForm; chosen A, B, release on
        // B gives DoNothing.
        EditGridCell gird = GetGridCell(point);
        int count = selectedGridCells.Count;
        if (count == 1) {
            EditGridCell prevGrid1 = selectedGridCells[0];
            var isSamePoint = prevGrid1 == gird;
            return isSamePoint ? AddPointAction.CreateCircle : AddPointAction.AddNewPoint;

        } else if (1 < count) {
            // 一つ目の頂点を選択している場合は面メッシュを作る.
            if (selectedGridCells[0] == gird) {
                // Closing on the first cell needs at least three chosen cells; with two, the
                // release is ignored, as a shape of two vertices has no area.
                return count > 2 ? AddPointAction.CreateFreeForm : AddPointAction.DoNothing;
            }

            // 連続してタップする場合は何もしない。
            if (selectedGridCells[count - 1] == gird) {
                return AddPointAction.DoNothing;
            }
            // A cell from the middle of the path can be chosen again, so vertices may repeat.
            return AddPointAction.AddNewPoint;
        }
        return AddPointAction.AddNewPoint;
    }
    /// <summary>
    /// 新たなメッシュの頂点を追加する。
    /// </summary>
    /// <param name="newPoint">New point.</param>
    void AddNewMeshPoint(Vector2 newPoint) {
        // 新たなポイントをゲット。
        UpdateSelected(selectedGridCells, true);
        // The earlier chosen cells were just enlarged, while the new one shows the edge marker
        // with a small dot until a later drag or added point re-selects it.
        EditGridCell selectedEditGridCell = GetGridCell(newPoint);
        selectedEditGridCell.SetIsEdge(true);

        selectedGridCells.Add(selectedEditGridCell);

        // 新たに線を引いて終了。
        DrawLinesWithCreatingMeshPoints();
    }

    Vector2[] GetVerticesFromSelectedGrids() {
        return (from meshGrid in selectedGridCells
                select meshGrid.transform.position).ToArray().ToVector2Array();
    }

    /// <summary>
    /// 渡されたリストのグリッドのisSelectedのステートを更新する
    /// </summary>
    /// <param name="gridCells">グリッドのリスト</param>
    /// <param name="selected">真偽値</param>
    void UpdateSelected(List<EditGridCell> gridCells, bool selected) {
        (from gridCell in gridCells select gridCell)
            .ToList<EditGridCell>().ForEach(gridCell => gridCell.SetIsSelected(selected));
    }

    /// <summary>
    /// 点と点を線で繋ぐ
    /// </summary>
    void DrawLinesWithCreatingMeshPoints() {
        // Rebuilt from scratch: n chosen cells give n − 1 segments, so zero or one cell draws
        // nothing.
        lineDrawer.ClearLines();
        // 選択されたポイントをつなげる。
        for (int i = 0; i < selectedGridCells.Count - 1; i++) {
            EditGridCell grid1 = selectedGridCells[i];
            EditGridCell grid2 = selectedGridCells[i + 1];
            Vector3 point1 = grid1.transform.position;
            Vector3 point2 = grid2.transform.position;
            lineDrawer.DrawLine(point1, point2);
        }
    }

    /// <summary>
    /// 渡されたスクリーン上の点から一番近いグリッドを返す。
    /// </summary>
    /// <returns>一番近いグリッド</returns>
    /// <param name="pointInDisplay">基準となる座標</param>
    EditGridCell GetGridCell(Vector2 pointInDisplay) {
        // Linear search by distance in x and y only, so the z offset set in SetupGrids plays no
        // part. The list must not be empty. On a tie the earlier cell wins, because only a
        // strictly shorter distance replaces the current one.
        EditGridCell nerestGrid = allEditGridCells[0];
        (from grid in allEditGridCells select grid).ToList<EditGridCell>().ForEach(grid => {
            float distanceNow = (pointInDisplay - (Vector2)grid.transform.position).magnitude;
            float distanceOld = (pointInDisplay - (Vector2)nerestGrid.transform.position).magnitude;
            if (distanceNow < distanceOld) {
                nerestGrid = grid;
            }
        });

        return nerestGrid;
    }

    /// <summary>
    /// グリッドを配置する
    /// </summary>
    void SetupGrids() {
        for (int v = 0; v < GridSystem.VerticalNum; v++) {
            for (int h = 0; h < GridSystem.HorizontalNum; h++) {
                // Rows are filled v outer, h inner, so grid point (h, v) sits at index v ×
                // HorizontalNum + h; that order settles ties in GetGridCell.
                Vector2 gridPoint = new Vector2(h, v);
                GameObject grid = this.InstantiateInMyScene(editGridCellPrefab);
                EditGridCell editGridCell = grid.GetComponent<EditGridCell>();
                grid.transform.position = GridSystem.GridPointToPosition(gridPoint);
                grid.transform.position = grid.transform.position.OffsetBy(0, 0, 1);
                grid.transform.parent = gameObject.transform;
                allEditGridCells.Add(editGridCell);
            }
        }
    }
}
