/*
 * Provides static, lazily cached lookups of the main menu's scene objects. Each property finds its
 * object on first use, either by global name or by a child path under another cached object, and
 * stores it in a static field. AppSelection, GUI and MainHolder resolve their parents through each
 * other's properties, so the first MainHolderObj access can trigger three lookups. OnDestroy
 * clears all six caches, so lookups after a reload start from scratch.
 */
using UnityEngine;
using MonsterBlaster;

namespace GartaLin
{
	public class MainMenuUtilities : MonoBehaviour 
{
        private static GameObject mainMenuObj = null;  
        private static GameObject uiCameraObj = null;   
        private static GameObject appModeSelectionObj;
        private static GameObject appModeSelectionGUIObj;
        private static GameObject mainHolderObj;
        private static GameObject helpButtonObj;
        
        // Use this for initialization
        void Start () 
        {

        }

        // Update is called once per frame
        void Update () 
        {

        }
        void OnDestroy()
        {
        	mainMenuObj = null;
        	uiCameraObj = null;
        	appModeSelectionObj = null;
        	appModeSelectionGUIObj = null;
        	mainHolderObj = null;
        	helpButtonObj = null;
        }

        public static GameObject MainMenuObj
        {
			get
			{
				if(mainMenuObj == null)
				{
					// GameObject.Find only returns active objects. A failed search stores null, so
					// the search repeats on the next access.
					mainMenuObj = GameObject.Find("MainMenu");
				}
				return mainMenuObj;
			}  
		}
        
        public static GameObject UICameraObj 
        {
			get
			{
				if(null == uiCameraObj)
				{
					uiCameraObj = GameObject.Find("UICamera");
				}
				return uiCameraObj;
			}
        }  
                
        public static GameObject AppModeSelectionObj 
        {
			get
			{
				if(null == appModeSelectionObj)
				{
					appModeSelectionObj = GameObject.Find("AppSelection");
				}
				return appModeSelectionObj;
			}  
		}        

        public static GameObject AppModeSelectionGUIObj 
        {
			get
			{
				if(null == appModeSelectionGUIObj)
				{
					// If the GUI child is missing, the .gameObject access on the null Transform
					// throws instead of returning null.
					appModeSelectionGUIObj = AppModeSelectionObj.transform.FindChild("GUI").gameObject;
				}
				return appModeSelectionGUIObj;
			}
        }
        
        public static GameObject MainHolderObj 
        {
			get
			{
				if(null == mainHolderObj)
				{
					mainHolderObj = AppModeSelectionGUIObj.transform.FindChild("MainHolder").gameObject;
				}
				return mainHolderObj;
			}
        }
        
        public static GameObject HelpButtonObj 
        {
			get
			{
				if(null == helpButtonObj)
				{
					// The path is relative to the UICamera object, so that object must be findable
					// first.
					helpButtonObj = UICameraObj.transform.FindChild("UIAnchor-Right/RightPanel/ButtonHelp").gameObject;
				}
				return helpButtonObj;
			}
        }
	}
}
