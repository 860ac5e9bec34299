// Stand-in for EnhancedUI.EnhancedScroller (a vertical scroll list fed by a delegate): ReloadData
// asks the delegate for the number of cells, each cell's size and each cell view, and lays the views
// out top-down as children of the scroller; GetCellView reuses a cell recycled by the last reload
// or instantiates the prefab; JumpToDataIndex scrolls so the given cell sits at the requested spot
// of the viewport (the scroller's own rect). Every cell is built (no culling), nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public string cellIdentifier;
		[NonSerialized] public int dataIndex;
	}

	public class EnhancedScroller : MonoBehaviour
	{
		readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();
		readonly List<float> cellStarts = new List<float>();
		readonly List<float> cellSizes = new List<float>();
		float contentSize, scrollPosition;

		public IEnhancedScrollerDelegate Delegate { get; set; }
		public float ScrollRectSize { get { var rt = transform as RectTransform; return rt != null ? rt.rect.height : 0f; } }
		public float ScrollSize { get { return Math.Max(0f, contentSize - ScrollRectSize); } }
		// The data index of the last JumpToDataIndex (-1 before any), for the example's screen.
		public int JumpedDataIndex { get; private set; } = -1;

		public float ScrollPosition
		{
			get { return scrollPosition; }
			set
			{
				scrollPosition = Mathf.Clamp(value, 0f, ScrollSize);
				for (int i = 0; i < activeCells.Count; i++) Place(activeCells[i]);
			}
		}

		public void ReloadData(float scrollPositionFactor = 0f)
		{
			foreach (EnhancedScrollerCellView cell in activeCells)
			{
				if (!cell) continue;
				cell.gameObject.SetActive(false);
				recycledCells.Add(cell);
			}
			activeCells.Clear();
			cellStarts.Clear();
			cellSizes.Clear();
			contentSize = 0f;
			int count = Delegate != null ? Delegate.GetNumberOfCells(this) : 0;
			for (int i = 0; i < count; i++)
			{
				float size = Delegate.GetCellViewSize(this, i);
				cellStarts.Add(contentSize);
				cellSizes.Add(size);
				contentSize += size;
			}
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				cell.dataIndex = i;
				activeCells.Add(cell);
			}
			ScrollPosition = scrollPositionFactor * ScrollSize;
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnhancedScrollerCellView cell = recycledCells.Find(c => c && c.cellIdentifier == cellPrefab.cellIdentifier);
			if (cell != null)
			{
				recycledCells.Remove(cell);
				cell.gameObject.SetActive(true);
			}
			else
			{
				cell = Instantiate(cellPrefab);
				cell.transform.SetParent(transform, false);
			}
			return cell;
		}

		// scrollerOffset is where in the viewport (0 top, 1 bottom) the point cellOffset of the cell
		// (0 top, 1 bottom) lands. There is no spacing between cells, so useSpacing changes nothing.
		public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true)
		{
			JumpedDataIndex = dataIndex;
			if (dataIndex < 0 || dataIndex >= cellSizes.Count) return;
			ScrollPosition = cellStarts[dataIndex] + cellOffset * cellSizes[dataIndex] - scrollerOffset * ScrollRectSize;
		}

		// A cell spans the scroller's width, its top at its place in the content less the scroll.
		void Place(EnhancedScrollerCellView cell)
		{
			var rt = cell.transform as RectTransform;
			if (rt == null) return;
			rt.anchorMin = new Vector2(0f, 1f);
			rt.anchorMax = new Vector2(1f, 1f);
			rt.pivot = new Vector2(0.5f, 1f);
			rt.sizeDelta = new Vector2(0f, cellSizes[cell.dataIndex]);
			rt.anchoredPosition = new Vector2(0f, scrollPosition - cellStarts[cell.dataIndex]);
		}
	}
}
