// Stand-in for CN Controls: CNJoystick, the on-screen joystick, driven by the host's "stick X Y" command.
using UnityEngine;

/// <summary>
/// The host sets one stick position for all joysticks with HostStick(v) (x, y in -1..1; (0,0) is
/// released). Each enabled joystick on an active object then, in its Update:
/// - raises FingerTouchedEvent(this) on the frame the stick leaves (0,0),
/// - raises JoystickMovedEvent(relative) every frame while held, relative = (x, y, 0) with a
///   length of at most 1,
/// - raises FingerLiftedEvent(this) on the frame it comes back to (0,0).
/// </summary>
public class CNJoystick : MonoBehaviour
{
	public delegate void JoystickMoveEventHandler(Vector3 relativeVector);
	public delegate void FingerEventHandler(CNJoystick source);

	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerEventHandler FingerTouchedEvent;
	public event FingerEventHandler FingerLiftedEvent;

	static Vector2 hostStick;

	/// <summary>Whether this joystick is held (as it last saw the stick).</summary>
	protected bool isHeld;

	/// <summary>The host's "stick X Y": the stick position every joystick sees; (0,0) releases it.</summary>
	public static void HostStick(Vector2 v)
	{
		hostStick = v;
	}

	protected virtual void Update()
	{
		bool held = hostStick != Vector2.zero;
		if (held && !isHeld)
		{
			isHeld = true;
			if (FingerTouchedEvent != null)
			{
				FingerTouchedEvent(this);
			}
		}
		if (held)
		{
			Vector2 v = (hostStick.magnitude > 1f) ? hostStick.normalized : hostStick;
			if (JoystickMovedEvent != null)
			{
				JoystickMovedEvent(new Vector3(v.x, v.y, 0f));
			}
		}
		else if (isHeld)
		{
			isHeld = false;
			if (FingerLiftedEvent != null)
			{
				FingerLiftedEvent(this);
			}
		}
	}
}
