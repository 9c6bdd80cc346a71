/*
 * Binds the right-side buttons. The camera button calls ScreenShotEx.TakeShot on the solution
 * object, and the eat, attack and roar buttons call the matching PlayerHandler methods on the
 * player. The camera button is hidden in Normal mode and shown in both AR modes. Children are
 * found in Awake, and click delegates are added in Start from components looked up on
 * GartaLinUtilities objects. Item selections are subscribed only in Normal mode, and both event
 * handlers only log when reached in the other mode.
 */
using UnityEngine;

namespace GartaLin
{
//<!--------------------------------------------------------------------->
//<!--------------------------------------------------------------------->
//<!--------------------------------------------------------------------->
public class RightButtonsHandler : MonoBehaviour 
{
	//<!--------------------------------------------------------------------->
	private GameObject cameraButtonObj;
	private EventDelegate eventDelegateCameraBtn;
	
	//<!--------------------------------------------------------------------->	
	protected GameObject eatButtonObj;
	protected GameObject attackButtonObj;
	protected GameObject roarButtonObj;

	private EventDelegate eventDelegateEatBtn; //UIButtonMessageEx不起作用，所以采用EventDelegate方式
	private EventDelegate eventDelegateAttackBtn;
	private EventDelegate eventDelegateRoarBtn;
	
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	protected virtual void Awake()
	{	
		Debug.LogWarning("GartaLin.RightButtonsHandler.Awake()");	
		// All four children must exist, or .gameObject throws on the null result.
		cameraButtonObj = gameObject.transform.FindChild("ButtonCamera").gameObject;	
		eatButtonObj = gameObject.transform.FindChild("ButtonEat").gameObject;
		attackButtonObj = gameObject.transform.FindChild("ButtonAttack").gameObject;
		roarButtonObj = gameObject.transform.FindChild("ButtonRoar").gameObject;
		
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{
			cameraButtonObj.SetActive(false);
			// Subscribed only in Normal mode, matching the removal in OnDestroy.
			ItemGenerator.OnItemSelected += new ItemGenerator.ItemSelectedNotification(OnItemSelected);
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
		{
			cameraButtonObj.SetActive(true);
			
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
		{
			cameraButtonObj.SetActive(true);

		}
		else
		{
			Debug.LogError("");
		}
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual void Start()
	{
		Debug.LogWarning("GartaLin.RightButtonsHandler.Start()");
		
		//<!--------------------------------------->
		eventDelegateCameraBtn = new EventDelegate(GartaLinUtilities.GartaLinSolutionObj.GetComponent<ScreenShotEx>(), "TakeShot");	
		// Each delegate names its target method by string, so the method names on ScreenShotEx and
		// PlayerHandler must match exactly.
		cameraButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateCameraBtn);
		
		//<!--------------------------------------->
		eventDelegateEatBtn = new EventDelegate(GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>(), "EatButtonClick");
		eatButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateEatBtn);

		eventDelegateAttackBtn = new EventDelegate(GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>(), "AttackButtonClick");
		attackButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateAttackBtn);

		eventDelegateRoarBtn = new EventDelegate(GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>(), "RoarButtonClick");
		roarButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateRoarBtn);
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void Update()
	{
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnDestroy()
	{
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{
			// Removes the Normal-mode subscription made in Awake.
			ItemGenerator.OnItemSelected -= new ItemGenerator.ItemSelectedNotification(OnItemSelected);
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
		{
			
		}
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnItemSelected(int itemId)
	{
		// The handler only checks the run mode and otherwise does nothing.
		if (GartaLinConfig.appRunMode != GartaLinConfig.AppRunMode.Normal) 
		{
			Debug.LogError("");	
		}			
	}
	
	//<!--------------------------------------------------------------------->
	public virtual void OnTrackingFound(GameObject obj)
	{	
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{		
			// Reaching this in Normal mode is only logged.
			Debug.LogError("");	
		}			
	}
}
}
