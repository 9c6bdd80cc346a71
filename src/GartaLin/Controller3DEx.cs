using UnityEngine;
using GartaLin;

namespace CNControl
{
	/// <summary>
	/// The project's CN controller on GartaLinUtilities.PlayerSetupObj. The base walks the
	/// CharacterController along the stick's ground direction seen from criterionCamera at
	/// movementSpeed; this one also lets the player face that direction (PlayerHandler.FaceDirection)
	/// and keeps how far the stick is pushed (MovementMagnitude), which the player handler turns into
	/// walk or run and the speed. Released, the magnitude drops to 0 and the player is told once,
	/// so it idles.
	/// </summary>
	public class Controller3DEx : Controller3D
	{
		#region Variables
		private float movementMagnitude = 0;
		#endregion

		#region Properties
		/// <summary>
		/// How far the stick is pushed, 0 (released) to 1.
		/// </summary>
		public float MovementMagnitude
		{
			get { return movementMagnitude; }
		}
		#endregion

		#region MonoBehaviour
		protected override void OnDisable()
		{
			base.OnDisable();

			movementMagnitude = 0;
		}
		#endregion

		#region Joystick events
		protected override void OnJoystickMoved(Vector3 relativeVector)
		{
			movementMagnitude = Mathf.Clamp01(relativeVector.magnitude);

			base.OnJoystickMoved(relativeVector);

			FaceDirection(movementDirection);
		}

		protected override void OnFingerLifted(CNJoystick source)
		{
			base.OnFingerLifted(source);

			movementMagnitude = 0;
			FaceDirection(Vector3.zero);
		}
		#endregion

		#region Functions
		/// <summary>
		/// The player handler is on the player once the scene (Normal) or a found target (AR) set it up.
		/// </summary>
		private void FaceDirection(Vector3 direction)
		{
			PlayerHandler playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			if(playerHandler != null)
			{
				playerHandler.FaceDirection(direction);
			}
		}
		#endregion
	}
}
