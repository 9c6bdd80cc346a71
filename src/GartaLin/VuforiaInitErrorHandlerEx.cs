using UnityEngine;

using Vuforia;

namespace GartaLin
{
	/// <summary>
	/// Turns a tracker start-up error into the text that the error dialog shows.
	/// </summary>
	public class VuforiaInitErrorHandlerEx : MonoBehaviour
	{
		#region Variables
		public class ErrorData
		{
			public string Text;
		}

		/// <summary>
		/// The error last set by SetErrorCode; null before the first one.
		/// </summary>
		public ErrorData mCurrentError;
		#endregion Variables

		#region Functions
		public void SetErrorCode(QCARUnity.InitError errorCode)
		{
			Debug.LogWarning("VuforiaInitErrorHandlerEx.SetErrorCode(), errorCode:" + errorCode);

			mCurrentError = new ErrorData();
			switch(errorCode)
			{
			case QCARUnity.InitError.INIT_DEVICE_NOT_SUPPORTED:
				mCurrentError.Text = "This device does not support AR.";
				break;
			case QCARUnity.InitError.INIT_NO_CAMERA_ACCESS:
				mCurrentError.Text = "The camera could not be opened.\r\nPlease allow the app to use the camera.";
				break;
			case QCARUnity.InitError.INIT_LICENSE_ERROR:
				mCurrentError.Text = "The AR licence could not be checked.\r\nPlease try again later.";
				break;
			default:
				mCurrentError.Text = "The AR camera failed to start (" + errorCode + ").\r\nPlease try again later.";
				break;
			}
		}
		#endregion Functions
	}
}
