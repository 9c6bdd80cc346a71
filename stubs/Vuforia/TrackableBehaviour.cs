// Stand-in for Vuforia (QCAR): trackable targets (frame markers, image targets) whose status the host's found/lost commands set, told to the registered event handlers.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	/// <summary>
	/// A target the AR camera can see. A status change is told to every registered handler; the
	/// camera itself is the host: HostFound and HostLost (sent by name) stand for the camera
	/// finding or losing this target.
	/// </summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		#region Types
		public enum Status
		{
			UNKNOWN,
			NOT_FOUND,
			DETECTED,
			TRACKED
		}
		#endregion Types

		#region Variables
		/// <summary>
		/// The target's name in the data set.
		/// </summary>
		public string TrackableName;

		private Status currentStatus = Status.UNKNOWN;
		private List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		#endregion Variables

		#region Functions
		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		/// <summary>
		/// The camera sees the target.
		/// </summary>
		public void HostFound()
		{
			Debug.Log("TrackableBehaviour.HostFound(), name:" + name + ", TrackableName:" + TrackableName);
			ChangeStatus(Status.TRACKED);
		}

		/// <summary>
		/// The camera no longer sees the target.
		/// </summary>
		public void HostLost()
		{
			Debug.Log("TrackableBehaviour.HostLost(), name:" + name + ", TrackableName:" + TrackableName);
			ChangeStatus(Status.NOT_FOUND);
		}

		/// <summary>
		/// Handlers hear only real changes, so a second found (or lost) in a row tells nothing.
		/// </summary>
		private void ChangeStatus(Status newStatus)
		{
			if(newStatus == currentStatus)
			{
				return;
			}

			Status previousStatus = currentStatus;
			currentStatus = newStatus;
			foreach(ITrackableEventHandler handler in handlers.ToArray())
			{
				handler.OnTrackableStateChanged(previousStatus, newStatus);
			}
		}
		#endregion Functions
	}

	/// <summary>
	/// A frame marker.
	/// </summary>
	public class MarkerBehaviour : TrackableBehaviour
	{
	}

	/// <summary>
	/// An image of the loaded data set.
	/// </summary>
	public class ImageTargetBehaviour : TrackableBehaviour
	{
	}
}
