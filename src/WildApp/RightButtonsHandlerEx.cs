/*
 * Shows the eat, attack and roar buttons only for animals that have the matching animation. Each
 * method first runs the base handling of an item selection or a found tracking target. It then
 * reads the current player model's ObjectStatusHandler from the child that shares the model's
 * name. Each button is shown or hidden depending on whether its clip name is in AnimNameList.
 */
using UnityEngine;
using System.Collections.Generic;

using CNUtilities;
using GartaLin;

namespace WildApp
{
    public class RightButtonsHandlerEx : RightButtonsHandler
    {
        protected override void Update()
        {
            base.Update();
        }



       
        protected override void OnItemSelected(int itemId)
        {
            base.OnItemSelected(itemId);

            Debug.LogWarning("WildApp.RightButtonsHandler.OnSceneChanged(), itemId:"+itemId);
            // The model's status handler is looked up on the model's child of the same name.
            Transform t = GartaLinUtilities.PlayerObj.GetComponent<WildApp.PlayerHandlerEx>().PlayerTransform;
            List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;

            if (Debug.isDebugBuild)
            {
                Debug.Log("animNameList.Count:" + animNameList.Count);
            }

            // Example: a list holding Eat and Roar but not Attack01 shows the eat and roar buttons
            // and hides the attack button.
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
        }

        public override void OnTrackingFound(GameObject obj)
        {
            base.OnTrackingFound(obj);

            // Same checks as OnItemSelected, run against whichever model the player handler holds
            // at this point.
            Transform t = GartaLinUtilities.PlayerObj.GetComponent<WildApp.PlayerHandlerEx>().PlayerTransform;
            Debug.LogWarning("t.name:"+t.name);
            List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;
            if (Debug.isDebugBuild)
            {
                Debug.Log("animNameList.Count:" + animNameList.Count);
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
        }

    }
}
