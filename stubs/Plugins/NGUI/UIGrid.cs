// Stand-in for the NGUI plug-in: UIGrid lays its active children out in cells.
using UnityEngine;

/// <summary>
/// Places the active children in rows of equal cells, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
	/// <summary>
	/// Layout as set in the prefab: cell size, and cells to a row (0: one row).
	/// </summary>
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	/// <summary>
	/// Left to right, then down a row. The first cell is at the grid's origin; z stays.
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
			pos.x = cellWidth * index;
			pos.y = -cellHeight * line;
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
