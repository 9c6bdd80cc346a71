/*
 * Shows the eat, attack and roar buttons only when the current player model lists the matching
 * animation. OnItemSelected, used for Normal-mode selection, and OnTrackingFound, used for AR
 * tracking, each run the base handler first. Each then reads AnimNameList from the model's
 * ObjectStatusHandler and sets every button's visibility on its own.
 */
using UnityEngine;
using System.Collections.Generic;


using GartaLin;
namespace CrittersApp
{
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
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

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		protected override void OnItemSelected(int itemId)
		{
			base.OnItemSelected(itemId);
			Debug.LogWarning("GartaLinCritters.RightButtonsHandler.OnSceneChanged(), itemId:" + itemId);
			
			// The model is taken as the child whose name equals the player transform's own name.
			Transform playerTransform = 
				GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			List<string> animNameList =
				playerTransform.FindChild(playerTransform.name)
				.GetComponent<ObjectStatusHandler>().AnimNameList;
			
			if (Debug.isDebugBuild)
			{
				Debug.Log("animNameList.Count:" + animNameList.Count);
				for (int i=0; i<animNameList.Count; i++)
				{
					Debug.Log("aniNameList[" + i + "] is " + animNameList[i]);
				}
			}

			// Each button follows a single animation name, so a model listing only Eat shows the
			// eat button and hides attack and roar.
			if (animNameList.Contains(ObjectStatusHandler.Eat))
			{
				eatButtonObj.SetActive(true);
			}
			else
			{
				eatButtonObj.SetActive(false);
			}

			if (animNameList.Contains(ObjectStatusHandler.Attack01))
			{
				attackButtonObj.SetActive(true);
			}
			else
			{
				attackButtonObj.SetActive(false);
			}

			if (animNameList.Contains(ObjectStatusHandler.Roar))
			{
				roarButtonObj.SetActive(true);
			}
			else
			{
				roarButtonObj.SetActive(false);
			}
		}//OnItemSelected

		public override void OnTrackingFound(GameObject obj)
		{
			// Applies the same button rules as OnItemSelected, but is reached through tracking
			// instead of selection.
			base.OnTrackingFound(obj);
			
			Transform playerTransform = 
				GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			List<string> animNameList =
				playerTransform.FindChild(playerTransform.name)
				.GetComponent<ObjectStatusHandler>().AnimNameList;
			
			if (Debug.isDebugBuild)
			{
				Debug.Log("animNameList.Count:" + animNameList.Count);
				for (int i=0; i<animNameList.Count; i++)
				{
					Debug.Log("aniNameList[" + i + "] is " + animNameList[i]);
				}
			}
			if (animNameList.Contains(ObjectStatusHandler.Eat))
			{
				eatButtonObj.SetActive(true);
			}
			else
			{
				eatButtonObj.SetActive(false);
			}

			if (animNameList.Contains(ObjectStatusHandler.Attack01))
			{
				attackButtonObj.SetActive(true);
			}
			else
			{
				attackButtonObj.SetActive(false);
			}

			if (animNameList.Contains(ObjectStatusHandler.Roar))
			{
				roarButtonObj.SetActive(true);
			}
			else
			{
				roarButtonObj.SetActive(false);
			}
		}//OnTrackingFound
	}
}
