using UnityEngine;
using UnityEngine.EventSystems;

public class PointerUtil
{
	// Returns the mouse position on the word point.
    public static Vector3 GetMousePositionOnWordPoint(float z = 0.0f)
    {
        // z is overwritten after conversion, so the camera depth of the pointer position is
        // discarded.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = z;
        return mousePos;
    }
}
