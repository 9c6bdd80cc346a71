using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Cached lookups of the objects of the first scene, which live through the whole run. The
	/// dialogs and the tool box start inactive, so they are found through their active parent
	/// "UITopmost". A cache that Unity reports as null (destroyed) is looked up again.
	/// </summary>
	public static class GlobalObjectUtilities
	{
		#region Variables
		private static GameObject dataObject;
		private static GameObject uiTopmostObj;
		private static GameObject errorDlgObj;
		private static GameObject exitDlgObj;
		private static GameObject networkWarningDlgObj;
		private static GameObject updateDlgObj;
		private static GameObject toolBoxObj;
		private static UICamera uiTopmostCamera;
		private static AssetBundleManager assetBundleMngr;
		private static AdsHandler adsHandler;
		private static bool observeViewMode = false;
		private static bool jigsawMode = false;
		#endregion Variables
		
		#region Objects
		/// <summary>
		/// Holds the parser components (ProductConfigXmlParser, LanguageXmlParser and those the
		/// menu adds).
		/// </summary>
		public static GameObject DataObject
		{
			get
			{
				if(dataObject == null)
				{
					dataObject = GameObject.Find("DataObject");
				}
				return dataObject;
			}
		}
		
		private static GameObject UITopmostObj
		{
			get
			{
				if(uiTopmostObj == null)
				{
					uiTopmostObj = GameObject.Find("UITopmost");
				}
				return uiTopmostObj;
			}
		}
		
		private static GameObject FindTopmostChild(string path)
		{
			Transform child = UITopmostObj.transform.FindChild(path);
			if(child == null)
			{
				Debug.LogError("GlobalObjectUtilities.FindTopmostChild(), not found:" + path);
				return null;
			}
			return child.gameObject;
		}
		
		public static GameObject ErrorDlgObj
		{
			get
			{
				if(errorDlgObj == null)
				{
					errorDlgObj = FindTopmostChild("ErrorDlg");
				}
				return errorDlgObj;
			}
		}
		
		public static GameObject ExitDlgObj
		{
			get
			{
				if(exitDlgObj == null)
				{
					exitDlgObj = FindTopmostChild("ExitDlg");
				}
				return exitDlgObj;
			}
		}
		
		public static GameObject NetworkWarningDlgObj
		{
			get
			{
				if(networkWarningDlgObj == null)
				{
					networkWarningDlgObj = FindTopmostChild("NetworkWarningDlg");
				}
				return networkWarningDlgObj;
			}
		}
		
		public static GameObject UpdateDlgObj
		{
			get
			{
				if(updateDlgObj == null)
				{
					updateDlgObj = FindTopmostChild("UpdateDlg");
				}
				return updateDlgObj;
			}
		}
		
		public static GameObject ToolBoxObj
		{
			get
			{
				if(toolBoxObj == null)
				{
					toolBoxObj = FindTopmostChild("ToolBox");
				}
				return toolBoxObj;
			}
		}
		
		/// <summary>
		/// Input camera of the topmost UI (the dialogs); switched off while bundles load.
		/// </summary>
		public static UICamera UITopmostCamera
		{
			get
			{
				if(uiTopmostCamera == null)
				{
					uiTopmostCamera = FindTopmostChild("Camera").GetComponent<UICamera>();
				}
				return uiTopmostCamera;
			}
		}
		
		public static AssetBundleManager AssetBundleMngr
		{
			get
			{
				if(assetBundleMngr == null)
				{
					assetBundleMngr = GameObject.Find("AssetBundleManager").GetComponent<AssetBundleManager>();
				}
				return assetBundleMngr;
			}
		}
		
		public static AdsHandler _AdsHandler
		{
			get
			{
				if(adsHandler == null)
				{
					adsHandler = new AdsHandler();
				}
				return adsHandler;
			}
		}
		#endregion Objects
		
		#region ToolBox state
		/// <summary>
		/// State of the tool box's "Grid/ViewModeToggle"; set by ToolBoxHandler.
		/// </summary>
		public static bool ObserveViewMode
		{
			get { return observeViewMode; }
			set { observeViewMode = value; }
		}
		
		/// <summary>
		/// State of the tool box's "Grid/JigsawModeToggle"; set by ToolBoxHandler.
		/// </summary>
		public static bool JigsawMode
		{
			get { return jigsawMode; }
			set { jigsawMode = value; }
		}
		#endregion ToolBox state
	}
}
