// Stand-in for the Monster Blaster kit: WorldSelectionButtons, the 3D buttons of the menu carousel, picked by a tap.
using System.Collections;
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// Each Update runs touchManager, which the game's menus override to pick a button by a tap.
	/// </summary>
	public class WorldSelectionButtons : MonoBehaviour
	{
		public GameObject[] worldButtons = new GameObject[0];
		public Camera cam;
		public AudioClip clickSfx;

		protected Ray ray;
		protected RaycastHit hitInfo;
		protected WorldManager worldManager;
		protected int medals;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			touchManager();
		}

		protected virtual void touchManager()
		{
		}

		/// <summary>The medals won in a world's levels; the game's menu counts them.</summary>
		protected virtual int countEpisodeMedals(int episode)
		{
			return 0;
		}

		/// <summary>The kit's later start-up, started by name; nothing in these scenes needs more than a frame.</summary>
		protected IEnumerator PostStart()
		{
			yield return null;
		}

		/// <summary>Plays a clip once on this object's AudioSource (added when missing).</summary>
		protected void playSfx(AudioClip clip)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
			}
			source.PlayOneShot(clip);
		}
	}
}
