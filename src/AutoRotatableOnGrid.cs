/*
 * Keeps an optional child rotate marker whose sprite flip encodes the rotation direction: no
 * marker means None, unflipped means Clockwise, and flipped means CounterClockwise. ToggleMarker
 * steps through these three states in that order. MakeRotateMarker sets a given state directly
 * when no marker exists yet.
 */
using UnityEngine;


[RequireComponent(typeof(MeshMetaOnGrid))]
public class AutoRotatableOnGrid:MonoBehaviour
{
	public GameObject rotateMarkerPrefab;
	private GameObject rotateMarker;

    public BlockData.RotatingType RotateType
    {
        get
        {
            if (rotateMarker != null && rotateMarker.GetComponent<SpriteRenderer>())
            {
                return rotateMarker.GetComponent<SpriteRenderer>().flipX 
                    ? BlockData.RotatingType.CounterClockwise 
                    : BlockData.RotatingType.Clockwise;
            }
            return BlockData.RotatingType.None;
        }
    }
    public void ToggleMarker()
    {
        if (rotateMarker == null)
        {
            MakeRotateMarker (BlockData.RotatingType.Clockwise);
            return;
        }
        // The second press flips the marker to counter-clockwise; the third press finds it already
        // flipped and removes it.
        if (rotateMarker.GetComponent<SpriteRenderer>().flipX)
        {
            DeleteRotateMarker ();
        }
        else
        {
            rotateMarker.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    public void DeleteRotateMarker()
    {
        if (rotateMarker != null)
        {
            Destroy(rotateMarker.gameObject);
        }
    }

    public void MakeRotateMarker(BlockData.RotatingType type)
    {
        // An existing marker is kept as it is, whatever type is requested.
        if (rotateMarker != null)
        {
            return;
        }

        if (type == BlockData.RotatingType.None)
        {
            DeleteRotateMarker ();
            return;
        }

		rotateMarker = this.InstantiateInMyScene (this.rotateMarkerPrefab);
		rotateMarker.transform.parent = this.gameObject.transform;
		// The marker is placed on this object's position, with the same z offset the move marker
		// uses.
		rotateMarker.transform.position = this.transform.position.OffsetBy(0, 0, -10);

		if (type == BlockData.RotatingType.CounterClockwise)
		{
			rotateMarker.GetComponent<SpriteRenderer>().flipX = true;
		}

    }
}
