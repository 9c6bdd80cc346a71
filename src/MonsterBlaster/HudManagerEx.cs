/*
 * Runs the in-game HUD. Awake binds the game manager, positions the sidebar and applies the saved
 * sound setting. touchManager handles one tap or click per frame by raycasting from the main
 * camera and acting on the name of the hit object. Tapping the HUD toggles pause, replay reloads
 * the current scene, sound flips and saves the setting, and menu loads the world selection scene.
 */
using UnityEngine;

namespace MonsterBlaster
{
	public class HudManagerEx : HudManager
	{
		#region new
		// Use this for initialization
		protected override void Awake ()
		{
			// base.Awake is not called, so this fully replaces the base setup. It needs a
			// GameObject named GameManagerEx in the scene.
			gameManager = GameObject.Find("GameManagerEx").GetComponent<GameManagerEx>();
			
			// Position the sidebar
			Vector3 _pos = transform.position;
			_pos.x = startX;
			transform.position = _pos;
			
			soundButton = transform.FindChild("_sound").gameObject;
			
			shouldDisplaySidebar = false;
			menuStopFlag = false;
			
			// A saved 1 turns sound on. Any other value turns it off, including the 0 that
			// PlayerPrefs returns when the key was never saved.
			if(PlayerPrefs.GetInt( GlobalGameStateManager.Key_SoundEnabled)==1)
			{
				soundEnable = true;
				AudioListener.volume = 1;
			}
			else
			{
				soundEnable = false;
				AudioListener.volume = 0;
			}
		}

		protected override void Start()
		{
			base.Start();
		}
		
		// Update is called once per frame
		protected override void Update ()
		{
			base.Update();
		}
		
		protected override void LateUpdate()
		{
			base.LateUpdate();
		}
		
		protected override void OnApplicationPause(bool pauseStatus)
		{
			base.OnApplicationPause(pauseStatus);
		}

		protected override void touchManager()
		{
			Ray ray;
			// Only the first touch in its Began phase counts, then a left mouse press this frame.
			// With neither, the method returns without a raycast.
			if(Input.touches.Length>0 && Input.touches[0].phase== TouchPhase.Began)
			{
				ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
			}
			else if(Input.GetMouseButtonDown(0))
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			}
			else
			{
				return;
			}
			
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit)) 
			{
				GameObject hitObj = hit.transform.gameObject;
				switch(hitObj.name)
				{
				case "HUD":
					switch(gameManager.gameState)
					{
					case GameManager.GameState.Play:
						gameManager.PauseGame();
						break;
						
					case GameManager.GameState.Paused:
						gameManager.ResumeGame();
						break;
					}
					// Set on every HUD tap, but cleared again at once when menuStopFlag is set.
					shouldDisplaySidebar = true;
					
					if(shouldDisplaySidebar == true && menuStopFlag == true)
					{
						shouldDisplaySidebar = false;
					}
					break;
				case "_replay":
					makeButtonBigger(hit.transform.gameObject);
					
					Application.LoadLevel(Application.loadedLevelName);
					break;
				case "_sound":
					if(soundEnable == true)
					{
						soundEnable = false;
						
						PlayerPrefs.SetInt( GlobalGameStateManager.Key_SoundEnabled, 0);
						AudioListener.volume = 0;
						// Texture 1 shows sound off and texture 0 shows sound on. The MusicPlayer
						// object's flag is updated below so music follows the new setting.
						soundButton.renderer.material.mainTexture = soundBtnTextures[1] as Texture;
					}
					else
					{
						soundEnable = true;
						
						PlayerPrefs.SetInt( GlobalGameStateManager.Key_SoundEnabled, 1);
						AudioListener.volume = 1;
						soundButton.renderer.material.mainTexture = soundBtnTextures[0] as Texture;
					}
					GameObject.Find("MusicPlayer").GetComponent<MusicPlayer>().globalSoundPlayFlag = soundEnable;
					break;
				case "_menu":
					makeButtonBigger(hit.transform.gameObject);
					
					Application.LoadLevel("WorldSelection");
					break;
				}
			}
		}
		#endregion
	}
}
