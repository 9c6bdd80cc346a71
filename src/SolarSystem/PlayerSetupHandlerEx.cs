/*
 * Configures the Solar System player setup. In Normal mode Initialize adds PlayerHandlerEx to the
 * player object and switches off the character controller, this component, the CN control camera
 * object and controller3D. Other modes get no setup here. Item selection resets the local position
 * only in Normal mode and is logged in AR modes, while view-mode and tracking events are only
 * logged.
 */
using UnityEngine;
using GartaLin;

namespace SolarSystem
{
    public class PlayerSetupHandlerEx : PlayerSetupHandler
    {
        protected override void Initialize()
        {
            GameObject playerObj = GartaLinUtilities.PlayerObj;
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                // ItemGeneratorEx polls the player object for this handler before it continues its
                // own setup.
                playerObj.AddComponent<PlayerHandlerEx>();
                GetComponent<CharacterController>().enabled = false;
                enabled = false;
                GartaLinUtilities.CNControlCameraObj.SetActive(false);
                controller3D.enabled = false;
            }
        }


        protected override void Start()
        {

        }

        protected override void Update()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnItemSelected(int itemId)
        {
			Debug.LogWarning("SolarSystem.PlayerSetupHandlerEx.OnItemSelected(), itemId:" + itemId);
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
				// Each selection puts this object back at its parent's origin.
				transform.localPosition = Vector3.zero;
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                Debug.LogError(string.Empty);
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                Debug.LogError(string.Empty);
            }
            else
            {
                Debug.LogError("Unhandled GartaLinConfig.GartaLinAppRunMode:" + GartaLinConfig.appRunMode);
            }
        }

        protected override void OnViewModeChanged(bool observe)
        {
			Debug.LogWarning("SolarSystem.PlayerSetupHandlerEx.OnViewModeChanged(), observe:" + observe);
        }

        protected override void OnTrackingLost(GameObject obj)
        {
            Debug.LogWarning("PlayerSetupHandler.OnTrackingLost(), obj.name:" + obj.name);
        }

        protected override void OnTrackingFound(GameObject obj)
        {
            Debug.LogWarning("PlayerSetupHandler.OnTrackingFound(), obj.name:" + obj.name);
        }
    }
}
