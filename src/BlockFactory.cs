/*
 * Builds a block GameObject from BlockData. Grid vertices become world positions, and
 * DynamicMeshObjectFactory builds a mesh object from the prefab that matches the block type. The
 * factory then applies the static rotation, an optional endless spin, an optional back-and-forth
 * motion and a per-stage texture. For stage 3, block 2, the texture path is Stages/stage3/block_2.
 * When no asset exists at that path, Resources.Load returns null, and each Block subclass handles
 * that in SetTexture.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

[RequireComponent(typeof(DynamicMeshObjectFactory))]
public class BlockFactory : MonoBehaviour
{
    [SerializeField]
    DynamicMeshObjectFactory meshFactory = default;
    [SerializeField]
    GameObject normalBlockPrefab = default;
    [SerializeField]
    GameObject boundBlockPrefab = default;
    [SerializeField]
    GameObject doubleThroughBlockPrefab = default;
    [SerializeField]
    GameObject holeBlockPrefab = default;

    public GameObject Create(BlockData data, int stageNo)
    {
        var block = CreateByType(data);
        block.transform.Rotate(new Vector3(0, 0, data.rotatedDegree));

        // The motion's start point is read after the static rotation. Spin and motion tweens drive
        // rotation and position separately, so they do not interfere.
        MakeBlockRotation(block, data.rotatingType);
        MakeBlockMoving(block, data.moveToOnGrid);

        var texture = Resources.Load<Texture2D>("Stages/stage" + stageNo + "/block_" + data.blockNo);
        block.GetComponent<Block>().SetTexture(texture);

        return block;
    }

    void MakeBlockRotation(GameObject blockObj, BlockData.RotatingType rotatingType)
    {
        if (rotatingType == BlockData.RotatingType.None) { return;}

        var isClockwise = (rotatingType == BlockData.RotatingType.Clockwise);

        // In Unity a positive z angle turns counterclockwise, so clockwise uses -360. One full
        // turn takes 8 seconds at constant speed, and SetLoops(-1) repeats it forever.
        var dirFlg = isClockwise ? -1.0f : 1.0f;
        float duration = 8.0f;
        blockObj.transform.DORotate(new Vector3(0, 0, dirFlg * 360.0f), duration, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);
    }

    void MakeBlockMoving(GameObject blockObj, Vector2 moveOnGrid)
    {
        // A near-zero offset means the block stays fixed. Otherwise, for example, an offset of (2,
        // 0) moves the block two grid cells right over 4 seconds and back over 4 seconds, looping
        // forever.
        if (Mathf.Abs(moveOnGrid.magnitude) < 0.01f)
        {
            return;
        }

        Vector3 startPoint = blockObj.transform.position;
        Vector3 endPoint = startPoint + (Vector3)moveOnGrid * GridSystem.GridSize;
        float duration = 4.0f;
        Sequence seq = DOTween.Sequence();
        seq.Append(blockObj.transform.DOMove(endPoint, duration).SetEase(Ease.InOutCubic))
            .Append(blockObj.transform.DOMove(startPoint, duration).SetEase(Ease.InOutCubic))
            .SetLoops(-1);
    }

    GameObject CreateByType(BlockData data)
    {
        var vertices = data.verticesOnGrid.Select(v => GridSystem.GridPointToPosition(v)).ToArray();

        switch (data.type)
        {
            case BlockData.BlockType.Normal:
                return meshFactory.Create(vertices, normalBlockPrefab);
            case BlockData.BlockType.Bound:
                return meshFactory.Create(vertices, boundBlockPrefab);
            case BlockData.BlockType.DoubleThrough:
                return meshFactory.Create(vertices, doubleThroughBlockPrefab);
            case BlockData.BlockType.Hole:
                return meshFactory.Create(vertices, holeBlockPrefab);
            // Unknown types fall back to the normal block prefab.
            default:
                return meshFactory.Create(vertices, normalBlockPrefab);
        }
    }
}
