// Stand-in for the Monster Blaster kit: WinLevelPlane, the win screen with its medal and buttons.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// AnimateWinScreen brings the plane up (active); its next Update shows the medal when wonMedal is set.
	/// Taps are left to the subclass's touchManager.
	/// </summary>
	public class WinLevelPlane : MonoBehaviour
	{
		public GameObject medal;
		public bool wonMedal;

		bool showing;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			if (showing)
			{
				showing = false;
				medal.SetActive(wonMedal);
			}
		}

		protected virtual void touchManager()
		{
		}

		public void AnimateWinScreen()
		{
			gameObject.SetActive(true);
			showing = true;
		}

		protected void makeButtonBigger(GameObject button)
		{
			button.transform.localScale *= 1.1f;
		}
	}
}
