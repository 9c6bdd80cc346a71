/*
 * Applies global runtime settings on Awake and keeps the sound preference and per-level medals in
 * PlayerPrefs. On the first run it writes defaults; on later runs it reads back the total play
 * time and the sound flag into the MusicPlayer. OnDestroy writes the flag back. The static helpers
 * store each level's medal as 1 or 0 under the medal key prefix followed by the level number.
 */
using UnityEngine;
using GartaLin;

namespace MonsterBlaster{
	public class GlobalGameManagerEx : GlobalGameStateManager {
		
		private MusicPlayer musicPlayer;
		
		protected override void Awake () 
		{
			Transform musciPlayerTform = transform.FindChild("MusicPlayer");
			if(musciPlayerTform != null){
				musicPlayer = musciPlayerTform.GetComponent<MusicPlayer>();
				
			}else{
				Debug.LogWarning("There is no musicPlayer!!!!");
			}
			
			// Keeps the screen awake, resets the time scale and fixes physics at 50 steps per
			// second.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Physics.gravity = new Vector3(0, 0, -9.81f);
			
			// The total-time key only exists after the first run, so its absence marks a fresh
			// install.
			if(!PlayerPrefs.HasKey(Key_TotalGameTimePassed))//not Init
            {
                PlayerPrefs.SetInt("playerMedal", 0);
				
				PlayerPrefs.SetInt(Key_SoundEnabled, 1);
				musicPlayer.globalSoundPlayFlag = true;
				
                PlayerPrefs.SetFloat(Key_TotalGameTimePassed, 0);
				
				Debug.Log("First run initiated successfully");
            }
            else
            {
				Debug.Log("Continue old game...");
				
                totalGameTimePassed = PlayerPrefs.GetFloat(Key_TotalGameTimePassed);
				
				// A missing key reads as 0, which turns sound off.
				if(PlayerPrefs.GetInt(Key_SoundEnabled, 0) == 0)
				{				
					musicPlayer.globalSoundPlayFlag = false;
				}
				else
				{
					musicPlayer.globalSoundPlayFlag = true;
				}
            }
			
		}
		
		protected override void Start () {
			base.Start();
		}
        
		protected override void Update () {
			base.Update();
		}
		
		
		void OnDestroy () {
			Debug.LogWarning("GlobalGameManagerEx.OnDestroy()");
			if(musicPlayer.globalSoundPlayFlag)
			{
				PlayerPrefs.SetInt(Key_SoundEnabled, 1);
			}
			else
			{
				PlayerPrefs.SetInt(Key_SoundEnabled, 0);
			}
		}
		
		public static bool GetMedalForLevel (int level) {
	        // Level 7, for example, appends "7" to the prefix. Any stored value other than 0
	        // counts as a medal.
	        string medalKey = Key_MedalForLevel_ + level;
	        if (PlayerPrefs.GetInt(medalKey, 0) != 0) {
	            return true;
	        }else{
	       		return false;
	       	}
	    }
	
		public static void SetMedalForLevel (int level, bool medal){
			
	        string medalKey = Key_MedalForLevel_ + level;
	        if (medal) {
	            PlayerPrefs.SetInt(medalKey,1);
	        } else  {
				PlayerPrefs.SetInt(medalKey, 0);
	        }
	    }
	}
}
