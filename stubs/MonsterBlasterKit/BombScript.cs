// Stand-in for the Monster Blaster kit: BombScript, the bomb that the player places, moves and sets off.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// Once canExploade is set it blows up every monster and good guy within _power of it (no physics is
	/// simulated: a plain distance test) and goes away half a second later. A blast that reaches nothing counts
	/// in noHitCounter, which the game manager reads the next frame.
	/// </summary>
	public class BombScript : MonoBehaviour
	{
		public float _power;
		public bool canBombMove;
		public bool finalPlacement;
		public bool canExploade;
		public int noHitCounter;

		void Update()
		{
			if (!canExploade) return;
			canExploade = false;
			int hits = 0;
			foreach (string tag in new[] { "monster", "goodguy" })
			{
				foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag))
				{
					if (Vector3.Distance(target.transform.position, transform.position) <= _power)
					{
						Destroy(target);
						hits++;
					}
				}
			}
			Debug.Log("BombScript: blast hit " + hits);
			if (hits == 0) noHitCounter++;
			Destroy(gameObject, 0.5f);
		}
	}
}
