/*
 * Owns the details box in Normal run mode and removes this left panel in both AR modes. In Normal
 * mode the DetailsBox prefab is created under this object, given a DetailsBoxHandler, placed at a
 * fixed local offset and left inactive. OnDestroy removes the box again.
 */
using UnityEngine;

namespace GartaLin
{
//<!--------------------------------------------------------------------->
//<!--------------------------------------------------------------------->
//<!--------------------------------------------------------------------->
public class LeftPanelHandler : MonoBehaviour 
{
	//<!--------------------------------------------------------------------->
	protected GameObject detailsBoxObj;

	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	protected virtual void Awake() 
	{
		//all UI objects (UIRootObj) are deactivated, So put in Awake()
		if (GartaLinConfig.Product != GartaLinConfig._Product.BDFunia)
		{
			// Only logs; creation still follows the run mode below.
			Debug.LogError("");
		}
		
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{		
			detailsBoxObj = UIUtilities.UICreation(gameObject, "BaseApp/DetailsBox");	
			detailsBoxObj.AddComponent<DetailsBoxHandler>();	
			// The offset is in this panel's local units.
			detailsBoxObj.transform.localPosition = new Vector3(140, 75, 0);
			
			// Stays hidden until DetailsBoxHandler's selection or view-mode handler activates it.
			detailsBoxObj.SetActive(false);
		} 
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
		{
			// Destroyed at the end of the frame. detailsBoxObj was never set, so OnDestroy skips
			// the box.
			Destroy(gameObject);
			return;	
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
		{
			Destroy(gameObject);
			return;	
		}
		else
		{
			Debug.LogError("");
		}
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void Start()
	{
	}
	
	//-------------------------------
	protected virtual void Update () 
	{
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnDestroy()
	{	
		if (detailsBoxObj != null)
		{
			UIUtilities.UIDestroy(detailsBoxObj);
		}
	}
}
}
