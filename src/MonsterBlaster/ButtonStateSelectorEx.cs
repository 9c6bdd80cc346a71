/*
 * Shows the medal trophy with the "on" material when GlobalGameManagerEx reports a medal for the
 * given level, and with the "off" material otherwise. The other overrides only call the base
 * class.
 */
using UnityEngine;

namespace MonsterBlaster
{
	public class ButtonStateSelectorEx : ButtonStateSelector
	{
		#region new
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void Start()
		{
			base.Start();
		}
		
		protected override void Update()
		{
			base.Update();
		}
		
		protected override void checkLevelState(int level)
		{
			bool medalFlag = GlobalGameManagerEx.GetMedalForLevel (level);
			
			if (medalFlag == true)
				medalTrophy.renderer.material = medalOnMat;
			else
				medalTrophy.renderer.material = medalOffMat;
		}
		#endregion
	}
}
