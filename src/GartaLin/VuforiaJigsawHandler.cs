/*
 * Runs the jigsaw-puzzle mode over the AR view: it builds the puzzle UI, loads the puzzle prefab,
 * and loads the picture matching each tracked target into the puzzle. Awake creates the
 * JigsawMainEx object and starts PostAwake, which loads the prefab from Resources or from the
 * "Jigsaw" bundle. RestartJigsaw downloads the "JigsawImage" bundle when OnEnable sees a tracked
 * target, or when OnTrackingFound fires in jigsaw mode. Both downloads report to LoadListener,
 * which tells them apart by the listener id each one passed. GoToObservationForSolved hands the
 * current picture name to the sibling ObserveLayer and disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
	public class VuforiaJigsawHandler : MonoBehaviour
	{
		private GameObject jigsawObj;
		private Camera jigsawCamera;
		private Texture imageTexture;
		private JigsawPuzzleEx jigsawPuzzle;
		private VuforiaSDKHandlerEx vuforiaHandler;
		/// <summary>
		/// Shared with BaseTargetHandler; maps a tracked target's object name to the name of its
		/// picture in the image bundle.
		/// </summary>
		private Dictionary<string, string> trackingObjDictionary;
		/// <summary>
		/// Set by TryGetValue from the tracked target's name, so it becomes null when the target
		/// has no entry; LoadListener uses it as the texture name.
		/// </summary>
		public string CurrentObjName;

		void Awake()
		{
			Debug.LogWarning("VuforiaJigsawHandler.Awake()");

			jigsawObj = UIUtilities.UICreation(this.gameObject, "Jigsaw/JigsawMainEx");
			jigsawObj.name = "JigsawMainEx";
			jigsawCamera = jigsawObj.transform.FindChild("Camera").camera;
			// Stays off until a picture has been loaded into the puzzle; OnDisable turns it off
			// again.
			jigsawCamera.enabled = false;
			jigsawPuzzle = jigsawObj.transform.FindChild("Puzzle").GetComponent<JigsawPuzzleEx>();
			jigsawPuzzle.cam = jigsawCamera;

			StartCoroutine("PostAwake");
		}

		void OnEnable()
		{
			VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;

			// The Vuforia_Root components are fetched on the first enable only and reused
			// afterwards.
			if(vuforiaHandler == null)
			{
				vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
				trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
			}

			if(vuforiaHandler.TopFrontTrackingObj != null)
			{
				trackingObjDictionary.TryGetValue(vuforiaHandler.TopFrontTrackingObj.name, out CurrentObjName);

				// The previous picture is unloaded before a new one is requested, so replaced
				// pictures do not stay in memory.
				if(imageTexture != null)
				{
					Resources.UnloadAsset(imageTexture);
				}
				
				StartCoroutine("RestartJigsaw");
			}
		}
		
		void OnDisable()
		{
			VuforiaSDKHandlerEx.OnTrackingFound -= OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost -= OnTrackingLost;
			jigsawCamera.enabled = false;
		}

		IEnumerator PostAwake()
		{
			if(GartaLinConfig.TestLocalModels)
			{
				jigsawPuzzle.jigsawObj = Resources.Load("Jigsaw/Jigsaw") as GameObject;
				jigsawPuzzle.Prepare();
			}
			else
			{
				AssetBundleManager assetBundleManager = GlobalObjectUtilities.AssetBundleMngr;
				// Uses jigsawObj's instance id so LoadListener can tell this prefab download apart
				// from the picture download, which uses this object's id.
				yield return StartCoroutine(assetBundleManager.DownloadAssetBundle("Jigsaw", LoadListener, jigsawObj.GetInstanceID()));
			}
		}

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		void OnDestroy()
		{
			UIUtilities.UIDestroy(jigsawObj);
		}

		IEnumerator RestartJigsaw()
		{
			AssetBundleManager assetBundleManager = GlobalObjectUtilities.AssetBundleMngr;
			yield return StartCoroutine(assetBundleManager.DownloadAssetBundle("JigsawImage", LoadListener, this.gameObject.GetInstanceID()));
		}
		
		void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("error:" + error);
				return;
			}

			// Branches on the id: jigsawObj's id brings the puzzle prefab, this object's id brings
			// the picture bundle, and any other id is logged and ignored.
			if(listenerId  == jigsawObj.GetInstanceID())
			{
				jigsawPuzzle.jigsawObj = bundle.mainAsset as GameObject;
				jigsawPuzzle.Prepare();
			}
			else if(listenerId  == this.gameObject.GetInstanceID())
			{
				// Reads the texture named by CurrentObjName as it stands when the download
				// finishes, then enables the camera and restarts the puzzle with it.
				imageTexture = bundle.Load(CurrentObjName) as Texture;
				Debug.LogWarning("imageTexture:" + imageTexture + ", CurrentObjName:" + CurrentObjName);
				jigsawCamera.enabled = true;
				jigsawPuzzle.imageTexture = imageTexture;
				jigsawPuzzle.Restart();
			}
			else
			{
				Debug.LogError("wrong id:" + listenerId);
			}
		}
		
		void OnTrackingFound(GameObject obj)
		{
			Debug.LogWarning("VuforiaJigsawHandler.OnTrackingFound()");

			if(GlobalObjectUtilities.JigsawMode)
			{
				trackingObjDictionary.TryGetValue(obj.name, out CurrentObjName);

				if(imageTexture != null)
				{
					Resources.UnloadAsset(imageTexture);
				}
				
				StartCoroutine("RestartJigsaw");
			}
		}
		
		void OnTrackingLost(GameObject obj)
		{
			Debug.LogWarning("VuforiaJigsawHandler.OnTrackingLost()");
		}

		public void GoToObservationForSolved(GameObject obj)
		{
			Debug.LogWarning("GartaLinVuforiaHandler.GoToObservationForSolved(), obj.name:" + obj.name);
			GameObject observeLayerObj = this.transform.parent.FindChild("ObserveLayer").gameObject;
			observeLayerObj.SendMessage("ChangeObserveModeFromJigsawMode", CurrentObjName, SendMessageOptions.DontRequireReceiver);
			// Disabling runs OnDisable, which unsubscribes from tracking events and turns off the
			// jigsaw camera.
			this.enabled = false;
		}
	}
}
