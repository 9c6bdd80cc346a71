// Stand-in for the Monster Blaster kit: LevelButtonManager, the level-selection screen that takes taps on its buttons.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>Each Update runs tapManager, which the project's subclass fills in.</summary>
	public class LevelButtonManager : MonoBehaviour
	{
		public AudioClip clickSfx;

		protected bool isLoadingLevel;

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			tapManager();
		}

		protected virtual void tapManager()
		{
		}

		/// <summary>Plays a clip once on this object's AudioSource (added when missing).</summary>
		protected void playSfx(AudioClip clip)
		{
			AudioSource source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
			source.PlayOneShot(clip);
		}

		protected void makeButtonBigger(GameObject button)
		{
			button.transform.localScale *= 1.1f;
		}
	}
}
