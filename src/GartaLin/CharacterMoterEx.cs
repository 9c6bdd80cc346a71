using UnityEngine;

namespace CNControl
{
	/// <summary>
	/// The project's character motor on GartaLinUtilities.PlayerSetupObj: the app's player setup sets
	/// its fall settings (movement.gravity, movement.maxFallSpeed) per category.
	/// </summary>
	public class CharacterMoterEx : CharacterMotor
	{
	}
}
