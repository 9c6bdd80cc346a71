/*
 * Prepares the player object for WildApp. In Normal mode, Initialize attaches PlayerHandlerEx,
 * resets the position, scales the object by 10 and sizes the character controller. When a target
 * is found, OnTrackingFound fetches the model under that target and makes sure a PlayerHandlerEx
 * exists. It then points the handler at that model and turns control back on only outside observe
 * and jigsaw modes.
 */
using UnityEngine;

using CNControl;
using GartaLin;
using CNUtilities;

namespace WildApp
{
    public class PlayerSetupHandlerEx : PlayerSetupHandler
    {
        protected override void Initialize()
        {
            GameObject playerObj = GartaLinUtilities.PlayerObj;

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                playerObj.AddComponent<PlayerHandlerEx>();

                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(10, 10, 10);

                GetComponent<CharacterController>().center = new Vector3(0, 0.9f, 0);
                GetComponent<CharacterController>().radius = 1f;
            }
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

        protected override void OnTrackingFound(GameObject obj)
        {
            Debug.LogWarning("PlayerSetupHandler.OnTrackingFound(), obj.name:" + obj.name);

            GameObject foundItemObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().GetChildOfFoundObj(obj.name);

            // Control is switched off while the player is moved over to the new model.
            controller3D.enabled = false;

            GameObject playerObj = GartaLinUtilities.PlayerObj;
            PlayerHandlerEx playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>();
            // Initialize adds the handler only in Normal mode, so in the AR modes it is created
            // here on the first detection.
            if (playerHandler == null)
            {
                playerHandler = playerObj.AddComponent<PlayerHandlerEx>();
            }
            playerObj.transform.localPosition = new Vector3(0, 0, 0);
            playerHandler.PlayerTransform = foundItemObj.transform;

            if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
            {
                GartaLinUtilities.CNControlCameraObj.SetActive(true);
                controller3D.enabled = true;

            }

            transform.localPosition = Vector3.zero;
        }
    }
}
