/*
 * Controls the current insect model. PostAwake requests an asset bundle for every insect in the
 * data list, or instantiates local prefabs in test mode, and sets PostAwakeDone once the pending
 * count is back to zero. FaceDirection maps the joystick magnitude to a movement level from 0 to
 * 2. When the level changes, ChangeObjectStatus picks idle, walk or run for walking insects, or
 * starts Fly or Landing for flying ones. Those coroutines move the model's height a step each
 * frame. ResetPlayerTransform reads the model's main motion and clears the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CNControl;
using PictureBook;

using GartaLin;

namespace InsectsApp
{
	public class PlayerHandlerEx : PlayerHandler
	{
		/// <summary>
		/// Set by Fly and cleared when the magnitude drops to level 0. It decides whether stopping
		/// means landing or just going idle.
		/// </summary>
		private bool isFly = false;

		protected PictureBookXmlParser.XmlData.Motion mainMotion;

		/// <summary>
		/// Local heights used by Fly and Landing. Flying climbs flyAmount per frame, and landing
		/// descends at twice that rate.
		/// </summary>
		private float minFlyHeight = 0.3f;
		private float maxFlyHeight = 1.5f;

		private float flyAmount = 0.01f;

		/// <summary>
		/// -1 never equals a level from GetMovementLevel. The first FaceDirection after a reset
		/// therefore always applies a status.
		/// </summary>
		protected int movementLevel = -1;

		public PlayerHandlerEx() : base() 
		{
		
		}

		protected override void Awake()
		{
			base.Awake();
			Debug.LogWarning("InsectsApp.PlayerHandlerEx.Awake()");
			
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// Base speed given to the controller: 0.3 in Normal and 0.5 in marker mode. The
				// image and user-defined modes keep the base value.
				movementSpeed = 0.3f;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				movementSpeed = 0.5f;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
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

			// Counts bundle requests still pending. With an empty data list it stays 0, and
			// PostAwakeDone is set without waiting.
			requestDownloding = 0;
			
			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				List<BaseXmlParser._XmlData> xmlDataList = InsectsXmlParser.Instance.DataList;
				
				for(int i=0; i<xmlDataList.Count; ++i)
				{
					requestDownloding += 1;
					// Every insect bundle is requested at once with owner id 0. The loop below
					// waits until the count returns to zero.
					StartCoroutine(assetBundleManager.DownloadAssetBundle(xmlDataList[i].Name,
					                                                      new AssetBundleHandler.LoadListener(LoadListener),
					                                                      0));
				}
			}
			
			
			while(requestDownloding != 0)
			{
				yield return null;
			}

			PostAwakeDone = true;
		}

		protected override IEnumerator TestLocalModelsPostAwake()
		{
			while(!InsectsXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}
			
			
			List<BaseXmlParser._XmlData> xmlDataList = InsectsXmlParser.Instance.DataList;
			
			for(int i=0; i<xmlDataList.Count; ++i)
			{
				string path = "Prefabs(Models)/InsectsApp/Insects/" + xmlDataList[i].Name;
				
				GameObject obj = UIUtilities.UICreation(gameObject, path);
				
				obj.name = xmlDataList[i].Name;
				obj.SetActive(false);
				
				// Models are keyed by FrameMarkerID. Dictionary.Add throws if two entries share an
				// id.
				objDictionary.Add(xmlDataList[i].FrameMarkerID, obj);
				
				// Yields after each model, so one prefab is instantiated per frame.
				yield return null;
			}
		}

		/// <summary>
		/// Overridden with an empty body, so the base Start does not run.
		/// </summary>
		protected override void Start()
		{
			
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

			// With no model, the motion is Unknown. ChangeObjectStatus then takes its error branch
			// for every level.
			if(t == null)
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
			if(_playerTransform != null)
			{
				movementMagnitude = controller3DEx.MovementMagnitude;

				// Example: a magnitude of 0.4 gives level 1. If the level is already 1, the status
				// is left alone and only the rotation restarts.
				if(movementLevel != GetMovementLevel(MovementMagnitude))
				{
					movementLevel = GetMovementLevel(MovementMagnitude);
					ChangeObjectStatus(movementLevel);
				}

				// Stopping by name first leaves only one rotation running, always toward the
				// latest direction.
				base.StopCoroutine("RotateCoroutine");
				base.StartCoroutine("RotateCoroutine", direction);
			}
            
		}
		
		/// <summary>
		/// Returns 0 for a magnitude of 0 or below, 1 for values above 0 and below 0.6, and 2 from
		/// 0.6 up. So 0.59 gives 1 and 0.6 gives 2.
		/// </summary>
		private int GetMovementLevel(float movementMagnitude)
		{
			int result = 0;
			
			if(movementMagnitude > 0 && movementMagnitude < 0.6f)
			{
				result = 1;
			}
			else if(movementMagnitude >= 0.6f)
			{
				result = 2;
			}
			
			return result;
		}

		protected override void ChangeObjectStatus(int magnitudeLevel)
		{
			Debug.LogWarning("GartaLinDinosaurs.PlayerHandlerEx.ChangeObjectStatus(), magnitudeLevel:" + magnitudeLevel);
			
			if(mainMotion == PictureBookXmlParser.XmlData.Motion.Walk)
			{
				if(magnitudeLevel == 0)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
				}
				else if(magnitudeLevel == 1)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Walk;
					GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed;
				}
				else if(magnitudeLevel == 2)
				{
					objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Run;
					// Running is 1.9 times the base speed, so Normal mode's 0.3 becomes 0.57.
					GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed * 1.9f;
				}
				else
				{
					Debug.LogError(string.Empty);
				}
			}
			else if(mainMotion == PictureBookXmlParser.XmlData.Motion.Fly)
			{
				if(magnitudeLevel > 0)
				{
					// Landing is stopped first so the two coroutines never move the height in
					// opposite directions, and a running Fly so that one climbs at a time.
					StopCoroutine("Landing");
					StopCoroutine("Fly");
					StartCoroutine("Fly");
					
					GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().movementSpeed = movementSpeed;
				}
				else
				{
					// If a flight started since the last stop, the insect lands. Otherwise it
					// simply goes idle.
					if(isFly)
					{
						StopCoroutine("Fly");
						StartCoroutine("Landing");
					}
					else
					{
						objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
						Debug.LogWarning("IdleIdel");
					}
					
					isFly = false;
				}
			}
			else
			{
				Debug.LogError(string.Empty);
			}
		}
		
		private IEnumerator Landing()
		{
			yield return null;
			
			// Landing has two phases. Above minFlyHeight it shows FlyStart while dropping 0.02 per
			// frame, so falling from 1.5 to 0.3 takes about 60 frames. It then shows FlyEnd and
			// drops to 0, about 15 more frames from 0.3.
			if(_playerTransform.localPosition.y > minFlyHeight)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.FlyStart;
				while(_playerTransform != null && _playerTransform.localPosition.y > minFlyHeight)
				{
					Vector3 _pos = _playerTransform.localPosition;
					_pos.y -= flyAmount * 2f;
					_playerTransform.localPosition = _pos;
					yield return null;
				}
			}
			
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.FlyEnd;
			while(_playerTransform != null && _playerTransform.localPosition.y > 0)
			{
				Vector3 _pos = _playerTransform.localPosition;
				_pos.y -= flyAmount * 2f;
				_playerTransform.localPosition = _pos;
				yield return null;
			}
		}
		
		/// <summary>
		/// Starts with Flying if already above minFlyHeight, otherwise with FlyStart. It then
		/// climbs 0.01 per frame up to maxFlyHeight, about 150 frames from the ground, and ends in
		/// Flying.
		/// </summary>
		private IEnumerator Fly()
		{
			isFly = true;
			
			if(_playerTransform.localPosition.y > minFlyHeight)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Flying;
			}
			else
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.FlyStart;
			}
			yield return null;
			
			while(_playerTransform != null && _playerTransform.localPosition.y < maxFlyHeight)
			{
				Vector3 _pos = _playerTransform.localPosition;
				_pos.y += flyAmount;
				_playerTransform.localPosition = _pos;
				yield return null;
			}
			
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Flying;
		}

		/// <summary>
		/// For insects, the eat button plays the wing stroke status.
		/// </summary>
		protected override void EatButtonClick() 
		{
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.WingStroke;
		}
		
		protected override void AttackButtonClick() 
		{
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Attack;
		}
		
		protected override void RoarButtonClick() 
		{
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Roar;
		}
	}
}
