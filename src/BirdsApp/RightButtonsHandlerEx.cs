using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace BirdsApp
{
	/// <summary>
	/// Shows the eat, attack and roar buttons only for the clips the picked bird's model has (idle_eat, attack_01,
	/// roar).
	/// </summary>
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		protected override void OnItemSelected(int itemId)
		{
			base.OnItemSelected(itemId);
			Debug.LogWarning("BirdsApp.RightButtonsHandlerEx.OnItemSelected(), itemId:" + itemId);
			ShowButtonsForClips();
		}

		/// <summary>
		/// Same button setup as OnItemSelected, run for the model found by the camera.
		/// </summary>
		public override void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
			ShowButtonsForClips();
		}

		void ShowButtonsForClips()
		{
			// The model is the child named like the player transform; it carries the status handler.
			Transform t = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			eatButtonObj.SetActive(animNameList.Contains(ObjectStatusHandler.Eat));
			attackButtonObj.SetActive(animNameList.Contains(ObjectStatusHandler.Attack01));
			roarButtonObj.SetActive(animNameList.Contains(ObjectStatusHandler.Roar));
		}
	}
}
