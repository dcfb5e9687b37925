// Stands in for NGUI's UIWidgetContainer, UIProgressBar and UIGrid: bar value as plain state; the grid lays its active children out in cells.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
	public float value;
	public float alpha = 1;
}

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	/// <summary>Cells a row; 0 puts every child on one row.</summary>
	public int maxPerLine;

	public void Reposition()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			int column = maxPerLine > 0 ? index % maxPerLine : index;
			int row = maxPerLine > 0 ? index / maxPerLine : 0;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
			index++;
		}
	}
}
