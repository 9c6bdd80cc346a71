using UnityEngine;

/// <summary>
/// The project's CN joystick: tells everyone (OnFingerTouch) when a finger touches the stick, e.g.
/// so the details box gets out of the way.
/// </summary>
public class CNJoystickEx : CNJoystick
{
	#region Events
	public delegate void FingerTouchNotification(GameObject obj);
	/// <summary>
	/// Starts with an empty delegate, so it can be raised without subscribers.
	/// </summary>
	public static event FingerTouchNotification OnFingerTouch = delegate{};
	#endregion

	#region MonoBehaviour
	void OnEnable()
	{
		FingerTouchedEvent += NotifyFingerTouch;
	}

	void OnDisable()
	{
		FingerTouchedEvent -= NotifyFingerTouch;
	}
	#endregion

	#region Functions
	private void NotifyFingerTouch(CNJoystick source)
	{
		OnFingerTouch(gameObject);
	}
	#endregion
}
