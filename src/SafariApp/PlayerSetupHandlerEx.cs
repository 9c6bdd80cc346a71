using UnityEngine;

using GartaLin;

namespace SafariApp
{
	/// <summary>
	/// The GartaLin player setup, which only logs a found target, with the binding of its siblings
	/// (WildApp's): in the AR modes the found target's model becomes the player, as
	/// RightButtonsHandlerEx.OnTrackingFound reads it. The scene's Player holds the PlayerHandlerEx.
	/// </summary>
	public class PlayerSetupHandlerEx : PlayerSetupHandler
	{
		protected override void OnTrackingFound(GameObject obj)
		{
			Debug.LogWarning("PlayerSetupHandler.OnTrackingFound(), obj.name:" + obj.name);

			GameObject foundItemObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().GetChildOfFoundObj(obj.name);

			// The controller is kept off while the player transform is switched, and is turned on
			// again only outside observe and jigsaw modes.
			controller3D.enabled = false;

			GameObject playerObj = GartaLinUtilities.PlayerObj;
			playerObj.transform.localPosition = new Vector3(0, 0, 0);
			playerObj.GetComponent<PlayerHandlerEx>().PlayerTransform = foundItemObj.transform;

			if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				GartaLinUtilities.CNControlCameraObj.SetActive(true);
				controller3D.enabled = true;
			}

			// Resets this setup object onto the found target's origin.
			transform.localPosition = Vector3.zero;
		}
	}
}
