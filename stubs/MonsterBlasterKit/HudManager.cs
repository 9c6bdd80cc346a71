// Stand-in for the Monster Blaster kit: HudManager, the in-game HUD whose sidebar slides out on a tap.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// Each Update runs touchManager; when shouldDisplaySidebar is set it opens the sidebar, or closes an open
	/// one: the HUD moves from x = startX to startX - sidebarWidth and back.
	/// </summary>
	public class HudManager : MonoBehaviour
	{
		public float startX;
		public float sidebarWidth = 2;
		public Texture[] soundBtnTextures = new Texture[0];

		protected GameManager gameManager;
		protected GameObject soundButton;
		protected bool shouldDisplaySidebar;
		protected bool menuStopFlag;
		protected bool soundEnable;
		bool sidebarOpen;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			touchManager();
			if (shouldDisplaySidebar)
			{
				shouldDisplaySidebar = false;
				sidebarOpen = !sidebarOpen;
				Vector3 p = transform.position;
				p.x = sidebarOpen ? startX - sidebarWidth : startX;
				transform.position = p;
			}
		}

		protected virtual void LateUpdate()
		{
		}

		protected virtual void OnApplicationPause(bool pauseStatus)
		{
		}

		protected virtual void touchManager()
		{
		}

		protected void makeButtonBigger(GameObject button)
		{
			button.transform.localScale *= 1.1f;
		}
	}
}
