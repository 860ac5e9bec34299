/*
 * Handles a ball that reaches one of the four outer lanes. In looping mode the ball is mirrored to
 * the opposite side; otherwise it is destroyed.
 */
using UnityEngine;

public class OuterLane : MonoBehaviour {

    private enum LaneType { Upper, Lower, Left, Right }

    [SerializeField]
    private LaneType laneType;


    public bool IsLoopingMode { get; set; }


    public void ExcuteJudging(Ball ballObject)
    {
        if(IsLoopingMode)
        {
            var translator = GetTranslator();
            // Multiplies the position by the lane's sign vector: an upper or lower lane flips Y
            // and a left or right lane flips X, so (3, 5, 0) at the upper lane becomes (3, -5, 0).
            ballObject.transform.position = new Vector3(
                x: ballObject.transform.position.x * translator.x,
                y: ballObject.transform.position.y * translator.y,
                z: ballObject.transform.position.z * translator.z);
        }
        else
        {
            Destroy(ballObject.gameObject);
        }
    }

    private Vector3 GetTranslator()
    {
        switch(laneType)
        {
            case LaneType.Upper:
            case LaneType.Lower:
                return new Vector3(1, -1, 1);
            case LaneType.Left:
            case LaneType.Right:
                return new Vector3(-1, 1, 1);
            default:
                // The identity vector leaves the position unchanged.
                return new Vector3(1, 1, 1);
        }
    }
}
