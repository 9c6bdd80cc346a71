/*
 * Runs one level of a bomb-placing physics game. Awake decides whether a banner ad shows in
 * release builds. Update checks for game over, toggles pause, dims the bomb button and reads taps.
 * Tapping the bomb button spawns a bomb, tapping the scene bomb lets it be moved again, and
 * tapping the detonator arms the bomb and starts checkEnemyLifeEx, which watches for a win or
 * loss. touchManager and that coroutine share isCheckEnemyLife to block input while the check
 * runs, and levelCleared stops both once the level has ended. levelFinishAct awards the medal for
 * the level number parsed from the scene name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace MonsterBlaster{
	public class GameManagerEx : GameManager {
		
		[HideInInspector]
		public bool bannerEnabled = true;
		
		protected override void Awake() 
		{
			// Only in release builds. The banner is hidden first and then shown with a chance of
			// bannerRate percent. The int overload Random.Range(0, 100) returns 0 to 99, so a rate
			// of 30 shows the banner 30 times in 100, 0 never shows it, and 100 always does.
			if(!Debug.isDebugBuild)
			{
				GoogleMobileAdsScript.HideBanner();
				bannerEnabled = false;
				
				int bannerRate = ProductConfigXmlParser.GetBannerRate();
				int randomRate = Random.Range(0, 100);
				if(randomRate < bannerRate)
				{
					GoogleMobileAdsScript.ShowBanner();
					bannerEnabled = true;
				}
			}
			
			
			// Gravity pulls along negative z.
			Physics.gravity = new Vector3(0, 0, -9.81f);
	        
			hudManager	 = transform.FindChild("HUD")				.gameObject;
			winLevelPlane= transform.FindChild("WinLevelPanel")		.GetComponent<WinLevelPlane>(); 
			
			base.Awake();
		}
		
		protected override void Start(){
			
			base.Start();
		}
        
		protected override void Update() {
			// Setting levelCleared keeps this from firing on later frames, so one destroyed good
			// guy ends the game exactly once.
			if ((destroyedGoodguy > 0) && (levelCleared == false)) {
				levelCleared = true;
				Debug.Log("You killed a goodguy. GAME OVER...");
				checkerBoard.SetActive(false);
				OverGame();
			}
			
			// Started by name on every frame while save is true.
			if(save) 
				StartCoroutine("keepTimeTrack");
			
			touchManager();
			
			if (Input.GetKeyDown(KeyCode.P)) {
				switch(gameState){
					case GameState.Play: PauseGame();	break; 
					case GameState.Paused: ResumeGame();break;
					default: Debug.LogError(" "); break;
				}			
   			}   
			
			Color thisColor = bombBtnObject.renderer.material.color;
			// The bomb button is drawn at half alpha while the checker board is active or no bombs
			// are left.
			if (checkerBoard.activeSelf == true || bombCount < 1) {
				thisColor.a = 0.5f;
			} else {
				thisColor.a = 1.0f;
			}
			bombBtnObject.renderer.material.color = thisColor;
			
			bombCountTextObject.GetComponent<TextMesh>().text = bombCount.ToString();
			
            if (canCreateNPC) {
                createNPC();
            }
		}
		
		protected override void LateUpdate() {
			base.LateUpdate();
		}
		
		protected override void touchManager () 
		{	
			RaycastHit hit;
			Ray ray; 
			
			// A touch casts a ray only while the finger moves, and the mouse only on the frame of
			// the press; every other frame returns early.
			if ((Input.touches.Length > 0) && (Input.touches[0].phase == TouchPhase.Moved)){
				ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
			}else if (Input.GetMouseButtonDown(0)){
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}else{
				return;
			}
			
			
			// Hits are ignored while checkEnemyLifeEx is running.
			if(isCheckEnemyLife) return;
			
			if (Physics.Raycast(ray, out hit)){
				GameObject objectHit = hit.transform.gameObject;
				Debug.Log("objectHit:"+objectHit.name);
				switch (objectHit.name) {
					case "_bomb":
		                // Spawns a bomb only when bombs remain, none is being dragged, no check is
		                // running and the level is not over, and uses up one bomb.
		                if ((bombCount > 0) && (isDraggingBomb == false) && checkerBoard.activeSelf == false && !levelCleared) {
	                        isBombRepositioning = true;
		                    isDraggingBomb = true;
		                    bombCount--;
		                    sceneBomb = Instantiate(bombObject, new Vector3(5.75f, 1.2f, -3.8f), Quaternion.Euler(0, 180, 0)) as GameObject;
		                    sceneBomb.name = "sceneBomb";
							//set bomb power
							sceneBomb.GetComponent<BombScript>()._power = overrideBombPower;
	                    }
						break;
					case "sceneBomb":
						if (!isBombRepositioning && !levelCleared) {
	                        isBombRepositioning = true;
							hit.transform.gameObject.GetComponent<BombScript>().canBombMove = true;
							hit.transform.gameObject.GetComponent<BombScript>().finalPlacement = false;
	                    }
						break;
					case "_tnt":
						// Arming requires an existing sceneBomb and a mouse press, so a moving
						// touch alone does not detonate.
						if ((sceneBomb != null) && Input.GetMouseButtonDown(0) && !levelCleared) {
							sceneBomb.GetComponent<BombScript>().canExploade = true;
							StartCoroutine("checkEnemyLifeEx");
	                    }
						break;
					// Each NPC type has its own explosion effect index in explosionFx before the
					// NPC is destroyed.
					case "NPC-Crow":
						Instantiate(explosionFx[0], hit.transform.position, Quaternion.Euler(0, 180, 0));
                        Destroy(hit.transform.gameObject);
                        break;
					case "NPC-Fly":                    
                        Instantiate(explosionFx[1], hit.transform.position, Quaternion.Euler(0, 180, 0));
                        Destroy(hit.transform.gameObject);
                        break;
					case "NPC-Alien":                   
                        Instantiate(explosionFx[3], hit.transform.position, Quaternion.Euler(0, 180, 0));
                        Destroy(hit.transform.gameObject);
                        break;
					case "NPC-Candy":                   
                        Instantiate(explosionFx[2], hit.transform.position, Quaternion.Euler(0, 180, 0));
                        Destroy(hit.transform.gameObject);
                        break;

					default:
						break;
				}
			}
		}
		
		// Levels was created with loops and this function will check
		// if levels is finished or you ran out of bombs.
		private bool isCheckEnemyLife=false;
		private IEnumerator checkEnemyLifeEx () {
			
			yield return null; //wait 1 frame for recieve doExplosion from BombScript.cs
			
			// The value is read before clearing sceneBomb, and once it is cleared, further "_tnt"
			// taps do nothing until a new bomb is spawned.
			float noHitCounter = sceneBomb.GetComponent<BombScript>().noHitCounter;
			sceneBomb=null;
			
			isCheckEnemyLife=true;
		
			float countdown = countdownAfterBoom;
			// A nonzero noHitCounter skips the countdown loop and goes straight to the
			// out-of-bombs or try-again check.
			if(noHitCounter>0) countdown=0;
			// Runs once per frame until the countdown runs out. For example, a countdownAfterBoom
			// of 2 at 60 fps gives about 120 passes.
			while (countdown > 0 && !levelCleared) {
				countdown -= Time.deltaTime;
				//Got rid of all enemies. You won!
				if (levelEnemies.Length == destroyedEnemy)
				{
					//有好人
					if(levelGoodGuys.Length > 0)
					{
						// With good guys in the level, this waits 3 s and wins only if none was
						// destroyed. The loop breaks either way, and a destroyed good guy has
						// already been handled in Update.
						checkerBoard.SetActive(true);
						yield return new WaitForSeconds(3f);
						if(destroyedGoodguy == 0)
						{
							Debug.Log("FastWin with one or more Goodguy is scene... Well done!");
							checkerBoard.SetActive(false);
							levelCleared = true;
							levelFinishAct();
						}
						
					}
					//没好人
					else
					{
						Debug.Log("FastWin withno Goodguy in level. Congrats!");
						checkerBoard.SetActive(false);
						levelCleared = true;
						levelFinishAct();
					}
					break;
				}
				
				
				
				// The checker board stays on while waiting, which dims the bomb button and blocks
				// a new spawn.
				checkerBoard.SetActive(true);
				yield return null;
			}
			
			//wait... maybe some npc still falling...
			if(!levelCleared) 
			{
				
				if(bombCount < 1)
				{
					// With no bombs left, each monster still moving faster than 0.25 gets a 3 s
					// wait in turn to see whether every enemy has fallen.
					GameObject[] tmpBadGuy = GameObject.FindGameObjectsWithTag("monster");
					foreach (GameObject guy in tmpBadGuy) {
		                if (guy) {
		                    if (guy.gameObject.rigidbody.velocity.magnitude > 0.25f) {
		                        print("advance check.......");
		                        checkerBoard.SetActive(true);
		                        yield return new WaitForSeconds(3);
		                        if ((levelEnemies.Length == destroyedEnemy) && levelCleared == false) {
		                            Debug.Log("Win!");
		                            checkerBoard.SetActive(false);
		                            levelCleared = true;
									levelFinishAct();
		                            break;
		                        }
		                    }
		                }
		            }
				}
				
				if ( (bombCount < 1) && levelCleared == false) {
		            Debug.Log("You ran out of bomb. GAME OVER...");
		           	levelCleared = true;
					checkerBoard.SetActive(false);
					OverGame();
		        } else if (!levelCleared)
				{
					Debug.Log(bombCount + " bomb left. Try AGAIN...");
				}
				
			}
			
			// Cleared so that taps register again.
			isCheckEnemyLife=false;
			
			checkerBoard.SetActive(false);
		}
		
		protected override void levelFinishAct(){
			hudManager.SetActive(false);
			
			winLevelPlane.wonMedal = true;
			
			string levelName = Application.loadedLevelName;
	        levelName = levelName.Replace("Level", string.Empty);
			
			// Scene names must be "Level" followed by a number, so "Level07" gives 7. Any other
			// name makes int.Parse throw.
			int level = int.Parse(levelName);
			GlobalGameManagerEx.SetMedalForLevel(level, true);
			
			winLevelPlane.AnimateWinScreen();
		}
	}
}
