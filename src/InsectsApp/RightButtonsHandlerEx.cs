/*
 * Matches the eat, attack and roar buttons to the current insect, both when an item is selected
 * and when AR tracking finds a target. Each handler takes the player's current transform and reads
 * the animation names from the same-named child's ObjectStatusHandler. The eat and attack buttons
 * appear only when their clips exist. Roar is hidden only for the model named DragonFly.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		
		public RightButtonsHandlerEx() : base() 
		{
		
		}
		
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
			base.OnItemSelected (itemId);
			
			Debug.LogWarning("GartaLinInsects.RightButtonsHandler.OnSceneChanged(), itemId:" + itemId);

			Transform playerTransform	= GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			// The model must contain a child with its own name. Otherwise FindChild returns null
			// and the GetComponent call throws.
			var animNameList		= playerTransform.FindChild(playerTransform.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			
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

			if(playerTransform.name == "DragonFly")
			{
				roarButtonObj.SetActive(false);
			}
			else
			{
				roarButtonObj.SetActive(true);
			}
		}

		public override void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
			
			Debug.LogWarning("GartaLinInsects.RightButtonsHandler.OnTrackingFound()");

			// Runs after the base handler and applies the same button rules as OnItemSelected to
			// the newly found model.
			Transform playerTransform	= GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			var animNameList		= playerTransform.FindChild(playerTransform.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			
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

			if(playerTransform.name == "DragonFly")
			{
				roarButtonObj.SetActive(false);
			}
			else
			{
				roarButtonObj.SetActive(true);
			}
		}
	}
}
