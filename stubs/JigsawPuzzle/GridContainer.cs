// Stand-in for the Jigsaw Puzzle Pack: a container that lays its children out in rows.
using UnityEngine;

/// <summary>
/// Lays its children out left to right, columns to a row, rows going down.
/// </summary>
public class GridContainer : MonoBehaviour
{
	#region Variables
	public int columns = 3;
	public Vector2 cellSize = new Vector2(1f, 1f);
	#endregion Variables

	#region Functions
	public void Reposition()
	{
		int i = 0;
		foreach(Transform child in transform)
		{
			child.localPosition = new Vector3((i % columns) * cellSize.x, -(i / columns) * cellSize.y, 0f);
			++i;
		}
	}
	#endregion Functions
}
