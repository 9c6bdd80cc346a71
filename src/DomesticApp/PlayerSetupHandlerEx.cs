/*
 * Positions the player. In Normal mode, Initialize attaches a PlayerHandlerEx to the player
 * object, scales it by 10 and enlarges the CharacterController to match. In AR modes,
 * OnTrackingFound takes the model under Vuforia_Root whose name matches the found target and makes
 * it the player's transform. It then turns the on-screen control back on only when neither observe
 * mode nor jigsaw mode is active.
 */
using UnityEngine;
using GartaLin;

namespace DomesticApp
{
	public class PlayerSetupHandlerEx : PlayerSetupHandler
	{
		protected override void Initialize ()
		{
			GameObject playerObj = GartaLinUtilities.PlayerObj;
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
				playerObj.AddComponent<PlayerHandlerEx> ();
				playerObj.transform.localPosition = new Vector3 (0, 0, 0);
				playerObj.transform.localScale = new Vector3 (10, 10, 10);
				
				// PB's collider will cause an error(AR3017), so let size be multi*10
				GetComponent<CharacterController> ().center = new Vector3 (0, 10, 0);
				GetComponent<CharacterController> ().radius = 10;
			}
		}
		
		protected override void Start ()
		{
			base.Start ();
		}
		
		protected override void Update ()
		{
			base.Update ();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
		
		protected override void OnTrackingFound (GameObject obj)
		{
			Debug.LogWarning ("PlayerSetupHandlerEx.OnTrackingFound(), obj.name:" + obj.name);
			
			GameObject foundObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler> ().GetChildOfFoundObj (obj.name);
			
			// The controller is turned off while the player transform is switched, and turned back
			// on below only outside observe and jigsaw modes.
			controller3D.enabled = false;
			
			GameObject playerObj = GartaLinUtilities.PlayerObj;
			
			PlayerHandlerEx player = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx> ();
			
			// AR modes do not attach the handler in Initialize, so it is added on the first target
			// found.
			if (player == null) {
				player = playerObj.AddComponent<PlayerHandlerEx> ();
			}
			
			playerObj.transform.localPosition = new Vector3 (0, 0, 0);
			player.PlayerTransform = foundObj.transform;
			
			if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode) {
				GartaLinUtilities.CNControlCameraObj.SetActive (true);
				controller3D.enabled = true;
			}
			
			// Moves this setup object back to its parent's origin after each target is found.
			transform.localPosition = Vector3.zero;
		}
	}
}
