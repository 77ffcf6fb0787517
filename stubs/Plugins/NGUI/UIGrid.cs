// Stand-in for the NGUI plug-in: UIGrid lays its active children out in cells.
using UnityEngine;

/// <summary>
/// Places the active children in rows or columns of equal cells, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// Layout as set in the prefab: direction, cell size, and cells to a line (0: one line).
	/// </summary>
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	/// <summary>
	/// Horizontal: left to right, then down a row. Vertical: top to bottom, then right a column.
	/// The first cell is at the grid's origin; z stays.
	/// </summary>
	public void Reposition()
	{
		Transform t = transform;
		int line = 0;
		int index = 0;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 pos = child.localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = cellWidth * index;
				pos.y = -cellHeight * line;
			}
			else
			{
				pos.x = cellWidth * line;
				pos.y = -cellHeight * index;
			}
			child.localPosition = pos;
			index++;
			if (maxPerLine > 0 && index >= maxPerLine)
			{
				index = 0;
				line++;
			}
		}
	}
}
