/*
 * Controls the player model. Awake picks a movement speed for the run mode. PostAwake loads one
 * model per DomesticXmlParser entry, either through asset-bundle downloads tracked in
 * requestDownloding or from local prefabs when TestLocalModels is set, and sets PostAwakeDone once
 * the counter is back to zero. At run time FaceDirection turns the controller's input magnitude
 * into a level from 0 to 2. Each time the level changes, ChangeObjectStatus sets idle, walk or run
 * on the status handler and adjusts the controller speed, but only while the current model's
 * motion is Walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace DomesticApp
{
	public class PlayerHandlerEx : GartaLin.PlayerHandler
	{
		protected override void Awake ()
		{
			base.Awake ();
			
			Debug.LogWarning ("GartaLinDinosaurs.PlayerHandlerEx.Awake()");
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
				// Normal mode uses 9 and marker mode 0.5; image and user-defined modes keep the
				// base value.
				movementSpeed = 9;
			} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
				movementSpeed = 0.5f;
			} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
			} else {
				Debug.LogError ("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
		}
		
		protected override IEnumerator PostAwake ()
		{
			PostAwakeDone = false;
			// The wait loop below ends only when this counter is back to zero.
			requestDownloding = 0;
			
			if (GartaLinConfig.TestLocalModels) {
				// The local path never increments the counter, so the wait falls through once
				// loading finishes.
				yield return StartCoroutine ("TestLocalModelsPostAwake");
			} else {
				List<GartaLin.BaseXmlParser._XmlData> xmlDataList = DomesticXmlParser.Instance.DataList;
			
				for (int i = 0; i < xmlDataList.Count; i++) {
					// Counted before the coroutine starts, because StartCoroutine runs the
					// download up to its first yield right away.
					requestDownloding++;
				
					StartCoroutine (assetBundleManager.DownloadAssetBundle (
						xmlDataList [i].Name, new GartaLin.AssetBundleHandler.LoadListener (LoadListener), 0));
				}
			}
			
			while (requestDownloding != 0) {
				yield return null;
			}
			
			PostAwakeDone = true;
		}
		
		protected override IEnumerator TestLocalModelsPostAwake ()
		{
			while (!DomesticXmlParser.Instance.ParsingDone) {
				yield return null;
			}
			
			List<GartaLin.BaseXmlParser._XmlData> xmlDataList = DomesticXmlParser.Instance.DataList;
			
			for (int i = 0; i < xmlDataList.Count; i++) {
				string path = "Prefabs(Models)/DomesticApp/Domestic/" + xmlDataList [i].Name;
				GameObject obj = UIUtilities.UICreation (this.gameObject, path);
				
				obj.name = xmlDataList [i].Name;
				obj.SetActive (false);
				// Models start inactive and are keyed by FrameMarkerID; Dictionary.Add throws on a
				// duplicate ID.
				objDictionary.Add (xmlDataList [i].FrameMarkerID, obj);
				
				// Creates one model per frame.
				yield return null;
			}
		}
		
		protected override void Start ()
		{
			base.Start ();
		}
		
		protected override void Update ()
		{
			base.Update ();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
		
		/// <summary>
		/// Motion of the current player transform, taken from its name; Unknown when there is no
		/// transform.
		/// </summary>
		protected PictureBook.PictureBookXmlParser.XmlData.Motion mainMotion;
		
		protected override void ResetPlayerTransform (Transform t)
		{
			base.ResetPlayerTransform (t);
			if (t == null) {
				Debug.Log ("ResetPlayerTransform(), t: NULL");
				mainMotion = PictureBook.PictureBookXmlParser.XmlData.Motion.Unknown;
			} else {
				mainMotion = PictureBook.PictureBookXmlParser.GetMotion (t.name);
				Debug.Log ("ResetPlayerTransform(), mainMotion:" + mainMotion);
			}
			
			// Setting -1 makes the next FaceDirection see a change and call ChangeObjectStatus.
			movementLevel = -1;
		}

		protected int movementLevel = -1;
				
		public override void FaceDirection (Vector3 direction)
		{
			if (_playerTransform != null) {
				movementMagnitude = controller3DEx.MovementMagnitude;
				
				// The status changes only when the level changes, not on every call.
				if (movementLevel != GetMovementLevel (MovementMagnitude)) {
					movementLevel = GetMovementLevel (MovementMagnitude);
					ChangeObjectStatus (movementLevel);
				}
				
				// Restarts the rotation so that only the latest direction is pursued.
				StopCoroutine ("RotateCoroutine");
				StartCoroutine ("RotateCoroutine", direction);
			}
		}
		
		/// <summary>
		/// Maps magnitude to a level: 0 or below gives 0, 0.3 gives 1, and 0.6 or more gives 2.
		/// </summary>
		private int GetMovementLevel (float movementMagnitude)
		{
			int res = 0;
			
			if (movementMagnitude > 0.0f && movementMagnitude < 0.6f) {
				res = 1;
			} else if (movementMagnitude >= 0.6f) {
				res = 2;
			}
			
			return res;
		}
		
		protected override void ChangeObjectStatus (int magnitudeLevel)
		{
			if (mainMotion == PictureBook.PictureBookXmlParser.XmlData.Motion.Walk) {
				Debug.LogWarning ("GartaLinDomestic.PlayerHandlerEx.DoSomethings(), magnitudeLevel:" + magnitudeLevel);
	
				if (magnitudeLevel == 0) {
					// Idle leaves the controller speed as it was.
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
				} else if (magnitudeLevel == 1) {
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Walk;
					GartaLinUtilities.PlayerSetupObj.GetComponent<CNControl.Controller3DEx> ().movementSpeed = movementSpeed;
				} else if (magnitudeLevel == 2) {
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Run;
					// Running is 1.9 times the walk speed, so 9 becomes 17.1 in Normal mode.
					GartaLinUtilities.PlayerSetupObj.GetComponent<CNControl.Controller3DEx> ().movementSpeed = movementSpeed * 1.9f;
				} else {
					Debug.LogError ("magnitudeLevel:" + magnitudeLevel);
				}
			} else {
				// Any motion other than Walk only logs an error.
				Debug.LogError (string.Empty);
			}
		}
		
		protected override void EatButtonClick ()
		{
			base.EatButtonClick ();
		}
		
		protected override void AttackButtonClick ()
		{
			base.AttackButtonClick ();
		}
		
		protected override void RoarButtonClick ()
		{
			base.RoarButtonClick ();
		}
	}
}
