/*
 * Opens a level when the mouse is released over a button named "__button_" plus a number, unless a
 * level is already loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MonsterBlaster
{
	public class LevelButtonManagerEx : LevelButtonManager
	{
		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}
		
		#region new
		protected override void tapManager()
		{
			if(Input.GetMouseButtonUp(0) && !isLoadingLevel)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if (Physics.Raycast (ray, out hit)) 
				{
					string hitObjName = hit.transform.gameObject.name;
					
					if(hitObjName.Contains("__button_")==true)
					{
						string num = hitObjName.Replace("__button_", string.Empty);
						// int.Parse throws if the rest of the name is not an integer.
						int level = int.Parse(num);
						
						// A level is playable when it opens a five-level group (1, 6, ..., 26) or
						// the previous level holds a medal. For example, level 7 needs a medal on
						// level 6.
						if(level == 1 || level == 6 || level == 11 || level == 16 || level == 21 || level == 26 || GlobalGameManagerEx.GetMedalForLevel(level-1))
						{
							playSfx(clickSfx);
							makeButtonBigger(hit.transform.gameObject);
							StartCoroutine("LoadingLevelEx",level);
						}
					}
				}
			}
		}
		
		IEnumerator LoadingLevelEx(int level)
		{
			isLoadingLevel = true;
			
			yield return new WaitForSeconds(0.4f);
			// Waits 0.4 s, then loads "Level" plus a two-digit number, so level 7 loads Level07.
			// isLoadingLevel blocks further taps meanwhile.
			Application.LoadLevel(string.Format("Level{0:D2}",level));
		}
		#endregion
	}
}
