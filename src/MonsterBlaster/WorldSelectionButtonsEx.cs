/*
 * Drives the world selection screen. Awake locks each world button whose unlock requirement
 * exceeds the saved medal total. Start writes each world's medal count out of 5. touchManager
 * starts the matching episode scene when one of six buttons is released on.
 */
using UnityEngine;
using System.Collections;

namespace MonsterBlaster
{
	public class WorldSelectionButtonsEx : WorldSelectionButtons
	{
		#region new
		protected override void Awake()
		{
			worldManager = GameObject.Find("WorldManager").GetComponent<WorldManager>();
			
			medals = GlobalGameStateManager.GetTotalMedals();
			Debug.LogWarning("total medals:"+medals);
			
			// The first loop locks every button and the second unlocks by requirement. unlock_reqs
			// needs at least as many entries as worldButtons. With 7 medals, a requirement of 5
			// unlocks its button and a requirement of 10 keeps its lock.
			for (int i = 0; i < worldButtons.Length; i++)
			{
				worldButtons[i].transform.FindChild("LockIcon").gameObject.SetActive(true);
			}
			for (int i = 0; i < worldButtons.Length; i++)
			{
				if (medals >= worldManager.unlock_reqs[i])
				{
					worldButtons[i].transform.FindChild("LockIcon").gameObject.SetActive(false);
				}
				else
				{
					worldButtons[i].transform.FindChild("LockIcon").gameObject.SetActive(true);
				}
			}
		}

		protected override void Start()
		{
			// Loops over the length of unlock_reqs, so worldButtons needs at least that many
			// entries. base.Start is not called here.
			for(int i=0;i<worldManager.unlock_reqs.Length;i++)
			{
				(worldButtons[i].transform.FindChild("textLabel").GetComponent<TextMesh>()).text = (this.countEpisodeMedals(i+1)).ToString()+"/5";
			}
			StartCoroutine("PostStart");
		}

		protected override void Update ()
		{
			base.Update();
		}

		protected override void touchManager()
		{
			// Releases are ignored while MainMover reports sliding. A matched button is enlarged
			// to scale 6.6 before its episode loads.
			if(Input.GetMouseButtonUp(0) && !MainMover.sliding)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray,out hitInfo))
				{
					string _nameObject = hitInfo.transform.gameObject.name;
					
					switch(_nameObject)
					{
					case "ep_1_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",1);
						break;
					case "ep_2_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",2);
						break;
					case "ep_3_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",3);
						break;
					case "ep_4_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",4);
						break;
					case "ep_5_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",5);
						break;
					case "ep_6_button":
						hitInfo.transform.gameObject.transform.localScale = new Vector3(6.6f,0.01f,6.6f);
						StartCoroutine("LoadLevelEpisodeSelection",6);
						break;
					default:
						break;
					}
				}		
			}
		}
		
		IEnumerator LoadLevelEpisodeSelection(int episode)
		{
			playSfx(clickSfx);
			yield return new WaitForSeconds(0.4f);
			// The click sound plays before the 0.4 s delay. The episode gets a two-digit number,
			// so 3 loads Episode03.
			Application.LoadLevel(string.Format("Episode{0:D2}",episode));}
		
		protected override int countEpisodeMedals(int episode)
		{
			int medalCount = 0;
			// Episode n covers levels 5n-4 to 5n; for example, episode 2 covers 6 to 10. The
			// result counts those with a medal, so it ranges from 0 to 5.
			int firstLevel = episode*5 - 5 + 1;
			
			for (int j = firstLevel; j < (firstLevel+5); j++ )
			{
				if (GlobalGameManagerEx.GetMedalForLevel(j))
					medalCount++;
			}
			return medalCount;
		}
		#endregion
	}
}
