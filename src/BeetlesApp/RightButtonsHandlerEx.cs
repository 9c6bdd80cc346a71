using GartaLin;

namespace BeetlesApp
{
	/// <summary>
	/// Shows the eat, attack and roar buttons only for the clips the picked beetle's model has (idle_eat, attack,
	/// roar), as the dinosaurs' buttons do.
	/// </summary>
	public class RightButtonsHandlerEx : Dinosaurs.RightButtonsHandlerEx
	{
		protected override string AttackClip
		{
			get { return ObjectStatusHandler.Attack; }
		}
	}
}
