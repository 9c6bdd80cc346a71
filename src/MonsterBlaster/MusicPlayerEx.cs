/*
 * Picks background music by scene name. Scenes whose name contains "Level" get the in-game clip
 * and others get the menu clip. Playback starts only when the global sound flag is on and nothing
 * is already playing.
 */
using UnityEngine;

namespace MonsterBlaster
{
	public class MusicPlayerEx : MusicPlayer
	{
		#region new
		protected override void Awake()
		{
		}
	
		protected override void Start ()
		{
			base.Start();
		
			audio.enabled = true; 
			
			// The handler is called once here for the scene already open at start, since the empty
			// Awake skips the base setup.
			OnLevelWasLoaded(0);
		}

		protected override void Update()
		{
			base.Update();
		}
		
		protected override void OnLevelWasLoaded(int level)
		{
			string loadedLevelName = Application.loadedLevelName;
				
			Debug.LogWarning("MusicPlayerEx.OnLevelWasLoaded(), level:"+level+", loadedLevelName:"+loadedLevelName+", globalSoundPlayFlag:"+globalSoundPlayFlag);
			
			if (globalSoundPlayFlag == true)
			{	
				if(loadedLevelName.Contains("Level")==false)
				{
					audio.clip = menuMusic;
					if(audio.isPlaying==false)
						audio.Play();
				}
				else
				{
					audio.clip = ingameMusic;
					if(audio.isPlaying==false)
						audio.Play();
				}
			}
		}
			
		#endregion
	}
}
