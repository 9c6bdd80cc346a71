// Stand-in for the Monster Blaster kit: MainMover, which slides the menu carousel sideways with a mouse drag.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// slideManager: a press clears sliding; while held, the holder (this transform) follows the
	/// mouse's horizontal moves (dragSpeed world units a pixel), and once the press has moved more
	/// than slideThreshold pixels sliding is set, so the release is not taken as a button tap.
	/// sliding stays set until the next press.
	/// </summary>
	public class MainMover : MonoBehaviour
	{
		public static bool sliding = false;

		public WorldSelectionButtons worldSelectionButtons;
		public float dragSpeed = 0.05f;
		public float slideThreshold = 10f;

		protected float pressX;
		protected float lastX;

		protected virtual void Awake()
		{
			if (worldSelectionButtons == null)
			{
				worldSelectionButtons = GetComponent<WorldSelectionButtons>();
			}
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			slideManager();
		}

		protected virtual void OnDestroy()
		{
		}

		protected void slideManager()
		{
			if (Input.GetMouseButtonDown(0))
			{
				sliding = false;
				pressX = Input.mousePosition.x;
				lastX = pressX;
			}
			else if (Input.GetMouseButton(0))
			{
				float x = Input.mousePosition.x;
				if (Mathf.Abs(x - pressX) > slideThreshold)
				{
					sliding = true;
				}
				if (sliding)
				{
					Vector3 p = transform.position;
					p.x += (x - lastX) * dragSpeed;
					transform.position = p;
				}
				lastX = x;
			}
		}

		/// <summary>Called each frame by the menus; no scene here has a bulb for it to move.</summary>
		protected void updateBulbPosition()
		{
		}
	}
}
