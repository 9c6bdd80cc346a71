using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Sits on GartaLinUtilities.PlayerSetupObj (CharacterController + CNControl.Controller3DEx), the
	/// moving parent of the player. The app's subclass attaches the player handler in Initialize;
	/// the joystick (CNControlCameraObj) and the controller are on only while there is an animal to
	/// move outside observe mode.
	/// </summary>
	public class PlayerSetupHandler : MonoBehaviour
	{
		#region Variables
		protected CNControl.Controller3DEx controller3D;
		#endregion

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.PlayerSetupHandler.Awake(), appRunMode:" + GartaLinConfig.appRunMode);

			controller3D = GetComponent<CNControl.Controller3DEx>();

			// Nothing to move yet: an item pick or a found target turns the joystick on.
			GartaLinUtilities.CNControlCameraObj.SetActive(false);
			controller3D.enabled = false;

			Initialize();

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				ItemGenerator.OnItemSelected += OnItemSelected;
			}
			else
			{
				BaseTargetHandler.OnTrackingFound += OnTrackingFound;
				BaseTargetHandler.OnTrackingLost += OnTrackingLost;
			}
			ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
			ItemGenerator.OnItemSelected -= OnItemSelected;
			BaseTargetHandler.OnTrackingFound -= OnTrackingFound;
			BaseTargetHandler.OnTrackingLost -= OnTrackingLost;
			ToolBoxHandler.OnViewModeChanged -= OnViewModeChanged;
		}
		#endregion

		#region Functions
		/// <summary>
		/// Called from Awake: subclasses attach their PlayerHandler and size the collider.
		/// </summary>
		protected virtual void Initialize()
		{
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// A newly picked animal starts at the origin with the joystick on, unless observe mode is on.
		/// </summary>
		protected virtual void OnItemSelected(int itemId)
		{
			Debug.LogWarning("GartaLin.PlayerSetupHandler.OnItemSelected(), itemId:" + itemId);

			transform.localPosition = Vector3.zero;

			if(GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode)
			{
				return;
			}
			GartaLinUtilities.CNControlCameraObj.SetActive(true);
			controller3D.enabled = true;
		}

		/// <summary>
		/// Observe mode puts the player back at the origin facing LocalEulerYAngles and takes the
		/// joystick away; leaving it gives the joystick back if there is an animal to move.
		/// </summary>
		protected virtual void OnViewModeChanged(bool observe)
		{
			Debug.LogWarning("GartaLin.PlayerSetupHandler.OnViewModeChanged(), observe:" + observe);

			GartaLinUtilities.PlayerObj.transform.localEulerAngles = new Vector3(0, PlayerHandler.LocalEulerYAngles, 0);
			if(observe)
			{
				GartaLinUtilities.CNControlCameraObj.SetActive(false);
				controller3D.enabled = false;
				transform.localPosition = Vector3.zero;
				return;
			}

			bool hasAnimal;
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// An app with no item strip (BeetlesApp, BirdsApp) has no animal to move.
				GameObject itemSelectorObj = GartaLinUtilities.NGUI_ItemSelectorObj;
				hasAnimal = itemSelectorObj != null && itemSelectorObj.GetComponent<ItemGenerator>().CurrentItemID != -1;
			}
			else
			{
				hasAnimal = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>().TopFrontTrackingObj != null;
			}
			GartaLinUtilities.CNControlCameraObj.SetActive(hasAnimal);
			controller3D.enabled = hasAnimal;
		}

		/// <summary>
		/// Jigsaw mode on or off (subclasses that subscribe ToolBoxHandler.OnJigsawModeChanged).
		/// </summary>
		protected virtual void OnJigsawModeChanged(bool isJigsaw)
		{
		}

		/// <summary>
		/// The AR modes bind the player to the found target's model, so that the buttons and the stick
		/// act on it; the controller is turned on only outside observe and jigsaw modes.
		/// </summary>
		protected virtual void OnTrackingFound(GameObject obj)
		{
			Debug.LogWarning("GartaLin.PlayerSetupHandler.OnTrackingFound(), obj.name:" + obj.name);

			GameObject foundItemObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().GetChildOfFoundObj(obj.name);

			controller3D.enabled = false;

			GameObject playerObj = GartaLinUtilities.PlayerObj;
			playerObj.transform.localPosition = Vector3.zero;
			playerObj.GetComponent<PlayerHandler>().PlayerTransform = foundItemObj.transform;

			if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				GartaLinUtilities.CNControlCameraObj.SetActive(true);
				controller3D.enabled = true;
			}

			transform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// With its target gone there is nothing to move.
		/// </summary>
		protected virtual void OnTrackingLost(GameObject obj)
		{
			Debug.LogWarning("GartaLin.PlayerSetupHandler.OnTrackingLost(), obj.name:" + obj.name);

			GartaLinUtilities.CNControlCameraObj.SetActive(false);
			controller3D.enabled = false;
		}
		#endregion
	}
}
