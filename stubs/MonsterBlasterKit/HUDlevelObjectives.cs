// Stand-in for the Monster Blaster kit: HUDlevelObjectives, the HUD panel that shows a level's objectives.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>The panel's labels are set by the project's subclass; the kit part does nothing more.</summary>
	public class HUDlevelObjectives : MonoBehaviour
	{
		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}
	}
}
