/*
 * Lets the user rotate an object about its own position by dragging with the right mouse button,
 * snapping in 15-degree steps. Pointer down records the starting point and rotation. Every drag
 * event, and the release, recomputes the angle from that start and applies it to the saved
 * rotation, so steps never accumulate.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;

public class RotatableOnGrid : MonoBehaviour {

    [SerializeField]
    private ObservableEventTrigger eventTrigger;

    private Vector3 dragOrigin;
    private Quaternion originalRotation;

    private static readonly PointerEventData.InputButton catchableInputType = PointerEventData.InputButton.Right;
    // 何度刻みで吸い付くか
    private static readonly int strideDegree = 15;

    public float eulerZRotataion {
        get { return this.transform.rotation.eulerAngles.z; }
    }

    void Start () {
         this.eventTrigger.OnPointerDownAsObservable()
            .Where(e => e.button == RotatableOnGrid.catchableInputType)
            .Subscribe(e => this.StartRotation())
            .AddTo(this.gameObject);

        this.eventTrigger.OnPointerUpAsObservable()
            .Where(e => e.button == RotatableOnGrid.catchableInputType)
            .Subscribe(e => this.EndRotation())
            .AddTo(this.gameObject);

        this.eventTrigger.OnDragAsObservable()
            .Where(e => e.button == RotatableOnGrid.catchableInputType)
            .Subscribe(e => this.UpdateObjectRotation())
            .AddTo(this.gameObject);
    }

    private void StartRotation() {
        this.dragOrigin = PointerUtil.GetMousePositionOnWordPoint();
        this.originalRotation = this.transform.rotation;
    }

    private void EndRotation(){
        this.UpdateObjectRotation();
    }

    private void UpdateObjectRotation() {
        var degree = this.CalcRotation();
        // Restoring the starting rotation first makes the applied angle absolute for the whole
        // drag, rather than added onto the previous frame.
        this.transform.rotation = originalRotation;
        this.transform.Rotate(new Vector3(0, 0, degree));
    }

    private float CalcRotation() {
        var mousePosition = PointerUtil.GetMousePositionOnWordPoint();
        var pointerVector = mousePosition - this.transform.position;
        var originVector = this.dragOrigin - this.transform.position;
        // The sign is +1 (a positive z rotation) when the pointer has moved counter-clockwise
        // around the object from the drag origin, so the object follows the pointer.
        var sign = (Vector3.Cross(pointerVector, originVector).z < 0) ? 1 : -1;
        var rotatedDegree = Vector3.Angle(pointerVector, originVector) * sign;
        // Vector3.Angle gives 0–180 degrees, and the cast truncates toward zero before snapping.
        // For example, 37 becomes 30 and -37 becomes -30.
        var degree = (int)rotatedDegree / strideDegree * strideDegree;
        return degree;
    }
}
