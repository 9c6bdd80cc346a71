/*
 * Safari-specific subclasses of the shared app handlers: the main menu, the item list, the side
 * panels and buttons, the tool box, the app root, the animal animation controller and the terrain
 * loader. MainMenuHandlerEx turns a menu choice into the static GartaLinConfig.appRunMode, adds
 * the XML parser components, waits for parsing and then loads level 2. In the loaded scene, most
 * of the other handlers read appRunMode in Awake or OnEnable to set themselves up, hide parts of
 * the UI, or destroy their game object. Several coroutines poll static ParsingDone flags once per
 * frame before going on, so each parser must eventually set its flag or those coroutines keep
 * waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dictionary = System.Collections.Generic.Dictionary<string, object>;
using GartaLin;

namespace SafariApp
{
	/// <summary>
	/// Menu entry point that picks the run mode and starts loading the Safari scene.
	/// </summary>
	public class MainMenuHandlerEx : MainMenuHandler
	{

		#region Unity Built-in Functions
		/// <summary>
		/// Resets the run mode, checks that the product is SafariApp, subscribes to the
		/// interaction-disabled event, and starts PostAwake by name.
		/// </summary>
		protected override void Awake()
		{
			Debug.LogWarning("MainMenuHandler.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product + ", AppRunMode:" + GartaLinConfig.appRunMode);
			// Starts from InitMode so no earlier mode is in effect until AppModeItemSelected sets
			// one.
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;

			if(GartaLinConfig.Product == GartaLinConfig._Product.SafariApp)
			{
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.Product:" + GartaLinConfig.Product);
			}

			IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;

			StartCoroutine("PostAwake");
		}

		/// <summary>
		/// Waits one frame, then waits for the parsers the chosen mode needs, and finally loads
		/// level 2 through AssetBundleHandler. In ARImageMode it first waits for the image-target
		/// parse, polling every 0.1 seconds.
		/// </summary>
		protected override IEnumerator StartGartaLin(string name)
		{
			yield return null;
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				while (!ImageTargetXmlParser.Instance.ParsingDone)
				{
					yield return new WaitForSeconds(0.1f);
				}

				// On Android, streaming assets sit inside the package and must be read through
				// WWW, so the target dataset's .xml and .dat files are copied to the persistent
				// data path.
				if (Application.platform == RuntimePlatform.Android)
				{
					string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml";
					WWW www = new WWW(uriOfDatasetInObb);
					yield return www;
					// WriteAllBytes replaces any existing copy, so the files are rewritten on
					// every run in this mode.
					System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);

					uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat";
					www = new WWW(uriOfDatasetInObb);
					yield return www;
					System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
				}
			}

			// Relies on the SafariXmlParser that AppModeItemSelected adds for ids 0, 1 and 2.
			while (!SafariXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}

			StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
		}

		#endregion
		#region Custom Functions

		/// <summary>
		/// Maps the menu id to a run mode: 0 is Normal, 1 is ARMarkerMode, 2 is ARImageMode. Each
		/// parser component is added to the shared data object only while its Instance is null, so
		/// a repeated selection adds no second copy. For example, a first choice of id 2 adds both
		/// ImageTargetXmlParserEx and SafariXmlParser.
		/// </summary>
		public override void AppModeItemSelected(int appModeId)
		{
			Debug.LogWarning("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);
			// Blocks input and shows the platform activity spinner while the scene loads.
			IT_GestureEx.DisableUserInteraction = true;
			Handheld.StartActivityIndicator();
			GameObject dataObj = GlobalObjectUtilities.DataObject;
			if(appModeId == 0)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;	
				if(SafariXmlParser.Instance == null)
				{
					dataObj.AddComponent<SafariXmlParser>();
				}
			}
			else if (appModeId == 1)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
				if(SafariXmlParser.Instance == null)
				{
					dataObj.AddComponent<SafariXmlParser>();
				}
			}
			else if (appModeId == 2)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
				if(ImageTargetXmlParser.Instance == null)
				{
					dataObj.AddComponent<ImageTargetXmlParserEx>();
				}
				if(SafariXmlParser.Instance == null)
				{
					dataObj.AddComponent<SafariXmlParser>();
				}
			}
			else
			{
				// Any other id leaves appRunMode as it was and adds no parser.
				Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
			}

			// Started by name on every path, including the unexpected-id path.
			StartCoroutine("StartGartaLin", "GartaLin");
		}

		#endregion
	}

	/// <summary>
	/// Builds the selectable item list in Normal mode. In the AR modes its game object is destroyed
	/// during Awake.
	/// </summary>
	public class ItemGeneratorEx : ItemGenerator
	{
		#region Unity Built-in Functions

		/// <summary>
		/// In Normal mode, caches the view camera, the table offset and the bottom background
		/// panel, and hooks TweenPositionOnFinished to the offset tween before PostAwake starts.
		/// </summary>
		protected override void Awake()
		{
			Debug.LogWarning("ItemGeneratorEx.Awake()");

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// Name of the atlas bundle that PostAwake downloads.
				atlasName = "Texture_Safari";

				viewCameraT = transform.FindChild("UIRoot/View Camera");
				// Keeps the camera's starting local y.
				viewCameraPosY = viewCameraT.localPosition.y;
				uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();

				offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;
				bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;

				offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
				if(offsetTweenPosition == null)
				{
					Debug.LogError("");
				}
				bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();
				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);

				StartCoroutine("PostAwake");

				IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// DestroyImmediate removes the object within this frame, so later lookups in the
				// same frame do not find it.
				DestroyImmediate(gameObject);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				DestroyImmediate(gameObject);
			}
			else
			{
				Debug.LogError("");
			}
		}

		/// <summary>
		/// Hides the list view until the player is ready. It waits for the player handler, the
		/// Safari XML data and the asset-bundle list, loads the atlas, and then shows the view
		/// again.
		/// </summary>
		protected override IEnumerator PostAwake()
		{
			PlayerHandler playerHandler = null;
			while(playerHandler == null)
			{
				yield return null;
				// Retries the lookup once per frame until the player object has a PlayerHandler.
				playerHandler = GartaLin.GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			}

			// Turns off the view camera and background panel while the player is still setting up.
			if(playerHandler.PostAwakeDone == false)
			{
				((Camera)viewCameraT.GetComponent("Camera")).enabled = false;
				bgPanelObj.SetActive(false);
			}

			while(!SafariXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}

			// Takes the parsed Safari entries that the base generator builds items from.
			xmlDataList = SafariXmlParser.Instance.DataList;

			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				while(!AssetBundleXmlParser.ParsingDone)
				{
					yield return null;
				}
				Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");

				if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
				{
					// Downloads the atlas bundle with LoadListener as the callback, passing this
					// object's instance id.
					yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName, LoadListener, gameObject.GetInstanceID()));
				}
			}

			while(playerHandler.PostAwakeDone == false)
			{
				yield return null;
			}

			((Camera)viewCameraT.GetComponent("Camera")).enabled = true;
			bgPanelObj.SetActive(true);

			// Asks the NGUI table to lay out its children again and sends a press to the draggable
			// camera after the view is shown.
			offsetObj.GetComponent<UITable>().repositionNow = true;
			uiDraggableCamera.Press(true);

			yield return null;

			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
		}

		#endregion
		#region Custom Functions

		#endregion
	}

	/// <summary>
	/// Fills the details box with the selected animal's localized name, its grades and its size
	/// picture.
	/// </summary>
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		#region Unity Built-in Functions

		protected override void Awake()
		{
			base.Awake();
		}

		void OnEnable()
		{
		}

		void OnDisable()
		{
		}

		protected override void Start()
		{
			base.Start();
		}

		void Update()
		{
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		#endregion
		#region Custom Functions

		/// <summary>
		/// Turns the item id into the animal name, then looks that name up in the language table.
		/// </summary>
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(SafariXmlParser.GetName(itemId));
		}

		/// <summary>
		/// Sprite names are built from the data, e.g. an attackPoint of 3 gives "grade3". The size
		/// sprite uses the animal name as its sprite name in the Size_Safari atlas.
		/// </summary>
		protected override void SetDetailsInfo(int itemId)
		{
			Debug.LogWarning("GartaLinSafari.DetailsBoxHandlerEx.SetDetailsInfo(), itemId:" + itemId);

			string name = SafariXmlParser.GetName(itemId);
			SafariXmlParser.SafariData animalData = SafariXmlParser.GetData(name);

			powerSprite.spriteName = "grade" + animalData.Features.attackPoint;
			defenseSprite.spriteName = "grade" + animalData.Features.defensePoint;

			string path = "Size/Safari/Size_Safari";
			// Loads the atlas from Resources on each call.
			UIAtlas atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
			sizeSprite.atlas = atlas;
			sizeSprite.spriteName = name;
		}


		#endregion
	}

	/// <summary>
	/// In Normal mode, creates the details box under the left panel, places it at (140, 75) and
	/// hides it. In the AR modes it removes the panel.
	/// </summary>
	public class LeftPanelHandlerEx : LeftPanelHandler
	{
		#region Unity Built-in Functions

		protected override void Awake()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
				detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();
				detailsBoxObj.transform.localPosition = new Vector3(140.0f, 75.0f, 0.0f);
				// turn off
				detailsBoxObj.SetActive(false);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// Destroy is deferred to the end of the frame, unlike the DestroyImmediate used by
				// ItemGeneratorEx.
				Destroy(gameObject);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				Destroy(gameObject);
			}
			else
			{
				Debug.LogError("");
			}
		}

		#endregion
		#region Custom Functions

		#endregion
	}

	/// <summary>
	/// Shows the eat, attack and roar buttons only when the current model has the matching
	/// animation clip.
	/// </summary>
	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		#region Unity Built-in Functions

		protected override void Update()
		{
			base.Update();
		}

		#endregion
		#region Custom Functions

		/// <summary>
		/// Runs the base handling first, then reads the clip list from the ObjectStatusHandler on
		/// the player's child that has the same name as the player transform.
		/// </summary>
		protected override void OnItemSelected(int itemId)
		{
			base.OnItemSelected(itemId);
			Debug.LogWarning("GartaLinSafari.RightButtonsHandler.OnSceneChanged(), itemId:" + itemId);

			Transform tempT = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
			List<string> animNameList = tempT.FindChild(tempT.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			if(Debug.isDebugBuild)
			{
				Debug.Log("animNameList.Count:" + animNameList.Count);
				for(int i=0; i<animNameList.Count; i++)
				{
				}
			}

			// Each button is set both ways, so buttons from a previous animal are hidden again.
			if(animNameList.Contains(ObjectStatusHandler.Eat))
			{
				eatButtonObj.SetActive(true);
			}
			else
			{
				eatButtonObj.SetActive(false);
			}

			if(animNameList.Contains(ObjectStatusHandler.Attack01))
			{
				attackButtonObj.SetActive(true);
			}
			else
			{
				attackButtonObj.SetActive(false);
			}

			if(animNameList.Contains(ObjectStatusHandler.Roar))
			{
				roarButtonObj.SetActive(true);
			}
			else
			{
				roarButtonObj.SetActive(false);
			}
		}

		/// <summary>
		/// Applies the same button checks when an AR target is found, using the player transform at
		/// that moment.
		/// </summary>
		override public void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);

			Transform tempT = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform; 
			Debug.LogWarning("t.name:" + tempT.name);

			List<string> animNameList = tempT.FindChild(tempT.name).GetComponent<ObjectStatusHandler>().AnimNameList;
			if(Debug.isDebugBuild)
			{
				Debug.Log("animNameList.Count:" + animNameList.Count);
				for(int i=0; i<animNameList.Count; i++)
				{
				}
			}

			if(animNameList.Contains(ObjectStatusHandler.Eat))
			{
				eatButtonObj.SetActive(true);
			}
			else
			{
				eatButtonObj.SetActive(false);
			}

			if(animNameList.Contains(ObjectStatusHandler.Attack01))
			{
				attackButtonObj.SetActive(true);
			}
			else
			{
				attackButtonObj.SetActive(false);
			}

			if(animNameList.Contains(ObjectStatusHandler.Roar))
			{
				roarButtonObj.SetActive(true);
			}
			else
			{
				roarButtonObj.SetActive(false);
			}
		}
		#endregion
	}

	/// <summary>
	/// Shows the jigsaw and flash toggles only in the two AR modes and hides them in Normal mode.
	/// </summary>
	public class ToolBoxHandlerEx : ToolBoxHandler
	{
		#region Unity Built-in Functions

		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void OnEnable()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				jigsawModeToggleObj.SetActive(false);
				flashToggleObj.SetActive(false);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				jigsawModeToggleObj.SetActive(true);
				flashToggleObj.SetActive(true);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				jigsawModeToggleObj.SetActive(true);
				flashToggleObj.SetActive(true);
			}
			else
			{
				Debug.LogError("");
			}

			// Started by name after the toggles are set, on every enable.
			StartCoroutine("PostOnEnable");
		}
		#endregion
		#region Custom Functions

		#endregion
	}

	/// <summary>
	/// Creates the right-hand buttons and wires the panel to the events that fit the run mode.
	/// </summary>
	public class RightPanelHandlerEx : RightPanelHandler
	{
		#region Unity Built-in Functions
		
		protected override void Awake()
		{
			Debug.LogWarning("SafariApp.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);

			// The buttons start hidden and are shown later by the selection or tracking handlers.
			rightButtonsObj = UIUtilities.UICreation(gameObject,"BaseApp/RightButtons");
			rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
			rightButtonsObj.SetActive(false);

			GlobalObjectUtilities.ToolBoxObj.SetActive(true);

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// In Normal mode the panel reacts to item selection from the list.
				ItemGenerator.OnItemSelected += OnItemSelected;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode || 
			        GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				// In the AR modes it reacts to targets being found and lost instead.
				BaseTargetHandler.OnTrackingFound += OnTrackingFound;
				BaseTargetHandler.OnTrackingLost += OnTrackingLost;
			}
			else
			{
			}

			// View-mode and jigsaw-mode events are subscribed in every mode.
			ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
			ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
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
		#endregion
		#region Custom Functions

		override protected void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
		}

		/// <summary>
		/// Waits a frame, then replaces the button handler with a new one and shows the buttons
		/// only when neither observe-view nor jigsaw mode is on.
		/// </summary>
		override protected IEnumerator PostOnTrackingFound(GameObject obj)
		{
			yield return null;

			RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
			if(buttonsHandler != null)
			{
				// DestroyImmediate makes sure the AddComponent below creates a fresh handler
				// rather than working alongside the old one in the same frame.
				DestroyImmediate(buttonsHandler);
			}
			buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();

			if(!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode)
			{
				rightButtonsObj.SetActive(true);
				buttonsHandler.OnTrackingFound(obj);
			}
		}
		#endregion
	}

	/// <summary>
	/// App root for Safari: sets fog by mode and builds the Vuforia setup for the AR modes.
	/// </summary>
	public class SafariAppHandler : GartaLinHandler
	{
		#region Unity Built-in Functions

		protected override void Awake()
		{
			base.Awake();

			// Fog is turned off first, so every mode other than Normal runs without fog; Normal
			// turns it back on with density 0.003.
			RenderSettings.fog = false;
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				RenderSettings.fogDensity = 0.003f;
				RenderSettings.fog = true;
			}
		}

		/// <summary>
		/// For each AR mode, adds a screenshot component and instantiates the matching Vuforia
		/// prefab, which is registered as Vuforia_Root. Normal mode adds nothing.
		/// </summary>
		protected override IEnumerator PostAwake()
		{
			if(Debug.isDebugBuild)
			{
				// Only debug builds wait here for the language table to reach its last phase (3).
				while(LanguageXmlParser.ParsingPhase != 3)
				{
					yield return null;
				}
			}

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				gameObject.AddComponent<GartaLin.ScreenShotEx>();

				GameObject obj = UIUtilities.UICreation(gameObject, "SafariApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
				obj.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = obj;

					// In marker and image modes the UI root is moved to y = 1000; the user-defined
					// mode leaves it in place.
					GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				gameObject.AddComponent<GartaLin.ScreenShotEx>();

				GameObject obj = UIUtilities.UICreation(gameObject, "SafariApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
				obj.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = obj;

					GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				gameObject.AddComponent<GartaLin.ScreenShotEx>();

				GameObject obj = UIUtilities.UICreation(gameObject, "SafariApp/Vuforia/UserDefinedTargets/Vuforia_UserDefinedTargets");
				obj.name = "Vuforia_UserDefinedTargets";
				GartaLinUtilities.Vuforia_Root = obj;
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}

			yield return null;
		}
		#endregion
		#region Custom Functions

		#endregion
	}

	/// <summary>
	/// Controls one animal's animations. Start applies that animal's speeds from the Safari XML,
	/// and each one-shot Play coroutine cross-fades a clip, waits until it stops, then restores
	/// looping.
	/// </summary>
	public class SafariStatusHandler : ObjectStatusHandler
	{
		#region Unity Built-in Functions
		protected override void StopAllCoroutine()
		{
			base.StopAllCoroutine();
		}
		
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
		}
		
		/// <summary>
		/// With int arguments, Random.Range excludes the maximum, so each wait lasts 5 to 14 whole
		/// seconds before an idle clip is replayed.
		/// </summary>
		IEnumerator CheckCurrentAnimation()
		{
			while(true)
			{
				float randomTime = UnityEngine.Random.Range(5, 15);
				yield return new WaitForSeconds(randomTime);
				if(_animation.IsPlaying("idle_01"))
				{
					PlayIdle();
				}
				else if(_animation.IsPlaying("idle_02"))
				{
					PlayIdle();
				}
				else if(_animation.IsPlaying("idle_03"))
				{
					PlayIdle();
				}
			}
		}
		
		protected override void Start()
		{
			base.Start();

			// Finds the first entry whose Name equals this game object's name and takes its
			// animation speeds.
			List<BaseXmlParser._XmlData> dataList = SafariXmlParser.Instance.DataList;
			SafariXmlParser.AnimationSpeed animSpeed = null;
			for(int i=0; i<dataList.Count; i++)
			{
				if(dataList[i].Name == gameObject.name)
				{
					animSpeed = ((SafariXmlParser.SafariData)dataList[i]).AniSpeed;
					break;
				}
			}

			if(animSpeed == null)
			{
				Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:" + gameObject.name);
			}

			// The animation indexer gives null for a missing clip, so each speed is set only for
			// clips the model has.
			if(_animation[Roar] == null)
			{
				Debug.LogWarning("This GameObject(" + gameObject.name + ") has not Roar animation");
			}
			else
			{
				_animation[Roar].speed = animSpeed.Roar;
			}
			if(_animation[Walk] == null)
			{
				Debug.LogWarning("This GameObject(" + gameObject.name + ") has not Walk animation");
			}
			else
			{
				_animation[Walk].speed = animSpeed.Walk;
			}
			if(_animation[RunFast] == null)
			{
				Debug.LogWarning("This GameObject(" + gameObject.name + ") has not RunFast animation");
			}
			else
			{
				_animation[RunFast].speed = animSpeed.RunFast;
			}
		}
		
		protected override void Update()
		{
			base.Update();
		}
		#endregion
		#region Custom Functions
		
		protected override void PlayIdle(int index = 0)
		{
			base.PlayIdle(index);
		}

		protected override void AddPlayIdle(int index = 0)
		{
			base.AddPlayIdle(index);
		}

		protected override void PlayWalk()
		{
			base.PlayWalk();
		}

		/// <summary>
		/// Loops the walk-back clip and keeps the coroutine alive while status stays WalkBack, so
		/// it ends only when status is changed elsewhere.
		/// </summary>
		protected override IEnumerator PlayWalkBack()
		{
			AnimationClip clip = _animation.GetClip(WalkBack);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Loop;
			}
			else
			{
				Debug.LogError("There is no " + name + " Animation!!!!!!!!!!!!!");
			}
			
			while(status == ObjectStatus.WalkBack)
			{
				yield return null;
			}
		}
		
		protected override void PlayRun()
		{
			base.PlayRun();
		}

		protected override void PlayFlying(int index = 0)
		{
			Debug.LogError("");
		}

		protected override IEnumerator PlayFlyStart()
		{
			Debug.LogError("");
			yield return null;
		}
		
		protected override void AddPlayFlying(int index = 0)
		{
			Debug.LogError("");
		}
		
		protected override IEnumerator PlayFlyEnd()
		{
			Debug.LogError("");
			yield return null;
		}

		/// <summary>
		/// Plays the roar clip once together with roarAudioClip, stops the audio when the clip
		/// ends, and sets the wrap mode back to Loop.
		/// </summary>
		protected override IEnumerator PlayRoar()
		{
			AnimationClip clip = _animation.GetClip(Roar);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(gameObject.name + " has no " + Roar + " Animation!!!!!!!!!!!!!");
			}

			audioSource.clip = roarAudioClip;
			audioSource.Play();
			
			while(_animation.IsPlaying(Roar))
			{
				yield return null;
			}
			
			audioSource.Stop();
			_animation.wrapMode = WrapMode.Loop;
		}
		
		/// <summary>
		/// An index outside 1 to 3 is replaced by a random one; Range(1, 4) returns 1, 2 or 3. For
		/// example, index 0 might become 2, which gives "attack_02", while 3 uses Attack03.
		/// </summary>
		protected override IEnumerator PlayAttack(int index = 0)
		{
			if(index < 1 || index > 3)
			{
				index = UnityEngine.Random.Range(1, 4);
			}
			
			string clipName = GartaLin.ObjectStatusHandler.Attack01;
			if(index == 1 || index == 2)
			{
				clipName = "attack_0" + index;
			}
			else if(index == 3)
			{
				clipName = GartaLin.ObjectStatusHandler.Attack03;
			}
			else
			{
				Debug.LogError("");
			}
			
			AnimationClip clip = _animation.GetClip(clipName);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(gameObject.name + " has no " + clipName + " Animation!!!!!!!!!!!!!");
			}
			
			// A Once clip stops playing at its end, which ends this wait.
			while(_animation.IsPlaying(clipName))
			{
				yield return null;
			}
			_animation.wrapMode = WrapMode.Loop;
		}
		
		/// <summary>
		/// Same one-shot pattern as PlayRoar, without audio.
		/// </summary>
		protected override IEnumerator PlayInjured()
		{
			AnimationClip clip = _animation.GetClip(Injured);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError("There is no " + name + " Animation!!!!!!!!!!!!!");
			}
			
			while(_animation.IsPlaying(Injured))
			{
				yield return null;
			}
			_animation.wrapMode = WrapMode.Loop;
		}
		
		/// <summary>
		/// Same one-shot pattern; after the clip ends, looping is restored.
		/// </summary>
		protected override IEnumerator PlayDeath()
		{
			AnimationClip clip = _animation.GetClip(Death);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError("There is no " + name + " Animation!!!!!!!!!!!!!");
			}
			
			while(_animation.IsPlaying(Death))
			{
				yield return null;
			}
			_animation.wrapMode = WrapMode.Loop;
		}

		protected override void AddPlaySleep()
		{
			base.AddPlaySleep();
		}

		protected override void PlaySleep()
		{
			base.PlaySleep();
		}
		
		/// <summary>
		/// Same one-shot pattern for the eat clip.
		/// </summary>
		protected override IEnumerator PlayEat()
		{
			AnimationClip clip = _animation.GetClip(Eat);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(name + "has no " + Eat + " Animation!!!!!!!!!!!!!");
			}
			
			while(_animation.IsPlaying(Eat))
			{
				yield return null;
			}
			_animation.wrapMode = WrapMode.Loop;
		}

		#endregion
	}

	/// <summary>
	/// Loads the Safari terrain once the asset-bundle list is parsed: from a local prefab in test
	/// mode, otherwise from the "TerrainSafari" bundle.
	/// </summary>
	public class TerrainHandlerEx : TerrainHandler
	{
		protected override IEnumerator PostAwake()
		{
			while(!AssetBundleXmlParser.ParsingDone)
			{
				yield return null;
			}
			
			if(GartaLinConfig.TestLocalModels)
			{
				terrainObj = UnityEngine.Object.Instantiate(terrainPrefab) as GameObject;
				// The local terrain is parented under this handler's transform.
				terrainObj.transform.parent = transform;
			}
			else
			{
				// Downloads with LoadListener as the callback and 0 as the id, unlike
				// ItemGeneratorEx, which passes its instance id.
				yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainSafari", LoadListener, 0));
			}
		}
	}
}
