// Stand-in for Vuforia (QCAR): the AR camera's behaviour, which tells the registered callbacks when the tracker fails to start; the host raises that failure.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// Sits on the AR camera. The tracker here always starts; a start-up failure is raised by the
	/// host or a test through HostInitError (sent by name with the error's name, e.g.
	/// "send Vuforia_FrameMarkers/ARCamera HostInitError INIT_NO_CAMERA_ACCESS").
	/// </summary>
	public class QCARBehaviour : MonoBehaviour
	{
		#region Variables
		private List<Action<QCARUnity.InitError>> initErrorCallbacks = new List<Action<QCARUnity.InitError>>();
		#endregion Variables

		#region Functions
		public void RegisterQCARInitErrorCallback(Action<QCARUnity.InitError> callback)
		{
			initErrorCallbacks.Add(callback);
		}

		public void UnregisterQCARInitErrorCallback(Action<QCARUnity.InitError> callback)
		{
			initErrorCallbacks.Remove(callback);
		}

		/// <summary>
		/// The tracker failed to start with the error of that name (a QCARUnity.InitError name).
		/// </summary>
		public void HostInitError(string errorName)
		{
			QCARUnity.InitError initError = (QCARUnity.InitError)Enum.Parse(typeof(QCARUnity.InitError), errorName);
			Debug.Log("QCARBehaviour.HostInitError(), initError:" + initError);
			foreach(Action<QCARUnity.InitError> callback in initErrorCallbacks.ToArray())
			{
				callback(initError);
			}
		}
		#endregion Functions
	}
}
