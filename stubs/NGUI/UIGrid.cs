// Stand-in for NGUI 3.x: UIGrid, laying out its active children in a row of fixed cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the active children, in hierarchy order, cellWidth apart along x, starting a
/// new line cellHeight lower after maxPerLine of them (0 means one line). Setting repositionNow
/// does it on the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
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
			int x = (maxPerLine > 0) ? i % maxPerLine : i;
			int y = (maxPerLine > 0) ? i / maxPerLine : 0;
			children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
		}
	}
}
