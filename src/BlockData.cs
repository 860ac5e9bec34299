/*
 * Serializable description of one block: its behaviour type, the grid point it moves to, rotation
 * direction and angle, and outline vertices on the grid.
 */
using UnityEngine;

[System.Serializable]
public struct BlockData
{
    public enum BlockType
    {
        Normal,
        Bound,
        DoubleThrough,
        Hole,
    }

    public enum RotatingType
    {
        None,
        Clockwise,
        CounterClockwise,
    }

    public string imageName
    {
        get
        {
            // blockNo 3 gives block_3.png.
            return "block_" + blockNo + ".png";
        }
    }

    public int blockNo;
    public BlockType type;
    public Vector2 moveToOnGrid;
    public RotatingType rotatingType;
    public float rotatedDegree;
    public Vector2[] verticesOnGrid;
}
