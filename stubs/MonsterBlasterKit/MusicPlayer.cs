// Stand-in for the Monster Blaster kit: MusicPlayer, the menu and in-game music on its AudioSource.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>Holds the two tunes and the sound flag; the project's subclass picks and plays the tune.</summary>
	public class MusicPlayer : MonoBehaviour
	{
		public bool globalSoundPlayFlag;
		public AudioClip menuMusic;
		public AudioClip ingameMusic;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnLevelWasLoaded(int level)
		{
		}
	}
}
