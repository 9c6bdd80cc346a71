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
			HideButtons();
		}

		/// <summary>
		/// A found planet's page: the same hidden buttons.
		/// </summary>
		public override void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
			HideButtons();
		}

		void HideButtons()
		{
			eatButtonObj.SetActive(false);
			attackButtonObj.SetActive(false);
			roarButtonObj.SetActive(false);
		}
	}
}
