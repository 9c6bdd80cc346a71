/*
 * Moves the player-controlled bird. FaceDirection turns the controller's movement magnitude into a
 * level from 0 to 2, and on each change ChangeObjectStatus starts the Fly or Landing coroutine,
 * which move the model child up or down and set objStatusHandler.Status. PostAwake loads every
 * bird from BirdsXmlParser, from asset bundles or local prefabs, and sets PostAwakeDone when
 * loading ends. ChangeObjectStatus, Fly and Landing share isFly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;
using CNControl;
using PictureBook;

namespace BirdsApp
{
	public class PlayerHandlerEx : PlayerHandler
	{
		private bool isFly;
		protected PictureBookXmlParser.XmlData.Motion mainMotion;
		private float minFlyHeight = 1f;
		private float maxFlyHeight = 2.5f;
		protected int movementLevel = -1;

		protected override void Awake()
		{
			base.Awake();

			Debug.LogWarning("BirdsApp.PlayerHandlerEx.Awake()");
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 1f;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// ARUserDefined mode goes with ARImageMode below and keeps the base speed.
				movementSpeed = 0.5f;// Because marker too small for ctrl, the speed need slower
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				// nothing to do
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:"+GartaLinConfig.appRunMode);
			}
		}

		protected override IEnumerator PostAwake()
		{
			// The wait below ends only when requestDownloding is back to 0, and nothing in this
			// method lowers it. In local-model mode it stays 0, so the wait passes at once.
			PostAwakeDone = false;
			requestDownloding = 0;
			if (GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				List<BaseXmlParser._XmlData> xmlDataList = BirdsXmlParser.Instance.DataList;
				for (int i = 0; i < xmlDataList.Count; i++)
				{
					requestDownloding++;
					StartCoroutine(assetBundleManager.DownloadAssetBundle(xmlDataList[i].Name, LoadListener, 0));
				}
			}

			// wait all download finish
			while (requestDownloding != 0)
			{
				yield return null;
			}
			PostAwakeDone = true;
		}

		protected override IEnumerator TestLocalModelsPostAwake()
		{
			// Local models need the parsed list, so this waits for ParsingDone first.
			while (!BirdsXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}

			List<BaseXmlParser._XmlData> xmlDataList = BirdsXmlParser.Instance.DataList;
			for (int i = 0; i < xmlDataList.Count; i++)
			{
				string path = "Prefabs(Models)/BirdsApp/Birds/" + xmlDataList[i].Name;

				GameObject obj = UIUtilities.UICreation(gameObject, path);
				obj.name = xmlDataList[i].Name;
				obj.SetActive(false);

				// Models are keyed by marker ID, and a repeated ID makes Add throw.
				objDictionary.Add(xmlDataList[i].FrameMarkerID, obj);
				yield return null;
			}
		}

		protected override void Start()
		{
			// We don't use Start on base class.
		}

		protected override void Update()
		{
			base.Update();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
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
				Debug.Log("ResetPlayerTransform(), mainMotion:"+mainMotion);
			}

			// -1 never equals a computed level, so the next FaceDirection always calls
			// ChangeObjectStatus.
			movementLevel = -1;
		}

		public override void FaceDirection(Vector3 direction)
		{
			if (_playerTransform != null)
			{
				movementMagnitude = controller3DEx.MovementMagnitude;
				if (movementLevel != GetMovementLevel(MovementMagnitude))
				{
					movementLevel = GetMovementLevel(MovementMagnitude);
					ChangeObjectStatus(movementLevel);
				}

				// Restarting drops any rotation still running toward an older direction.
				StopCoroutine("RotateCoroutine");
				StartCoroutine("RotateCoroutine", direction);
			}
			else
			{
			}
		}

		private int GetMovementLevel(float movementMagnitude)
		{
			/* magmentudeLevel = 0 : stand
			 * magmentudeLevel = 1 : walk or fly
			 * magmentudeLevel = 2 : run or fly fast
			 */
			int magmentudeLevel = 0;
			// For example, 0 or less gives 0, 0.3 gives 1, and 0.6 or more gives 2.
			if (movementMagnitude > 0f && movementMagnitude < 0.6f)
			{
				magmentudeLevel = 1;
			} 
			else if (movementMagnitude >= 0.6f)
			{
				magmentudeLevel = 2;
			}

			return magmentudeLevel;


		}
		protected override void ChangeObjectStatus(int magnitudeLevel)
		{
			/* 0 = Idle, 1 = walk, 2 = RunFast
			 * In bird mode, 1 = Fly, 2 = FlyFast
			 */

			if (mainMotion == PictureBookXmlParser.XmlData.Motion.Fly)
			{
				// Nothing happens if the bird is already flying. Otherwise Fly sets isFly before
				// StartCoroutine returns, because a coroutine runs up to its first yield at once.
				if (magnitudeLevel > 0)
				{
					if (!isFly)
					{
						StopCoroutine("Landing");
						StartCoroutine("Fly");
						GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed;
					}
				}
				else
				{
					// Landing move the animal down
					if (isFly)
					{
						isFly = false;
						StopCoroutine("Fly");
						StartCoroutine("Landing");

					}
					else
					{
						// Standing still on the ground shows Idle.
						objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
					}
				}
			}
			else
			{
				// Motions other than Fly are only logged.
				Debug.LogError(string.Empty);
			}
		}

		private IEnumerator Landing()
		{
			yield return null;

			bool showLanding = false;
			// The model is the child named like the player transform.
			Vector3 localPosition = _playerTransform.FindChild(_playerTransform.name).localPosition;
			// showLanding is still false here, so only the height counts: above 1 the bird shows
			// Fly01 before descending.
			if (!showLanding && localPosition.y > minFlyHeight)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Fly01;	
			}
			while (_playerTransform != null && _playerTransform.FindChild(_playerTransform.name).localPosition.y > 0)
			{
				localPosition = _playerTransform.FindChild(_playerTransform.name).localPosition;
				// Descends 0.1 per frame. From the top height of 2.5, FlyEnd starts on about the
				// 16th step, when y first drops below 1, and the loop stops once y is no longer
				// above 0.
				localPosition.y -= 0.1f;
				if (!showLanding && localPosition.y < minFlyHeight)
				{
					showLanding = true;
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.FlyEnd;
				}
				_playerTransform.FindChild(_playerTransform.name).localPosition = localPosition;
				yield return null;
			}
		}

		private IEnumerator Fly()
		{
			isFly = true;
			// Starting at or below 1 plays FlyStart; starting higher resumes Fly01.
			if (_playerTransform.FindChild(_playerTransform.name).localPosition.y > minFlyHeight)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Fly01;
			}
			else
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.FlyStart;
			}

			yield return null;
			while (_playerTransform != null && _playerTransform.FindChild(_playerTransform.name).localPosition.y < maxFlyHeight)
			{
				Vector3 localPosition = _playerTransform.FindChild(_playerTransform.name).localPosition;
				// Rises 0.05 per frame up to 2.5, e.g. about 50 frames from the ground, then
				// switches to Fly02.
				localPosition.y += 0.05f;
				_playerTransform.FindChild(_playerTransform.name).localPosition = localPosition;
				yield return null;
			}

			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Fly02;
			yield break;
		}

		protected override void EatButtonClick()
		{
			base.EatButtonClick();
		}

		protected override void AttackButtonClick()
		{
			base.AttackButtonClick();
		}

		protected override void RoarButtonClick()
		{
			base.RoarButtonClick();
		}
	}
}
