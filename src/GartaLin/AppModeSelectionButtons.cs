/*
 * Turns taps on the main menu's mode buttons into mode selections. When the MainMoverEx on this
 * object allows touch, a mouse-button release is raycast from cam. The name of the hit object goes
 * to CheckSelectionEx. After 0.1 seconds, and only if MainMover.sliding is false, it flattens the
 * tapped button, plays the click sound and sends AppModeItemSelected with 0, 1 or 2 to the main
 * menu object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MonsterBlaster;
using GartaLin;

namespace GartaLin
{
	public class AppModeSelectionButtons : WorldSelectionButtons 
{
	private MainMoverEx mainMoverEx;
		
	protected override void Awake()
	{
		// base.Awake is not called here. Update reads mainMoverEx every frame, so a MainMoverEx
		// must sit on the same GameObject.
		mainMoverEx = GetComponent<MainMoverEx>();
	}
	
	//Use this for initialization
	protected override void Start()
	{
	}
	
	//Update is called once per frame
	protected override void Update()
	{
		if(mainMoverEx.IsTouchEnabled)
		{
			touchManager();
		}
	}

	protected override void touchManager() 
	{
		if(Input.GetMouseButtonUp(0)) 
		{
			// hitInfo is a field, and CheckSelectionEx reads it again after its delays.
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hitInfo ))
			{
				string objectHitName = hitInfo.transform.gameObject.name;
				StartCoroutine("CheckSelectionEx", objectHitName);
			}
		}
	}
	
	IEnumerator CheckSelectionEx(string objectHitName) 
	{
		Debug.Log("AppModeSelectionButtons.CheckSelectionEx(), objectHitName:" + objectHitName);
		yield return new WaitForSeconds(0.1f);

		// Sliding is checked only after the 0.1 second wait, so a release that ends a slide
		// selects nothing.
		if(MonsterBlaster.MainMover.sliding == false)
		{
			switch(objectHitName)
			{
			case "ep_1_button":
				{
					hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f, 0.01f, 6.6f);
					
					playSfx(clickSfx);
					// Only the first button waits 0.4 seconds after the click sound before
					// sending. The second and third send at once, and ep_4_button has no action.
					yield return new WaitForSeconds(0.4f);
					MainMenuUtilities.MainMenuObj.SendMessage("AppModeItemSelected", 0, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case "ep_2_button":
				{
					hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f, 0.01f, 6.6f);
					
					playSfx(clickSfx);
					MainMenuUtilities.MainMenuObj.SendMessage("AppModeItemSelected", 1, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case "ep_3_button":
				{
					hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f, 0.01f, 6.6f);
					
					playSfx(clickSfx);
					MainMenuUtilities.MainMenuObj.SendMessage("AppModeItemSelected", 2, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case "ep_4_button":
				{
				}
				break;
			}
		}
	}
}
}
