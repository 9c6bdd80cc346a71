namespace BirdsApp
{
	/// <summary>
	/// Shows the eat, attack and roar buttons only for the clips the picked bird's model has (idle_eat, attack_01,
	/// roar), as the dinosaurs' buttons do.
	/// </summary>
	public class RightButtonsHandlerEx : Dinosaurs.RightButtonsHandlerEx
	{
	}
}
