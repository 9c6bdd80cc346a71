using UnityEngine;

using Vuforia;

namespace GartaLin
{
	/// <summary>
	/// Base of the Vuforia root's handler. It hooks OnQCARInitializationError to the AR camera's
	/// tracker, which calls it when the tracker fails to start, and runs the root's two layers with
	/// the tool box: "ObserveLayer" (VuforiaObserveHandler and its camera) while the view mode is on,
	/// "JigsawLayer" (VuforiaJigsawHandler) while the jigsaw mode is on. The layers' objects stay
	/// active, so messages between them arrive in every mode.
	/// </summary>
	public class VuforiaSDKHandler : MonoBehaviour
	{
		#region Variables
		private QCARBehaviour qcarBehaviour;
		#endregion Variables

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.VuforiaSDKHandler.Awake()");

			// The tracker's behaviour sits on the AR camera, a child of this root.
			qcarBehaviour = GetComponentInChildren<QCARBehaviour>();
			qcarBehaviour.RegisterQCARInitErrorCallback(OnQCARInitializationError);

			ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
			ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
			qcarBehaviour.UnregisterQCARInitErrorCallback(OnQCARInitializationError);

			ToolBoxHandler.OnViewModeChanged -= OnViewModeChanged;
			ToolBoxHandler.OnJigsawModeChanged -= OnJigsawModeChanged;
		}
		#endregion MonoBehaviour

		#region Functions
		protected virtual void OnQCARInitializationError(QCARUnity.InitError initError)
		{
		}

		private void OnViewModeChanged(bool observe)
		{
			Transform observeLayerT = transform.FindChild("ObserveLayer");
			observeLayerT.FindChild("Camera").camera.enabled = observe;
			observeLayerT.GetComponent<VuforiaObserveHandler>().enabled = observe;
		}

		private void OnJigsawModeChanged(bool jigsaw)
		{
			transform.FindChild("JigsawLayer").GetComponent<VuforiaJigsawHandler>().enabled = jigsaw;
		}
		#endregion Functions
	}
}
