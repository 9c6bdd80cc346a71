/*
 * Prepares the player rig. Initialize adds PlayerHandlerEx and sets the player transform and
 * character controller, but only in Normal mode. When an AR target is found, OnTrackingFound
 * points the player handler at that target's model and returns control to the joystick unless
 * observe or jigsaw mode is on.
 */
using UnityEngine;

using CNControl;

using GartaLin;

namespace InsectsApp
{
	public class PlayerSetupHandlerEx : PlayerSetupHandler 
	{
		
		public PlayerSetupHandlerEx() : base() 
		{
		
		}

		protected override void Initialize()
		{
			GameObject player = GartaLinUtilities.PlayerObj;
			
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				player.AddComponent<PlayerHandlerEx>();
				player.transform.localPosition = new Vector3(0f, 0f, 0f);
				player.transform.localScale = new Vector3 (1f, 1f, 1f);
				// The controller capsule is centred 0.9 up with radius 1.
				GetComponent<CharacterController>().center = new Vector3(0,0.9f,0);
				GetComponent<CharacterController>().radius = 1;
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
			Debug.LogWarning("PlayerSetupHandlerEx.OnTrackingFound(), obj.name:" + obj.name);
			
			// The Vuforia root's target handler resolves the found target to the model object
			// beneath it.
			GameObject foundObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().GetChildOfFoundObj(obj.name);
			// Control stays off while the player transform is swapped. It is re-enabled below only
			// outside observe and jigsaw modes.
			controller3D.enabled = false;

			GameObject player = GartaLinUtilities.PlayerObj;
			
			PlayerHandlerEx playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>();
			
			// In AR modes Initialize adds no handler, so the first found target adds one here.
			if(playerHandler == null)
				playerHandler = player.AddComponent<PlayerHandlerEx>();

			player.transform.localPosition = new Vector3(0f, 0f, 0f);

			playerHandler.PlayerTransform = foundObj.transform;

			if(!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				GartaLinUtilities.CNControlCameraObj.SetActive(true);
				controller3D.enabled = true;
			}

			// Resets this setup object to the origin of its parent.
			transform.localPosition = Vector3.zero;
		}

	}
}
