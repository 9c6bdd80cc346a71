// Stand-in for the Monster Blaster kit: WorldSelectionButtons, the 3D buttons of the menu carousel, picked by a tap.
using System.Collections;
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// Each Update runs touchManager: on a mouse release, while the carousel is not sliding, it casts
	/// a ray from cam (Camera.main when unset) through the mouse position and, on a hit, plays
	/// clickSfx and calls OnButtonSelected with the hit object's name.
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
			if (cam == null)
			{
				cam = Camera.main;
			}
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
			if (Input.GetMouseButtonUp(0) && !MainMover.sliding)
			{
				ray = cam.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hitInfo))
				{
					playSfx(clickSfx);
					OnButtonSelected(hitInfo.transform.gameObject.name);
				}
			}
		}

		/// <summary>What a picked button does; the kit's menus override it.</summary>
		protected virtual void OnButtonSelected(string buttonName)
		{
			Debug.Log("WorldSelectionButtons: " + buttonName + " selected");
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
