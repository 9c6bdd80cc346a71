/*
 * Drives the win screen. Start hides the medal and sets its pose, and Update runs the base logic
 * and then reads taps. A tap on one of three buttons enlarges it and, after 0.15 s, loads the next
 * level, the episode menu or the same level again. The current level comes from a scene name of
 * the form "LevelNN", and each episode holds five levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MonsterBlaster{
	
	public class WinLevelPlaneEx : WinLevelPlane {
		
		protected override void Awake () 
		{		
			base.Awake();
		}
		
		protected override void Start () 
		{
			// The medal starts hidden at local y 0.5, turned 135 degrees about y and scaled to
			// 0.7.
			medal.SetActive(false);
			Vector3 medalTmpLocalPosition = medal.transform.localPosition;
			medalTmpLocalPosition.y = 0.5f;
			medal.transform.localPosition = medalTmpLocalPosition;
			
			Vector3 medalTmpLocalRotation = medal.transform.localRotation.eulerAngles;
			medalTmpLocalRotation.y = 135;
			medal.transform.localRotation = Quaternion.Euler(medalTmpLocalRotation);
			medal.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}
		
		protected override void Update () 
		{	
			base.Update();
			touchManager();
		}
		
		protected override void touchManager () 
		{	
			RaycastHit hit;
			Ray ray; 
			
			// Touch reacts only in the Began phase, so one tap triggers one action.
			if ((Input.touches.Length > 0) && (Input.touches[0].phase == TouchPhase.Began)){
				ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
			}else if (Input.GetMouseButtonDown(0)){
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}else{
				return;
			}
			
			if (Physics.Raycast(ray, out hit))
			{	
				GameObject objectHit = hit.transform.gameObject;
				if (Physics.Raycast(ray, out hit)){
					switch(objectHit.name) {
						case "nextLevelBtn" :
								makeButtonBigger(hit.transform.gameObject);
			                    string levelName = Application.loadedLevelName;
			                    levelName = levelName.Replace("Level", string.Empty);
			                    int currentLevel = int.Parse(levelName);
			                    // Level 30 and above go to the episode menu instead of loading a
			                    // next level.
			                    if (currentLevel >= 30) {
			                        StartCoroutine("LoadEpisodeLevel", currentLevel);
			                    } else {
			                        // The D2 format pads the number, so from level 7 this loads
			                        // "Level08".
			                        StartCoroutine("LoadNextLevel", currentLevel + 1);
			                    }
							break;
						case "chooseLevelBtn" :
								makeButtonBigger(hit.transform.gameObject);
								levelName = Application.loadedLevelName;																		
					            levelName = levelName.Replace("Level", string.Empty);
					            currentLevel = int.Parse(levelName);
								
					            StartCoroutine("LoadEpisodeLevel", currentLevel );
							break;
						case "reloadBtn" :
								makeButtonBigger(hit.transform.gameObject);
								levelName = Application.loadedLevelName;																		
					            levelName = levelName.Replace("Level", string.Empty);
					            currentLevel = int.Parse(levelName);
								
					            StartCoroutine("LoadNextLevel", currentLevel );
							break;
						
					}
				}
			}
		}
		
		private IEnumerator LoadNextLevel(int level) {
			// The short delay comes before the scene load.
			yield return new WaitForSeconds(0.15f);
			Application.LoadLevel(string.Format("Level{0:D2}", level));
		}
		
		private IEnumerator LoadEpisodeLevel(int level) {
			yield return new WaitForSeconds(0.15f);
			
			// Five levels per episode: 1 to 5 load Episode01, and so on up to 26 to 30 for
			// Episode06. Levels 31 and above match no branch and load nothing.
			if(level<6) 
			{
				Application.LoadLevel("Episode01");
			}
			else if(level>=6 && level<11)
			{
				Application.LoadLevel("Episode02");
			}
			else if(level>=11 && level<16)
			{
				Application.LoadLevel("Episode03");
			}
			else if(level>=16 && level<21)
			{
				Application.LoadLevel("Episode04");
			}
			else if(level>=21 && level<26)
			{
				Application.LoadLevel("Episode05");
			}
			else if(level>=26 && level<31)
			{
				Application.LoadLevel("Episode06");
			}
        }
	}
}
