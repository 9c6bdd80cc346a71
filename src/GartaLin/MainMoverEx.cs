using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MonsterBlaster;

namespace GartaLin
{
	public class MainMoverEx : MainMover 
{
	[HideInInspector]
	public bool IsTouchEnabled=false;

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		StartCoroutine("PostStart");
	}
	
	/// <summary>
	/// Touch is checked every half second and turned on only after the menu handler reports
	/// PostAwakeDone.
	/// </summary>
	protected virtual IEnumerator PostStart()
	{
		MainMenuHandler mmh = MainMenuUtilities.MainMenuObj.GetComponent<MainMenuHandler>();
		IsTouchEnabled = false;
		while(!mmh.PostAwakeDone)
		{
			yield return new WaitForSeconds(0.5f);
		}
		IsTouchEnabled = true;
	}
	
	// Update is called once per frame
	protected override void Update()
	{
		if(IsTouchEnabled)
		{
			slideManager();
		}
		
		updateBulbPosition();
		
		//fix for bug which if you start moving right instead of left the bounciness doesnt work anymore
		Vector3 xPos = worldSelectionButtons.worldButtons[0].transform.localPosition;
			
		// Keeps the holder between the first and last button positions, measured by their mirrored
		// local x values.
		if(transform.position.x > -xPos.x)
		{
			Vector3 newX = transform.position;
			newX.x = -xPos.x;
			transform.position = newX;
		}
			
		xPos = worldSelectionButtons.worldButtons[worldSelectionButtons.worldButtons.Length-1].transform.localPosition;
			
		if(transform.position.x < -xPos.x)
		{
			Vector3 newX = transform.position;
			newX.x = -xPos.x;
			transform.position = newX;
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
}
