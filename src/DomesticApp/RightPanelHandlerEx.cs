/*
 * Sets up the right-hand button panel and subscribes to the events that drive it: item selection
 * in Normal mode, tracking in the two AR modes, and view and jigsaw mode changes in all modes. On
 * each tracking find, PostOnTrackingFound swaps in a new buttons handler. It shows the buttons
 * only outside observe and jigsaw mode.
 */
namespace DomesticApp
{
	using UnityEngine;
	using System.Collections;
	using GartaLin;
	
	public class RightPanelHandlerEx : RightPanelHandler
	{
		protected override void Awake ()
		{
			Debug.LogWarning("DomesticApp.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);

			// The buttons start hidden and are shown from PostOnTrackingFound.
			rightButtonsObj = UIUtilities.UICreation(gameObject, "BaseApp/RightButtons");
			rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
			rightButtonsObj.SetActive(false);

			GlobalObjectUtilities.ToolBoxObj.SetActive(true);

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				ItemGenerator.OnItemSelected += OnItemSelected;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode ||
					GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				// ARUserDefined mode gets neither tracking subscription.
				BaseTargetHandler.OnTrackingFound += OnTrackingFound;
				BaseTargetHandler.OnTrackingLost += OnTrackingLost;
			}
			ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
			ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
		}
		
		protected override void Start ()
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

		protected override void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
		}

		protected override IEnumerator PostOnTrackingFound(GameObject obj)
		{
			// Waits one frame before replacing the handler.
			yield return null;

			RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
			if(buttonsHandler != null)
			{
				// DestroyImmediate removes the old handler at once, so after AddComponent the
				// object holds a single RightButtonsHandlerEx.
				DestroyImmediate(buttonsHandler);
			}
			buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();

			if(GlobalObjectUtilities.ObserveViewMode == false &&
			   GlobalObjectUtilities.JigsawMode == false)
			{
				rightButtonsObj.SetActive(true);
				buttonsHandler.OnTrackingFound(obj);
			}
		}
	}
}
