// Stand-in for CN Controls: Controller3D, which walks the CharacterController on this object as the joystick says.
using UnityEngine;

namespace CNControl
{
	/// <summary>
	/// While enabled it listens to joystick (the scene sets it; else the first one found at Awake).
	/// Each JoystickMovedEvent turns the stick's (x, y) into a ground direction seen from
	/// criterionCamera (Camera.main when unset): y along the camera's forward, x along its right,
	/// both flattened. It keeps that in movementDirection (length 0..1) and moves the
	/// CharacterController by movementDirection × movementSpeed × Time.deltaTime.
	/// </summary>
	public class Controller3D : MonoBehaviour
	{
		public CNJoystick joystick;
		public Camera criterionCamera;
		public float movementSpeed = 5f;

		protected CharacterController characterController;
		protected Vector3 movementDirection;

		protected virtual void Awake()
		{
			characterController = GetComponent<CharacterController>();
			if (joystick == null)
			{
				joystick = FindObjectOfType(typeof(CNJoystick)) as CNJoystick;
			}
		}

		protected virtual void OnEnable()
		{
			if (joystick != null)
			{
				joystick.JoystickMovedEvent += OnJoystickMoved;
				joystick.FingerLiftedEvent += OnFingerLifted;
			}
		}

		protected virtual void OnDisable()
		{
			if (joystick != null)
			{
				joystick.JoystickMovedEvent -= OnJoystickMoved;
				joystick.FingerLiftedEvent -= OnFingerLifted;
			}
		}

		protected virtual void OnJoystickMoved(Vector3 relativeVector)
		{
			Camera cam = (criterionCamera != null) ? criterionCamera : Camera.main;
			Vector3 forward = Vector3.forward;
			Vector3 right = Vector3.right;
			if (cam != null)
			{
				forward = cam.transform.forward;
				forward.y = 0f;
				forward.Normalize();
				right = cam.transform.right;
				right.y = 0f;
				right.Normalize();
			}
			movementDirection = forward * relativeVector.y + right * relativeVector.x;
			characterController.Move(movementDirection * movementSpeed * Time.deltaTime);
		}

		protected virtual void OnFingerLifted(CNJoystick source)
		{
			movementDirection = Vector3.zero;
		}
	}
}
