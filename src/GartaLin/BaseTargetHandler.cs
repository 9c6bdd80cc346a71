using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Vuforia;

namespace GartaLin
{
	/// <summary>
	/// Base of the target handlers on the Vuforia root (GartaLinUtilities.Vuforia_Root). Each
	/// trackable child stands for one model: a found target is put in VuforiaSDKHandlerEx's tracked
	/// list and gets its model through PostTrackingFound; a lost one leaves the list and its model
	/// is hidden. OnTrackingFound is raised once the model is in place, OnTrackingLost on loss.
	/// </summary>
	public abstract class BaseTargetHandler : MonoBehaviour
	{
		#region Variables
		/// <summary>
		/// Trackable object name (e.g. "FrameMarker0") to the name of its model and bundle; filled by
		/// Initialize.
		/// </summary>
		public Dictionary<string, string> trackingObjDictionary = new Dictionary<string, string>();
		/// <summary>
		/// Found trackable object name to its model, null while the model is loading.
		/// </summary>
		protected Dictionary<string, GameObject> foundObjDictionary = new Dictionary<string, GameObject>();
		protected VuforiaSDKHandlerEx vuforiaHandler;

		public delegate void TrackingNotification(GameObject obj);
		/// <summary>
		/// Static: every subscriber must unsubscribe when it goes away.
		/// </summary>
		public static event TrackingNotification OnTrackingFound;
		public static event TrackingNotification OnTrackingLost;

		/// <summary>
		/// Tells this handler the status changes of one trackable child.
		/// </summary>
		private class TrackableEventRelay : ITrackableEventHandler
		{
			private BaseTargetHandler targetHandler;
			private GameObject targetObj;

			public TrackableEventRelay(BaseTargetHandler targetHandler, GameObject targetObj)
			{
				this.targetHandler = targetHandler;
				this.targetObj = targetObj;
			}

			public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
			{
				bool wasTracked = (previousStatus == TrackableBehaviour.Status.DETECTED || previousStatus == TrackableBehaviour.Status.TRACKED);
				bool isTracked = (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED);

				if(!wasTracked && isTracked)
				{
					targetHandler.TargetFound(targetObj);
				}
				else if(wasTracked && !isTracked)
				{
					targetHandler.TargetLost(targetObj);
				}
			}
		}
		#endregion Variables

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.BaseTargetHandler.Awake()");

			vuforiaHandler = GetComponent<VuforiaSDKHandlerEx>();

			Initialize();

			foreach(TrackableBehaviour trackable in GetComponentsInChildren<TrackableBehaviour>(true))
			{
				trackable.RegisterTrackableEventHandler(new TrackableEventRelay(this, trackable.gameObject));
			}
		}
		#endregion MonoBehaviour

		#region Functions
		/// <summary>
		/// Fills trackingObjDictionary and turns on the trackable children that the data uses.
		/// </summary>
		protected abstract void Initialize();

		/// <summary>
		/// Puts the model of the found target under it (model named after its data entry, as the
		/// target's only child), then calls NotifyTrackingFound.
		/// </summary>
		protected abstract IEnumerator PostTrackingFound(GameObject obj);

		/// <summary>
		/// PostTrackingFound's model loading when GartaLinConfig.TestLocalModels is set: the model
		/// comes from Resources instead of its bundle.
		/// </summary>
		protected abstract IEnumerator TestLocalModelsPostTrackingFound(GameObject obj);

		private void TargetFound(GameObject obj)
		{
			Debug.LogWarning("GartaLin.BaseTargetHandler.TargetFound(), obj.name:" + obj.name);

			vuforiaHandler.TrackingFound(obj);
			StartCoroutine("PostTrackingFound", obj);
		}

		private void TargetLost(GameObject obj)
		{
			Debug.LogWarning("GartaLin.BaseTargetHandler.TargetLost(), obj.name:" + obj.name);

			vuforiaHandler.TrackingLost(obj);

			GameObject childObj;
			if(foundObjDictionary.TryGetValue(obj.name, out childObj))
			{
				if(childObj != null)
				{
					childObj.SetActive(false);
				}
				foundObjDictionary.Remove(obj.name);
			}

			if(OnTrackingLost != null)
			{
				OnTrackingLost(obj);
			}
		}

		/// <summary>
		/// Puts the bundle's model under the trackable whose instance id is listenerId. A model
		/// left there from an earlier find is replaced, so the new model is the only child.
		/// </summary>
		protected virtual void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("GartaLin.BaseTargetHandler.LoadListener(), error:" + error);
				return;
			}

			GameObject targetObj = null;
			foreach(TrackableBehaviour trackable in GetComponentsInChildren<TrackableBehaviour>(true))
			{
				if(trackable.gameObject.GetInstanceID() == listenerId)
				{
					targetObj = trackable.gameObject;
				}
			}

			foreach(Transform oldChild in targetObj.transform)
			{
				DestroyImmediate(oldChild.gameObject);
			}

			GameObject prefab = bundle.mainAsset as GameObject;
			GameObject childObj = UIUtilities.UICreation(targetObj, prefab);
			childObj.name = prefab.name;
		}

		/// <summary>
		/// Raises OnTrackingFound for a target whose model is in place.
		/// </summary>
		protected void NotifyTrackingFound(GameObject obj)
		{
			if(OnTrackingFound != null)
			{
				OnTrackingFound(obj);
			}
		}

		/// <summary>
		/// The model on the found target of that name; null while it loads or when the target is not
		/// found.
		/// </summary>
		public GameObject GetChildOfFoundObj(string name)
		{
			GameObject childObj = null;
			if(foundObjDictionary.TryGetValue(name, out childObj) == false)
			{
				Debug.LogError("GartaLin.BaseTargetHandler.GetChildOfFoundObj(), not found:" + name);
			}
			return childObj;
		}
		#endregion Functions
	}
}
