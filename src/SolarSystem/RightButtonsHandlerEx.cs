using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace SolarSystem
{
	/// <summary>
	/// A planet has no eat, attack or roar clips: its buttons stay hidden.
	/// </summary>
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		protected override void OnItemSelected(int itemId)
		{
			base.OnItemSelected(itemId);
			Debug.LogWarning("SolarSystem.RightButtonsHandlerEx.OnItemSelected(), itemId:" + itemId);

			eatButtonObj.SetActive(false);
			attackButtonObj.SetActive(false);
			roarButtonObj.SetActive(false);
		}
	}
}
