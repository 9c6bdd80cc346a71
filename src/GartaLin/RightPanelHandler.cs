using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// Right panel holding the action buttons (rightButtonsObj, created by the app's subclass in
	/// Awake). The buttons show once there is an animal to act (an item picked in Normal mode, a
	/// target found in the AR modes) and hide in observe and jigsaw mode.
	/// </summary>
	public class RightPanelHandler : MonoBehaviour
	{
		#region Variables
		protected GameObject rightButtonsObj;
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// Subclasses create rightButtonsObj and subscribe the handlers below for their run mode.
		/// </summary>
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		/// <summary>
		/// Removes every handler a subclass may have subscribed; removing one that was never added
		/// does nothing.
		/// </summary>
		protected virtual void OnDestroy()
		{
			ItemGenerator.OnItemSelected -= OnItemSelected;
			BaseTargetHandler.OnTrackingFound -= OnTrackingFound;
			BaseTargetHandler.OnTrackingLost -= OnTrackingLost;
			ToolBoxHandler.OnViewModeChanged -= OnViewModeChanged;
			ToolBoxHandler.OnJigsawModeChanged -= OnJigsawModeChanged;
		}
		#endregion

		#region Event handlers
		protected virtual void OnItemSelected(int itemId)
		{
			Debug.LogWarning("GartaLin.RightPanelHandler.OnItemSelected(), itemId:" + itemId);

			if(!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				rightButtonsObj.SetActive(true);
			}
		}

		protected virtual void OnTrackingFound(GameObject obj)
		{
			StartCoroutine("PostOnTrackingFound", obj);
		}

		protected virtual void OnTrackingLost(GameObject obj)
		{
			rightButtonsObj.SetActive(false);
		}

		protected virtual void OnViewModeChanged(bool observe)
		{
			if(observe)
			{
				rightButtonsObj.SetActive(false);
			}
			else if(!GlobalObjectUtilities.JigsawMode)
			{
				rightButtonsObj.SetActive(HasAnimal());
			}
		}

		protected virtual void OnJigsawModeChanged(bool jigsaw)
		{
			if(jigsaw)
			{
				rightButtonsObj.SetActive(false);
			}
			else if(!GlobalObjectUtilities.ObserveViewMode)
			{
				rightButtonsObj.SetActive(HasAnimal());
			}
		}
		#endregion

		#region Coroutines
		protected virtual IEnumerator PostOnTrackingFound(GameObject obj)
		{
			yield return null;

			if(!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				rightButtonsObj.SetActive(true);
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Normal mode: an item has been picked; AR modes: a target is tracked.
		/// </summary>
		private bool HasAnimal()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				return GartaLinUtilities.NGUI_ItemSelectorObj.GetComponent<ItemGenerator>().CurrentItemID != -1;
			}
			return GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>().TopFrontTrackingObj != null;
		}
		#endregion
	}
}
