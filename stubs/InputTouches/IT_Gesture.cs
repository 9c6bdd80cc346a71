// Stand-in for InputTouches: IT_Gesture's gesture events, raised by the host's drag, pinch and rotate commands.
using UnityEngine;

/// <summary>One drag step: the pointer, now at pos, moved by delta (pixels) this frame.</summary>
public class DragInfo
{
	public Vector2 delta;
	public Vector2 pos;

	public DragInfo()
	{
	}

	public DragInfo(Vector2 delta)
	{
		this.delta = delta;
	}
}

/// <summary>One twist step of two fingers: magnitude in degrees.</summary>
public class RotateInfo
{
	public float magnitude;

	public RotateInfo()
	{
	}

	public RotateInfo(float magnitude)
	{
		this.magnitude = magnitude;
	}
}

/// <summary>One pinch step: magnitude is the change of the fingers' distance (positive = apart).</summary>
public class PinchInfo
{
	public float magnitude;

	public PinchInfo()
	{
	}

	public PinchInfo(float magnitude)
	{
		this.magnitude = magnitude;
	}
}

/// <summary>
/// The gesture hub. Nothing detects gestures here: the host calls Dragging, Rotate and Pinch,
/// and each raises its static event for the listeners.
/// </summary>
public class IT_Gesture : MonoBehaviour
{
	public static IT_Gesture instance;

	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void RotateHandler(RotateInfo rotateInfo);
	public delegate void PinchHandler(PinchInfo pinchInfo);

	public static event DraggingHandler onDraggingE;
	public static event RotateHandler onRotateE;
	public static event PinchHandler onPinchE;

	protected virtual void Awake()
	{
		instance = this;
	}

	public static void Dragging(DragInfo dragInfo)
	{
		if (onDraggingE != null)
		{
			onDraggingE(dragInfo);
		}
	}

	public static void Rotate(RotateInfo rotateInfo)
	{
		if (onRotateE != null)
		{
			onRotateE(rotateInfo);
		}
	}

	public static void Pinch(PinchInfo pinchInfo)
	{
		if (onPinchE != null)
		{
			onPinchE(pinchInfo);
		}
	}

	/// <summary>Scale of gesture distances for the screen's density; the host's pixels are taken as they are.</summary>
	public static float GetDPIFactor()
	{
		return 1f;
	}
}
