using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;
using CNControl;
using PictureBook;

namespace SealifeApp
{
	/// <summary>
	/// Player handler for sea life: fetches every sea animal's model, then swims the picked one slowly
	/// or fast as far as the joystick is pushed (still at 0, slow below 0.6, fast from 0.6).
	/// </summary>
	public class PlayerHandlerEx : PlayerHandler
	{
		protected PictureBookXmlParser.XmlData.Motion mainMotion;
		protected int movementLevel = -1;

		protected override void Awake()
		{
			base.Awake();
			Debug.LogWarning("SealifeApp.PlayerHandlerEx.Awake()");

			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 4;
			}
		}

		/// <summary>
		/// One bundle per entry; PostAwakeDone once LoadListener has counted them all back.
		/// </summary>
		protected override IEnumerator PostAwake()
		{
			PostAwakeDone = false;
			requestDownloding = 0;
			List<BaseXmlParser._XmlData> xmlDataList = SealifeXmlParser.Instance.DataList;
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
				Debug.LogError("SealifeApp.PlayerHandlerEx.ChangeObjectStatus(), mainMotion:" + mainMotion);
				return;
			}

			if (magnitudeLevel == 0)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
			}
			else if (magnitudeLevel == 1)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Swim;
				GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed;
			}
			else
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.SwimFast;
				GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed * 1.9f;
			}
		}

		/// <summary>
		/// Sea animals have no eating clip: Eat nods (the Yes status, the "yes" clip that SealifeApp's
		/// eat button is keyed to).
		/// </summary>
		protected override void EatButtonClick()
		{
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Yes;
		}
	}
}
