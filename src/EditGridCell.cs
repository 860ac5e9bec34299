/*
 * Shows one grid cell's state through two child objects: a dot scaled to 6 when selected and 3
 * otherwise, and an edge marker.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;
using UniRx.Triggers;

///<summary>
///    編集画面のグリッドの Prefab にアタッチするスクリプトです。
///</summary>
public class EditGridCell : MonoBehaviour {

    [SerializeField]
    GameObject dot;

    [SerializeField]
    // 次の点が決められることを示すアイコン。
    GameObject edgeMark;

    // 次の点を作れることを示す。
    public void SetIsEdge(bool isEdge) {
        // SetIsSelected hides the marker, so it must run before the marker is shown.
        SetIsSelected(false);
        edgeMark.SetActive(isEdge);
    }

    // グリッドが選択されたかどうか。
    public void SetIsSelected(bool isSelected) {
        // ボタンが選択されている場合は太くする。
        dot.transform.localScale = isSelected ? new Vector2(6, 6) : new Vector2(3, 3);
        edgeMark.SetActive(false);
    }

    void Start() {
        SetIsSelected(false);
    }
}
