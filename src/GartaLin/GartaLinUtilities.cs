using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Cached lookups of the GartaLin scene's objects. Each cache is found again once its object is
	/// gone (== null), so a newly loaded scene gets its own objects.
	/// Scene layout: roots "GartaLinSolution" (children "Main Camera", "HaloSun", "CNControlCamera"),
	/// "UI Root" (children "Camera", "Anchor/Window/UIAnchor-Left/LeftPanel"), "NGUI_ItemSelector",
	/// "PlayerSetup" (child "Player").
	/// </summary>
	public static class GartaLinUtilities
	{
		#region Variables
		private static GameObject gartaLinSolutionObj;
		private static GameObject uiRootObj;
		private static GameObject uiCameraObj;
		private static GameObject leftPanelObj;
		private static GameObject ngui_ItemSelectorObj;
		private static GameObject playerSetupObj;
		private static GameObject playerObj;
		private static GameObject cnControlCameraObj;
		#endregion

		#region Properties
		public static GameObject GartaLinSolutionObj
		{
			get
			{
				if(gartaLinSolutionObj == null)
				{
					gartaLinSolutionObj = GameObject.Find("GartaLinSolution");
				}
				return gartaLinSolutionObj;
			}
		}

		public static GameObject UIRootObj
		{
			get
			{
				if(uiRootObj == null)
				{
					uiRootObj = GameObject.Find("UI Root");
				}
				return uiRootObj;
			}
		}

		/// <summary>
		/// The camera that draws the scene's UI; its rays tell a press on the UI from one on the scene.
		/// </summary>
		public static GameObject UICameraObj
		{
			get
			{
				if(uiCameraObj == null)
				{
					uiCameraObj = FindChild(UIRootObj, "Camera");
				}
				return uiCameraObj;
			}
		}

		public static GameObject LeftPanelObj
		{
			get
			{
				if(leftPanelObj == null)
				{
					leftPanelObj = FindChild(UIRootObj, "Anchor/Window/UIAnchor-Left/LeftPanel");
				}
				return leftPanelObj;
			}
		}

		/// <summary>
		/// The item strip; null in the AR modes, where the strip removes itself.
		/// </summary>
		public static GameObject NGUI_ItemSelectorObj
		{
			get
			{
				if(ngui_ItemSelectorObj == null)
				{
					ngui_ItemSelectorObj = GameObject.Find("NGUI_ItemSelector");
				}
				return ngui_ItemSelectorObj;
			}
		}

		public static GameObject PlayerSetupObj
		{
			get
			{
				if(playerSetupObj == null)
				{
					playerSetupObj = GameObject.Find("PlayerSetup");
				}
				return playerSetupObj;
			}
		}

		public static GameObject PlayerObj
		{
			get
			{
				if(playerObj == null)
				{
					playerObj = FindChild(PlayerSetupObj, "Player");
				}
				return playerObj;
			}
		}

		/// <summary>
		/// The camera object of the on-screen joystick; it is shown only while there is something to move.
		/// </summary>
		public static GameObject CNControlCameraObj
		{
			get
			{
				if(cnControlCameraObj == null)
				{
					cnControlCameraObj = FindChild(GartaLinSolutionObj, "CNControlCamera");
				}
				return cnControlCameraObj;
			}
		}

		/// <summary>
		/// The Vuforia root of the AR modes, set by the app handler that creates it.
		/// </summary>
		public static GameObject Vuforia_Root { get; set; }
		#endregion

		#region Functions
		/// <summary>
		/// FindChild reaches inactive children too, so hidden objects are found as well.
		/// </summary>
		private static GameObject FindChild(GameObject parent, string path)
		{
			if(parent == null)
			{
				Debug.LogError("GartaLinUtilities.FindChild(), no parent for:" + path);
				return null;
			}
			Transform t = parent.transform.FindChild(path);
			if(t == null)
			{
				Debug.LogError("GartaLinUtilities.FindChild(), not found:" + path);
				return null;
			}
			return t.gameObject;
		}
		#endregion
	}
}
