// Stand-in for CN Controls: CharacterMotor, holding the fall settings of the character it would move.
using UnityEngine;

namespace CNControl
{
	/// <summary>Only holds movement.gravity and movement.maxFallSpeed; no fall is simulated.</summary>
	public class CharacterMotor : MonoBehaviour
	{
		public class CharacterMotorMovement
		{
			public float gravity = 10f;
			public float maxFallSpeed = 20f;
		}

		public CharacterMotorMovement movement = new CharacterMotorMovement();
	}
}
