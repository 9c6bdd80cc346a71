using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace Dinosaurs
{
	/// <summary>
	/// Shows the eat, attack and roar buttons only for the clips the picked dinosaur's model has (idle_eat, attack_01,
	/// roar). The birds' and beetles' buttons follow the same rule.
	/// </summary>
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		/// <summary>The clip that the attack button needs.</summary>
		protected virtual string AttackClip
		{
			get { return ObjectStatusHandler.Attack01; }
		}

		protected override void OnItemSelected(int itemId)
		{
			base.OnItemSelected(itemId);
			Debug.LogWarning(GetType().FullName + ".OnItemSelected(), itemId:" + itemId);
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
			// The model is the child named like the player transform of the category's player handler; it
			// carries the status handler.
			Transform t = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>().PlayerTransform;
			List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			eatButtonObj.SetActive(animNameList.Contains(ObjectStatusHandler.Eat));
			attackButtonObj.SetActive(animNameList.Contains(AttackClip));
			roarButtonObj.SetActive(animNameList.Contains(ObjectStatusHandler.Roar));
		}
	}
}
