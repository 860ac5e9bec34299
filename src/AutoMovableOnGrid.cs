/*
 * Lets a grid object carry one optional move marker. The marker is a child object, and MoveGridBy
 * reads back its grid offset from this object. With no marker, or a marker that lacks a MoveMarker
 * component, the offset is zero.
 */
using UnityEngine;

/// <summary>
/// ある一定ルールのもと、自動的に動くオブジェクトに適用するコンポーネント
/// 行うのは指定座標への移動のみ、
/// </summary>
[RequireComponent(typeof(MeshMetaOnGrid))]
public class AutoMovableOnGrid:MonoBehaviour
{
    public GameObject moveMarkerPrefab;
    private GameObject moveMarker;

    private MeshMetaOnGrid meshMeta;


    public Vector2 MoveGridBy
    {
        get
        {
            if (moveMarker != null && moveMarker.GetComponent<MoveMarker>())
            {
                return moveMarker.GetComponent<MoveMarker>().MoveGridBy;
            }
            return Vector2.zero;
        }
    }

    public void ToggleMarker()
    {
        if (moveMarker == null)
        {
            // A new marker starts five grid cells above this object.
            MakeMoveMarker (new Vector2(0, 5));
			return;
        }
            DeleteMoveMarker();
    }

    public void MakeMoveMarker(Vector2 To)
    {
		// Only one marker can exist, and a zero offset creates none.
		if (this.moveMarker != null || To == Vector2.zero) 
		{
			return;
		}
        var pos = (Vector3)GridSystem.GridPointToPosition(GridSystem.PositionToGridPoint(this.transform.position) + To);

		moveMarker = this.InstantiateInMyScene (this.moveMarkerPrefab);
		moveMarker.transform.parent = this.gameObject.transform;
		// The position is snapped to the target grid point before the z offset is applied.
		moveMarker.transform.position = pos.OffsetBy(0, 0, -10);
    }

    public void DeleteMoveMarker()
    {
        if (moveMarker != null)
        {
            Destroy(moveMarker.gameObject);
        }
    }


}
