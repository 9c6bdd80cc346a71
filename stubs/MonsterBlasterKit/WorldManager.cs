// Stand-in for the Monster Blaster kit: WorldManager, which holds the medals each world needs to open.
using UnityEngine;

namespace MonsterBlaster
{
	public class WorldManager : MonoBehaviour
	{
		public int[] unlock_reqs = new int[0];
	}
}
