/*
 * Extends the Vuforia SDK handler to keep an ordered list of currently tracked target objects and
 * to broadcast changes to it. TrackingFound puts a newly found object at the front and raises
 * OnTrackingFound; TrackingLost removes it and raises OnTrackingLost. As a result,
 * TopFrontTrackingObj is the most recently found object that is still tracked. The events are
 * static, so handlers subscribe without a reference to this component but read the list through
 * the instance on Vuforia_Root. Initialization errors are shown in the shared error dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Vuforia;

namespace GartaLin
{
	public class VuforiaSDKHandlerEx : VuforiaSDKHandler
	{
		private VuforiaInitErrorHandlerEx mPopUpMsg;
		/// <summary>
		/// Most recently found first; an object appears at most once, because TrackingFound ignores
		/// one that is already present.
		/// </summary>
		private List<GameObject> trackingObjList = new List<GameObject>();

		public List<GameObject> TrackingObjList
		{
			get
			{
				return trackingObjList;
			}
		}

		/// <summary>
		/// Example: finding A and then B gives [B, A] and returns B; losing B leaves [A], so A
		/// becomes top; with nothing tracked it returns null.
		/// </summary>
		public GameObject TopFrontTrackingObj
		{
			get
			{
				if(trackingObjList.Count > 0)
				{
					return trackingObjList[0];
				}
				else
				{
					return null;
				}
			}
		}
		
		public delegate void TrackingNotification(GameObject obj);
		public static event TrackingNotification OnTrackingFound;
		public static event TrackingNotification OnTrackingLost;
		
		protected override void Awake()
		{
			base.Awake();
			
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
			}
			else
			{
				Debug.LogError("");
			}

			mPopUpMsg = this.gameObject.AddComponent<VuforiaInitErrorHandlerEx>();

			trackingObjList.Clear();

			Camera arCamera = this.transform.FindChild("ARCamera/Camera").gameObject.camera;
			// The AR camera becomes the reference camera of the player's Controller3DEx.
			GartaLinUtilities.PlayerSetupObj.GetComponent<CNControl.Controller3DEx>().criterionCamera = arCamera;
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		protected virtual void OnGUI()
		{
		}

		protected override void OnQCARInitializationError(Vuforia.QCARUnity.InitError initError)
		{	
			Debug.LogWarning("VuforiaSDKHandlerEx.OnQCARInitializationError(), initError:" + initError);
			
			// Only a nonzero error code shows a dialog; its text comes from
			// VuforiaInitErrorHandlerEx after SetErrorCode.
			if(initError != 0)
			{
				mPopUpMsg.SetErrorCode(initError);
				
				GameObject errorDlgObj = GlobalObjectUtilities.ErrorDlgObj;
				errorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text = mPopUpMsg.mCurrentError.Text;
				
				errorDlgObj.SetActive(true);
			}
		}

		public void TrackingFound(GameObject obj)
		{
			Debug.Log("VuforiaSDKHandlerEx.TrackingFound(), obj.name:" + obj.name);

			// A second report for an object already tracked returns early, so there is no
			// duplicate entry and no repeated event.
			int index = trackingObjList.IndexOf(obj);
			if(index == -1)
			{
			}
			else
			{
				return;
			}
			
			trackingObjList.Insert(0, obj);

			if(OnTrackingFound != null)
			{
				OnTrackingFound(obj);
			}
		}

		/// <summary>
		/// An object not in the list is ignored and raises no event.
		/// </summary>
		public void TrackingLost(GameObject obj)
		{
			Debug.Log("VuforiaSDKHandlerEx.TrackingLost(), obj.name:" + obj.name);

			if(trackingObjList.Count > 0)
			{
				int index = trackingObjList.IndexOf(obj);
				if(index == -1)
				{
					return;
				}
				trackingObjList.RemoveAt(index);

				if(OnTrackingLost != null)
				{
					OnTrackingLost(obj);
				}
			}
		}

		/// <summary>
		/// Returns the same object as TopFrontTrackingObj.
		/// </summary>
		public GameObject GetTopFrontTrackableObject(GameObject obj)
		{
			if(trackingObjList.Count > 0)
			{
				return trackingObjList[0];
			}
			else
			{
				return null;
			}
		}
	}
}
