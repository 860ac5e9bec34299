using System.Linq;
using UnityEngine;

/// <summary>
/// Grid points (0, 0) at the lower left to (HorizontalNum - 1, VerticalNum - 1) at the upper
/// right, spread over the design space inside its outer margin and centred on the origin, so
/// OuterLane's mirroring through the origin maps grid points onto grid points.
/// </summary>
public static class GridSystem
{
    public static int HorizontalNum
    {
        get { return UISettings.horizontalGridNum; }
    }

    public static int VerticalNum
    {
        get { return UISettings.verticalGridNum; }
    }

    /// <summary>
    /// The largest step with which both directions fit inside the margin: 280 / 12 across
    /// against 528 / 22 down, so the width decides.
    /// </summary>
    public static float GridSize
    {
        get
        {
            float horizontal = (UISettings.width - UISettings.gridSystemOuterMargin * 2) / (HorizontalNum - 1);
            float vertical = (UISettings.height - UISettings.gridSystemOuterMargin * 2) / (VerticalNum - 1);
            return Mathf.Min(horizontal, vertical);
        }
    }

    static Vector2 CenterGridPoint
    {
        get { return new Vector2((HorizontalNum - 1) * 0.5f, (VerticalNum - 1) * 0.5f); }
    }

    public static Vector2 GridPointToPosition(Vector2 gridPoint)
    {
        return (gridPoint - CenterGridPoint) * GridSize;
    }

    /// <summary>
    /// The inverse of GridPointToPosition; a position between grid points (a circle's outline, a
    /// block's centre) keeps its fraction, while one within float noise of a grid point is that
    /// point, so row 0 stays inside the bounds.
    /// </summary>
    public static Vector2 PositionToGridPoint(Vector2 position)
    {
        Vector2 point = position / GridSize + CenterGridPoint;
        return new Vector2(SnapToWhole(point.x), SnapToWhole(point.y));
    }

    static float SnapToWhole(float value)
    {
        float whole = (int)Mathf.Round(value);
        return Mathf.Abs(value - whole) < 0.001f ? whole : value;
    }

    public static Vector2[] CalcDiffGridPoints(Vector2[] gridPoints, Vector2 diff)
    {
        return gridPoints.Select(gridPoint => gridPoint + diff).ToArray();
    }

    public static bool IsInnerOfBounds(Vector2[] gridPoints)
    {
        return gridPoints.All(p => p.x >= 0 && p.x <= HorizontalNum - 1 && p.y >= 0 && p.y <= VerticalNum - 1);
    }
}
