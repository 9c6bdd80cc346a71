using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// The tool box (GlobalObjectUtilities.ToolBoxObj): its view-mode and jigsaw-mode toggles
	/// ("Grid/ViewModeToggle", "Grid/JigsawModeToggle", UIToggleEx) set
	/// GlobalObjectUtilities.ObserveViewMode / JigsawMode and raise OnViewModeChanged /
	/// OnJigsawModeChanged when their value changes. "Grid/FlashToggle" is shown only in the AR modes.
	/// </summary>
	public class ToolBoxHandler : MonoBehaviour
	{
		#region Events
		public delegate void ViewModeChangeNotification(bool observe);
		/// <summary>
		/// Starts with an empty delegate, so it can be raised without subscribers.
		/// </summary>
		public static event ViewModeChangeNotification OnViewModeChanged = delegate{};

		public delegate void JigsawModeChangeNotification(bool jigsaw);
		public static event JigsawModeChangeNotification OnJigsawModeChanged = delegate{};
		#endregion

		#region Variables
		protected GameObject jigsawModeToggleObj;
		protected GameObject flashToggleObj;
		protected GameObject viewModeToggleObj;
		#endregion

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.ToolBoxHandler.Awake()");

			jigsawModeToggleObj = transform.FindChild("Grid/JigsawModeToggle").gameObject;
			flashToggleObj = transform.FindChild("Grid/FlashToggle").gameObject;
			viewModeToggleObj = transform.FindChild("Grid/ViewModeToggle").gameObject;

			viewModeToggleObj.GetComponent<UIToggleEx>().onChange.Add(new EventDelegate(this, "ViewModeToggleChanged"));
			jigsawModeToggleObj.GetComponent<UIToggleEx>().onChange.Add(new EventDelegate(this, "JigsawModeToggleChanged"));
		}

		/// <summary>
		/// Subclasses set which toggles the run mode offers, then start PostOnEnable.
		/// </summary>
		protected virtual void OnEnable()
		{
			StartCoroutine("PostOnEnable");
		}
		#endregion

		#region Coroutines
		/// <summary>
		/// One frame after the toggles were shown or hidden, the grid lays out the visible ones.
		/// </summary>
		protected virtual IEnumerator PostOnEnable()
		{
			yield return null;

			RepositionNow();
		}
		#endregion

		#region Functions
		public void RepositionNow()
		{
			transform.FindChild("Grid").GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Raised by the toggle's onChange; only a real change of the mode is announced.
		/// </summary>
		private void ViewModeToggleChanged()
		{
			bool observe = viewModeToggleObj.GetComponent<UIToggleEx>().value;
			if(observe == GlobalObjectUtilities.ObserveViewMode)
			{
				return;
			}
			Debug.LogWarning("GartaLin.ToolBoxHandler.ViewModeToggleChanged(), observe:" + observe);

			GlobalObjectUtilities.ObserveViewMode = observe;
			OnViewModeChanged(observe);
		}

		private void JigsawModeToggleChanged()
		{
			bool jigsaw = jigsawModeToggleObj.GetComponent<UIToggleEx>().value;
			if(jigsaw == GlobalObjectUtilities.JigsawMode)
			{
				return;
			}
			Debug.LogWarning("GartaLin.ToolBoxHandler.JigsawModeToggleChanged(), jigsaw:" + jigsaw);

			GlobalObjectUtilities.JigsawMode = jigsaw;
			OnJigsawModeChanged(jigsaw);
		}
		#endregion
	}
}
