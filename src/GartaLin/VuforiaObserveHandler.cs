/*
 * Shows a 3D model for the tracked AR target in an orbit-camera observation view. OnEnable adds a
 * fresh OrbitCameraEx and subscribes to tracking events. It then loads the model for the current
 * top tracked target through PostTrackingFound, or, when switched over from the jigsaw layer, the
 * model named by byJigsawObjName through PostTrackingFoundEx. Models come from Resources in local
 * test mode and from asset bundles otherwise. LoadListener checks that a bundle still matches the
 * tracked target, then places the model under the Observation child in place of currentObj.
 * OnDisable removes the orbit camera, unsubscribes and destroys the shown model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
	public class VuforiaObserveHandler : MonoBehaviour
	{
		protected VuforiaSDKHandlerEx vuforiaHandler;
		protected Dictionary<string, string> trackingObjDictionary;
		protected GameObject observationObj;
		/// <summary>
		/// The model currently shown under observationObj; each path that places a new one destroys
		/// this first, and OnDisable destroys it and clears the field.
		/// </summary>
		protected GameObject currentObj;
		protected GameObject jigsawLayerObj;
		/// <summary>
		/// Model name handed over by ChangeObserveModeFromJigsawMode; OnEnable uses it once and
		/// then clears it.
		/// </summary>
		protected string byJigsawObjName;
		protected AssetBundleManager assetBundleManager;
		protected GameObject observeCameraObj;
		protected OrbitCameraEx orbitCamera;
		
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.VuforiaObserveHandler.Awake()");

			observeCameraObj = this.transform.FindChild("Camera").gameObject;
			
			assetBundleManager = GlobalObjectUtilities.AssetBundleMngr;
			
			// local observe
			jigsawLayerObj = this.transform.parent.FindChild("JigsawLayer").gameObject;
			if(jigsawLayerObj == null)
			{
				Debug.LogError("");
			}
		}
		
		protected virtual void OnEnable()
		{
			Debug.LogWarning("GartaLin.VuforiaObserveHandler.OnEnable()");

			// A new OrbitCameraEx is added on every enable and destroyed in OnDisable, so
			// AdjustOrbitCamera sets its values each time.
			orbitCamera = this.transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();

			AdjustOrbitCamera();

			VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;
			
			// The Vuforia_Root components and the Observation child are looked up on the first
			// enable only.
			if(vuforiaHandler == null)
			{
				vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
				trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
				observationObj = this.transform.FindChild("Observation").gameObject;
			}

			if(string.IsNullOrEmpty(byJigsawObjName) == true)
			{
				if(vuforiaHandler.TopFrontTrackingObj != null)
				{
					StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
				}
			}
			else
			{
				StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
				byJigsawObjName = null;
			}
		}

		/// <summary>
		/// Virtual so that derived handlers can set their own orbit centre and distance limits.
		/// </summary>
		protected virtual void AdjustOrbitCamera()
		{
			orbitCamera.center = new Vector3(0f, 10000.6f, 0f);
			orbitCamera.maxDistance = -20f;
			orbitCamera.minDistance = -35f;
		}

		protected virtual void OnDisable()
		{
			Debug.LogWarning("GartaLin.VuforiaObserveHandler.OnDisable()");

			StopCoroutine("PostTrackingFound");
			
			if(orbitCamera != null)
			{
				Destroy(orbitCamera);
			}

			VuforiaSDKHandlerEx.OnTrackingFound -= OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost -= OnTrackingLost;

			if(currentObj != null)
			{
				UIUtilities.UIDestroy(currentObj);
				currentObj = null;
			}
		}

		protected virtual void Start()
		{
			Debug.LogWarning("GartaLin.VuforiaObserveHandler.Start()");
		}
		
		protected virtual void Update()
		{	
		}
		
		protected virtual void OnDestroy()
		{
		}
		
		/// <summary>
		/// Acts only in observe view mode; the old model is removed at once so it is not shown
		/// while the new one loads.
		/// </summary>
		protected virtual void OnTrackingFound(GameObject obj)
		{
			if(GlobalObjectUtilities.ObserveViewMode)
			{
				if(currentObj != null)
				{
					UIUtilities.UIDestroy(currentObj);
				}

				StartCoroutine("PostTrackingFound", obj);
			}
		}

		protected virtual IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string objName = null;
			if(trackingObjDictionary.TryGetValue(obj.name, out objName) == false)
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}

			// Local test mode loads the prefab from Resources at this folder plus the mapped name.
			string dinoFolder = "Prefabs(Models)/BaseApp/Dinosaurs/";
			string path = dinoFolder + objName;
			GameObject childObj = UIUtilities.UICreation(observationObj, path);
			childObj.name = objName;

			// Moves the model to this object's layer, the same step LoadListener takes for
			// downloaded models.
			UIUtilities.ChangeLayersRecursively(childObj.transform, this.gameObject.layer);
			
			if(currentObj != null)
			{
				UIUtilities.UIDestroy(currentObj);
			}
			currentObj = childObj;

			yield return null;
		}

		protected virtual IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.LogWarning("VuforiaObserveHandler.PostTrackingFound(), obj.name:" + obj.name);

			// The orbit control is off while the camera is put back at its start pose, and is
			// enabled again afterwards.
			orbitCamera.enabled = false;
			observeCameraObj.transform.localPosition = new Vector3(0, 0, -35);
			observeCameraObj.transform.localEulerAngles = Vector3.zero;
			orbitCamera.enabled = true;

			if(Debug.isDebugBuild)
			{
				// In debug builds this logs when the found object is not the top tracked one.
				if(obj != vuforiaHandler.TopFrontTrackingObj)
				{
					Debug.LogError("");
				}
			}

			string objName = null;
			if(trackingObjDictionary.TryGetValue(obj.name, out objName) == false)
			{
				Debug.LogError("@@@trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}

			// Waits frame by frame until the target has at least one child or is no longer
			// tracked; if tracking is lost, the coroutine ends without loading.
			while(vuforiaHandler.TopFrontTrackingObj != null && vuforiaHandler.TopFrontTrackingObj.transform.childCount == 0)
			{
				yield return null;
			}

			if(vuforiaHandler.TopFrontTrackingObj == null)
			{
				yield break;
			}

			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
			}
			else
			{
				// The target's instance id is the listener id, which LoadListener compares with
				// the top tracked object to drop results for targets no longer in front.
				yield return StartCoroutine(assetBundleManager.DownloadAssetBundle(objName, LoadListener, obj.GetInstanceID()));
			}
		}
		
		protected IEnumerator PostTrackingFoundEx(string name)
		{
			Debug.LogWarning("GartaLin.VuforiaObserveHandler.PostTrackingFoundEx(), name:" + name);
			
			orbitCamera.enabled = false;
			observeCameraObj.transform.localPosition = new Vector3(0, 0, -35);
			observeCameraObj.transform.localEulerAngles = Vector3.zero;
			orbitCamera.enabled = true;

			// Uses the jigsaw layer's instance id, so LoadListener skips the tracking checks for a
			// model chosen from jigsaw mode.
			yield return StartCoroutine(assetBundleManager.DownloadAssetBundle(name, LoadListener, jigsawLayerObj.GetInstanceID()));
		}
		
		protected virtual void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			// An error only shows the shared error dialog; the current model is left as it is.
			if(!string.IsNullOrEmpty(error))
			{
				UILabel label = GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>();
				label.text = error;
				
				GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
				
				return;
			}
			if(listenerId == jigsawLayerObj.GetInstanceID())
			{
				// local observe
			}
			else
			{
				// For tracking-driven downloads, the result is dropped unless a target is still
				// tracked, has exactly one child and is the same object the download was started
				// for.
				if(vuforiaHandler.TopFrontTrackingObj == null)
				{
					Debug.LogWarning("VuforiaObserveHandler.LoadListener(), vuforiaHandler.TopFrontTrackingObj is NULL");
					return;
				}
				else if(vuforiaHandler.TopFrontTrackingObj.transform.childCount != 1)
				{
					Debug.LogWarning("VuforiaObserveHandler.LoadListener(), vuforiaHandler.TopFrontTrackingObj childCount not 0");
					return;
				}
				else if(vuforiaHandler.TopFrontTrackingObj.GetInstanceID() != listenerId)
				{
					Debug.LogWarning("VuforiaObserveHandler.LoadListener(), uforiaHandler.TopFrontTrackingObj.GetInstanceID() != listenerId");
					return;
				}
			}

			GameObject obj = bundle.mainAsset as GameObject;

			if(currentObj != null)
			{
				UIUtilities.UIDestroy(currentObj);
			}

			currentObj = UIUtilities.UICreation(observationObj, obj);
			currentObj.name = obj.name;

			// In debug builds this logs when the model has no Blob Shadow Projector child, or has
			// one whose Projector is enabled.
			if(Debug.isDebugBuild)
			{
				Transform projectorObj = currentObj.transform.FindChild("Blob Shadow Projector");
				if(projectorObj != null)
				{
					if(projectorObj.gameObject.GetComponent<Projector>().enabled == true)
					{
						Debug.LogError("");
					}
				}
				else
				{
					Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");
				}
			}

			// Puts the whole model on this object's layer, as is done for local models.
			UIUtilities.ChangeLayersRecursively(currentObj.transform, this.gameObject.layer);
		}
		
		protected virtual void OnTrackingLost(GameObject obj)
		{
		}

		/// <summary>
		/// Called through SendMessage from VuforiaJigsawHandler with the solved picture's name. It
		/// turns the jigsaw toggle off, stores the name for OnEnable, turns the view toggle on and
		/// repositions the toolbox.
		/// </summary>
		public void ChangeObserveModeFromJigsawMode(string name)
		{
			UIToggleEx toggle = GlobalObjectUtilities.ToolBoxObj.transform.FindChild("Grid/JigsawModeToggle").GetComponent<UIToggleEx>();
			toggle.value = false;
			
			this.byJigsawObjName = name;
			toggle = GlobalObjectUtilities.ToolBoxObj.transform.FindChild("Grid/ViewModeToggle").GetComponent<UIToggleEx>();
			toggle.value = true;

			ToolBoxHandler toolbox = GlobalObjectUtilities.ToolBoxObj.GetComponent<ToolBoxHandler>();
			toolbox.RepositionNow();
		}
	}
}
