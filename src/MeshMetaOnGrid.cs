/*
 * Holds a block's vertices in grid coordinates, returning and storing the array itself.
 */
using UnityEngine;

public class MeshMetaOnGrid : MonoBehaviour
{
	private Vector2[] verticeOnGrid = new Vector2[] {};

	public Vector2[] GetVerticeOnGrid()
	{
		return verticeOnGrid;
	}

	public void SetVerticeOnGrid(Vector2[] points)
	{
		verticeOnGrid = points;
	}
}
