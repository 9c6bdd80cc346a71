// Stand-in for the Monster Blaster kit: ButtonStateSelector, which shows a level button's state.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>Start calls checkLevelState with the level of its button, named "__button_" and the number.</summary>
	public class ButtonStateSelector : MonoBehaviour
	{
		public GameObject medalTrophy;
		public Material medalOnMat;
		public Material medalOffMat;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
			checkLevelState(int.Parse(name.Replace("__button_", string.Empty)));
		}

		protected virtual void Update()
		{
		}

		protected virtual void checkLevelState(int level)
		{
		}
	}
}
