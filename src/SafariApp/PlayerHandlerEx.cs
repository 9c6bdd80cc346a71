/*
 * Loads every safari model at start and turns stick input into the model's status and speed.
 * PostAwake counts one request per data entry in requestDownloding and waits until the count is
 * back to zero before setting PostAwakeDone; with TestLocalModels it creates the prefabs itself
 * and the count stays zero. ResetPlayerTransform reads the new model's main motion and clears
 * movementLevel, and FaceDirection then applies a status whenever the stick's level changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;
using CNControl;
using PictureBook;

namespace SafariApp
{
	/// <summary>
	/// Safari-app player handler; picks movement speed by run mode and maps stick magnitude to Idle,
	/// Walk or Run.
	/// </summary>
	public class PlayerHandlerEx : PlayerHandler
	{
		protected PictureBookXmlParser.XmlData.Motion mainMotion;
		/// <summary>
		/// -1 matches no level, so the first FaceDirection after a reset always applies one.
		/// </summary>
		protected int movementLevel = -1;

		protected override void Awake()
		{
			base.Awake();

			Debug.LogWarning("SafariApp.PlayerHandlerEx.Awake()");

			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 9;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				movementSpeed = 0.5f;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{

			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}

		}

		protected override IEnumerator PostAwake()
		{
			PostAwakeDone = false;
			requestDownloding = 0;

			if (GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				List<BaseXmlParser._XmlData> xmlDataList = SafariXmlParser.Instance.DataList;
				for (int i = 0; i < xmlDataList.Count; i++)
				{
					requestDownloding++;
					StartCoroutine(assetBundleManager.DownloadAssetBundle(xmlDataList[i].Name, LoadListener, 0));
				}
			}

			while (requestDownloding != 0)
			{
				yield return null;
			}

			PostAwakeDone = true;
		}

		protected override IEnumerator TestLocalModelsPostAwake()
		{
			// DataList is read only after the parser reports it has finished.
			while (!SafariXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}

			// Each prefab is loaded from Resources, kept inactive and keyed by its marker ID.
			List<BaseXmlParser._XmlData> xmlDataList = SafariXmlParser.Instance.DataList;
			for (int i = 0; i < xmlDataList.Count; i++)
			{
				string path = "Prefabs(Models)/SafariApp/Safari/" + xmlDataList[i].Name;
				GameObject obj = UIUtilities.UICreation(gameObject, path);
				obj.name = xmlDataList[i].Name;
				obj.SetActive(false);
				objDictionary.Add(xmlDataList[i].FrameMarkerID, obj);
				yield return null;
			}
		}

		protected override void ResetPlayerTransform(Transform t)
		{
			base.ResetPlayerTransform(t);

			if (t == null)
			{
				Debug.Log("ResetPlayerTransform(), t: NULL");
				mainMotion = PictureBookXmlParser.XmlData.Motion.Unknown;
			}
			else
			{
				mainMotion = PictureBookXmlParser.GetMotion(t.name);
				Debug.Log("ResetPlayerTransform(), mainMotion:" + mainMotion);
			}

			movementLevel = -1;
		}

		public override void FaceDirection(Vector3 direction)
		{
			if (_playerTransform != null)
			{
				movementMagnitude = controller3DEx.MovementMagnitude;

				// Status and controller speed change only when the level changes, not on every
				// call.
				if (movementLevel != GetMovementLevel(MovementMagnitude))
				{
					movementLevel = GetMovementLevel(MovementMagnitude);
					ChangeObjectStatus(movementLevel);
				}

				// Restarting the coroutine leaves only the rotation toward the latest direction
				// running.
				StopCoroutine("RotateCoroutine");
				StartCoroutine("RotateCoroutine", direction);
			}
		}

		/// <summary>
		/// Magnitude 0 or below gives 0 (Idle), 0.3 gives 1 (Walk), and 0.6 or more gives 2 (Run).
		/// </summary>
		private int GetMovementLevel(float movementMagnitude)
		{
			int level = 0;
			if (movementMagnitude > 0 && movementMagnitude < 0.6f)
				level = 1;
			else if (movementMagnitude >= 0.6f)
				level = 2;
			return level;
		}

		protected override void ChangeObjectStatus(int magnitudeLevel)
		{
			base.ChangeObjectStatus(magnitudeLevel);

			// Only walking models get a status here. Level 0 keeps the controller's last speed;
			// Walk uses movementSpeed and Run 1.9 times it, so 9 becomes 17.1 in Normal mode and
			// 0.5 becomes 0.95 in AR marker mode.
			if (mainMotion == PictureBookXmlParser.XmlData.Motion.Walk)
			{
				if (magnitudeLevel == 0)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
				}
				else if (magnitudeLevel == 1)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Walk;
					GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed;
				}
				else if (magnitudeLevel == 2)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Run;
					GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed * 1.9f;

				}
				else
				{
					Debug.LogError("");
				}

			}
			else
			{
				Debug.LogError("");
			}
		}
	}
}
