/*
 * Runs the Solar System player in Normal mode. PostAwake loads the solar-system model from a local
 * prefab or an asset bundle, waits for its PlanetarySystemHandler, maps each parsed planet's frame
 * marker ID to a planet camera, and starts flying the main camera to the system camera.
 * OnItemSelected looks up the chosen planet's camera, sets the rotation base and orbit-trail layer
 * for system or single-planet view, and restarts JourneyCamera. JourneyCamera is an endless loop
 * that moves the main camera toward its target each frame, sharing startTime, journeyLength and
 * speed with the methods that start it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace SolarSystem
{
    public class PlayerHandlerEx : PlayerHandler
    {
		private Camera mainCamera;
		private Vector3 camLocalPosition;
		private Vector3 camLocalEulerAngles;
	    // The speed the object will travel at.
	    public float speed = 0.5f;
	    /// <summary>
	    /// Reset each time a journey starts; JourneyCamera reads these every frame.
	    /// </summary>
	    private float startTime;
	    // The total distance between the markers.
	    private float journeyLength;
		
		/// <summary>
		/// Maps a FrameMarkerID to a planet camera; PostAwake fills it once.
		/// </summary>
		private Dictionary<int, Camera> camDictionary = new Dictionary<int, Camera>();
		
		protected override void Awake()
		{
			base.Awake();
			
			Debug.LogWarning("SolarSystem.PlayerHandlerEx.Awake()");
			
			if(GartaLinUtilities.GartaLinSolutionObj.transform.FindChild("Main Camera") != null)
			{
				// The first lookup only guards against a missing child; without it mainCamera
				// stays null.
				mainCamera = GartaLinUtilities.GartaLinSolutionObj.transform.FindChild("Main Camera").camera;
			}
			else
			{
				Debug.LogError("There is no Main Camera");
			}
		}

		protected override IEnumerator TestLocalModelsPostAwake()
		{
			while(!SolarSystemXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}
			
			// Created as a child named SolarSystem because the FindChild paths in PostAwake start
			// with that name.
			GameObject obj = UIUtilities.UICreation(gameObject, "Prefabs(Models)/SolarSystem/SolarSystem");
			obj.name = "SolarSystem";
			yield break;
		}

        protected override IEnumerator PostAwake()
        {
            Debug.LogWarning("------------------SolarSystem.PlayerHandlerEx.PostAwake()--------------------");

            // ItemGeneratorEx waits for this flag before showing its selector, so it must stay
            // false until the first journey has started.
            PostAwakeDone       = false;

			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
	            // Listener ID 0 is passed, and LoadListener here does not check it.
	            yield return StartCoroutine(assetBundleManager.DownloadAssetBundle("SolarSystem", 
																					new AssetBundleHandler.LoadListener(LoadListener), 
																					0));
			}
			
			GameObject sunObj = transform.FindChild("SolarSystem/SolarSystem/SolarSystem/SunOrbit/Sun").gameObject;
			// The Sun stays hidden while the camera map is built and is turned back on just before
			// the journey starts.
			sunObj.SetActive(false);
			
			PlanetarySystemHandler solarSystemHandler = transform.FindChild("SolarSystem").GetComponent<PlanetarySystemHandler>();
			
			while(!solarSystemHandler.IsReady)
			{
				yield return null;
			}
			
			Camera solarSystemCamera = solarSystemHandler.SolarSystemCamera;
			mainCamera.fieldOfView = solarSystemCamera.fieldOfView;
			
			List<BaseXmlParser._XmlData> planetList = SolarSystemXmlParser.Instance.DataList;
			
			//camera dictionary construct
			for(int i = 0; i < planetList.Count; i++)
			{
				for(int j = 0; j < solarSystemHandler.CameraList.Count; j++)
				{
					// Matches by substring and takes the first camera in CameraList whose name
					// contains the planet name, so a planet named Earth matches a camera named
					// EarthCamera. A planet with no match gets no entry, and a repeated marker ID
					// makes Add throw.
					if(solarSystemHandler.CameraList[j].transform.name.Contains(planetList[i].Name))
					{
						camDictionary.Add(planetList[i].FrameMarkerID, solarSystemHandler.CameraList[j]);
						break;
					}
				}
			}
			
			sunObj.SetActive(true);
			
			// Keep a note of the time the movement started.
    		startTime = Time.time;
    	
		    // Calculate the journey length.
    		journeyLength = Vector3.Distance(mainCamera.transform.position, solarSystemCamera.transform.position);
			
			// The true argument includes inactive children, so hidden planets also get the
			// system-view rotation base.
			PlanetRotationEx[] rotationComponents = GetComponentsInChildren<PlanetRotationEx>(true);
			foreach(PlanetRotationEx component in rotationComponents)
			{
				component.BaseR = 2000.0f;
			}
			
			//hack for planetary orbit view
    		mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("OrbitTrail");
            
            // Started by name so OnItemSelected can stop it by name.
            StartCoroutine("JourneyCamera", solarSystemCamera);
			
			PostAwakeDone = true;

            Debug.LogWarning("+++++++++++++++++++++++++SolarSystem.PlayerHandlerEx.PostAwake()++++++++++++++++++++++++");
        }
		
		/// <summary>
		/// Instantiates the bundle's main asset under this object and keeps the asset's name, which
		/// the FindChild paths in PostAwake depend on.
		/// </summary>
		private void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("error:" + error);
				return;
			}
			
			GameObject obj = bundle.mainAsset as GameObject;
			GameObject model = UIUtilities.UICreation(gameObject, obj);
			model.name = obj.name;
		}

        protected override void Start()
        {
        }

        protected override void Update()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

		/// <summary>
		/// Logs and returns null when no camera is mapped for the ID.
		/// </summary>
		private Camera GetPlanetCamera(int itemId)
		{
            Camera targetCam = null;
			if(!camDictionary.TryGetValue(itemId, out targetCam))
			{
				Debug.LogError("camDictionary.TryGetValue(), key:" + itemId);
			}

            return targetCam;
		}

		protected override void ResetPlayerTransform(Transform t)
		{
			// The parameter is ignored; only the stored player transform's local rotation is
			// reset.
			if(_playerTransform != null)
			{
				_playerTransform.localRotation = Quaternion.identity;
			}
		}
		
		protected override void ChangeObjectStatus(int magnitudeLevel)
		{
		}
	
		// Smoothly moves the camera from one planet point to the next.
		IEnumerator JourneyCamera (Camera planetCamera)
		{
			float distance = 0.0f;
			Transform parent = planetCamera.transform.parent;
			Debug.LogWarning("JourneyCamera(), parent:" + parent.name);
			
			// targetName is only logged; a name containing Orbit loses its last five characters,
			// so MarsOrbit becomes Mars.
			string targetName = parent.name;
			if(parent.name.Contains("Orbit"))
			{
				targetName = parent.name.Substring(0, parent.name.Length - 5);
				Debug.Log("-----------------------:" + targetName);
			}
			
			// Never ends on its own and runs until StopCoroutine stops it.
			while(true)
			{
				// Distance moved = time * speed.
		        float distCovered = (Time.time - startTime) * speed;
				
				// Fraction of journey completed = current distance divided by total distance; a
				// journey of length 0 (the camera is already there) is complete.
				float fracJourney = journeyLength > 0.0f ? distCovered / journeyLength : 1.0f;
				
				distance = Vector3.Distance(mainCamera.gameObject.transform.position, planetCamera.transform.position);
				
				// Sets the speed for the next frame's distCovered from progress: with
				// journeyLength 100 and 60 still to go, speed is 7 times 40 / 100 = 2.8. Early in
				// a journey the value falls below 0.5 and is raised to that floor.
				speed = journeyLength > 0.0f ? 7.0f * ((journeyLength - distance) / journeyLength) : 7.0f;
				
				if(speed < 0.5f)
				{
					speed = 0.5f;
				}
				
				// Set our position as a fraction of the distance between the markers.
				mainCamera.gameObject.transform.position = Vector3.Lerp(mainCamera.gameObject.transform.position, 
																planetCamera.transform.position, fracJourney);
				
				// Position and rotation lerp from the current pose, not the start, so the camera
				// eases in. Lerp clamps fractions above 1, so once fracJourney reaches 1 the
				// camera sits on the target every frame. Rotation uses half the fraction and
				// closes in more slowly.
				Quaternion maincamRot = planetCamera.transform.rotation;
				mainCamera.gameObject.transform.rotation = Quaternion.Lerp(mainCamera.gameObject.transform.rotation, maincamRot, fracJourney / 2.0f);
				
				// Moves the far clip plane toward the planet camera's value, starting from the
				// 20000 that OnItemSelected sets.
				mainCamera.farClipPlane = Mathf.Lerp(mainCamera.farClipPlane, planetCamera.farClipPlane, fracJourney);
				
				yield return new WaitForEndOfFrame();
			}
		}

	    protected override void OnItemSelected(int itemId)
	    {
	        Debug.LogWarning("GartaLinPlanets.PlayerHandlerEx.OnItemSelected(), itemId:" + itemId);

			PlayerTransform = null;

			Camera targetCam = GetPlanetCamera(itemId);
			
			PlanetRotationEx[] rotationComponents = GetComponentsInChildren<PlanetRotationEx>(true);
			
			// The whole-system entry restores BaseR 2000 and shows the orbit trails; any single
			// planet uses the parser's BaseRotation and hides the trail layer by clearing its bit.
			if(itemId == SolarSystemXmlParser.PlanetarySystemFrameMarkerID)
			{
				foreach(PlanetRotationEx component in rotationComponents)
				{
					component.BaseR = 2000.0f;
				}
		        mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("OrbitTrail");
			}
			else
			{
				foreach(PlanetRotationEx component in rotationComponents)
				{
					component.BaseR = SolarSystemXmlParser.BaseRotation;
				}
				
		        mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("OrbitTrail"));
			}
			
    		// A new journey is measured from where the camera is now, so a selection made
    		// mid-flight starts from the current position.
    		startTime = Time.time;
		    journeyLength = Vector3.Distance(mainCamera.transform.position, targetCam.transform.position);

			mainCamera.farClipPlane = 20000.0f;

            // Stops the previous endless journey first, because two running loops would both move
            // the camera.
            StopCoroutine("JourneyCamera");
		    StartCoroutine("JourneyCamera", targetCam);
	    }

        protected override void OnViewModeChanged(bool observe)
        {
            Debug.LogWarning("OnViewModeChanged(), observe:" + observe);
        }
    }
}
