// Stand-in for NGUI 3.x: UITable, laying out its active children in a grid.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the active children, in hierarchy order, on a grid of cellSize cells
/// (columns per row; 0 means one row). Setting repositionNow does it on the next Update.
/// </summary>
public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 cellSize = new Vector2(100f, 100f);
	public bool repositionNow = false;

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		for (int i = 0; i < children.Count; i++)
		{
			int column = (columns > 0) ? i % columns : i;
			int row = (columns > 0) ? i / columns : 0;
			children[i].localPosition = new Vector3(column * cellSize.x, -row * cellSize.y, 0f);
		}
	}
}
