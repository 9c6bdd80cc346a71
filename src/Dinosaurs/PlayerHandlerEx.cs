using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;
using CNControl;
using PictureBook;

namespace Dinosaurs
{
	/// <summary>
	/// Player handler for the dinosaurs: fetches every dinosaur's model, then walks or runs the picked one
	/// as far as the joystick is pushed (still at 0, walk below 0.6, run from 0.6). The other walking
	/// categories of PictureBook (Critters, Beetles) and Sealife, which swims, reuse it with their own list.
	/// </summary>
	public class PlayerHandlerEx : PlayerHandler
	{
		protected PictureBookXmlParser.XmlData.Motion mainMotion;
		protected int movementLevel = -1;
		/// <summary>The status for stick level 0, 1 and 2.</summary>
		protected ObjectStatusHandler.ObjectStatus[] levelStatus =
		{
			ObjectStatusHandler.ObjectStatus.Idle, ObjectStatusHandler.ObjectStatus.Walk, ObjectStatusHandler.ObjectStatus.Run
		};

		/// <summary>The category's parsed items, one model bundle each.</summary>
		protected virtual List<BaseXmlParser._XmlData> XmlDataList
		{
			get { return DinosaursXmlParser.Instance.DataList; }
		}

		protected override void Awake()
		{
			base.Awake();
			Debug.LogWarning(GetType().FullName + ".Awake()");

			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 9;
			}
		}

		/// <summary>
		/// One bundle per entry; PostAwakeDone once LoadListener has counted them all back.
		/// </summary>
		protected override IEnumerator PostAwake()
		{
			PostAwakeDone = false;
			requestDownloding = 0;
			List<BaseXmlParser._XmlData> xmlDataList = XmlDataList;
			for (int i = 0; i < xmlDataList.Count; i++)
			{
				requestDownloding++;
				StartCoroutine(assetBundleManager.DownloadAssetBundle(xmlDataList[i].Name, LoadListener, 0));
			}

			while (requestDownloding != 0)
			{
				yield return null;
			}
			PostAwakeDone = true;
		}

		protected override void ResetPlayerTransform(Transform t)
		{
			base.ResetPlayerTransform(t);
			mainMotion = (t == null) ? PictureBookXmlParser.XmlData.Motion.Unknown : PictureBookXmlParser.GetMotion(t.name);
			// -1 matches no level, so the next FaceDirection always sets a status.
			movementLevel = -1;
		}

		public override void FaceDirection(Vector3 direction)
		{
			if (_playerTransform != null)
			{
				movementMagnitude = controller3DEx.MovementMagnitude;
				int level = (MovementMagnitude <= 0f) ? 0 : ((MovementMagnitude < 0.6f) ? 1 : 2);
				if (movementLevel != level)
				{
					movementLevel = level;
					ChangeObjectStatus(movementLevel);
				}

				StopCoroutine("RotateCoroutine");
				StartCoroutine("RotateCoroutine", direction);
			}
		}

		protected override void ChangeObjectStatus(int magnitudeLevel)
		{
			if (mainMotion != PictureBookXmlParser.XmlData.Motion.Walk)
			{
				Debug.LogError(GetType().FullName + ".ChangeObjectStatus(), mainMotion:" + mainMotion);
				return;
			}

			objStatusHandler.Status = levelStatus[magnitudeLevel];
			// Running is 1.9 times the walking speed.
			if (magnitudeLevel > 0)
			{
				GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = (magnitudeLevel == 1) ? movementSpeed : movementSpeed * 1.9f;
			}
		}
	}
}
