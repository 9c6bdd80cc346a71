// Stand-in for NGUI 3.x: UIDraggableCamera and UIDragCamera; a drag of the item strip is only recorded.
using UnityEngine;

/// <summary>A camera that NGUI drags over a panel; here Press only keeps the pressed state.</summary>
public class UIDraggableCamera : MonoBehaviour
{
	protected bool pressed;

	public void Press(bool isPressed)
	{
		pressed = isPressed;
	}
}

/// <summary>Links a widget to the UIDraggableCamera that its drags move.</summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
