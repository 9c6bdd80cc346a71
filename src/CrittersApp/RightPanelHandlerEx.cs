/*
 * Creates the right-hand buttons, then subscribes to item selection in Normal mode or to tracking
 * found and lost in the AR modes, plus view-mode and jigsaw changes in every mode. Once a model
 * has loaded, PostOnTrackingFound replaces the RightButtonsHandlerEx component with a fresh one.
 * Outside observe and jigsaw modes, it then shows the buttons and passes the tracked object to
 * them.
 */
using UnityEngine;
using System.Collections;

using GartaLin;

namespace CrittersApp
{
	public class RightPanelHandlerEx : RightPanelHandler
	{
		protected override void Awake()
		{
			Debug.LogWarning("Dinosaurs.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);
			
			rightButtonsObj = UIUtilities.UICreation(this.gameObject, "BaseApp/RightButtons");
			rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
			// The buttons stay hidden until a model is selected or tracked.
			rightButtonsObj.SetActive(false);
			
			GlobalObjectUtilities.ToolBoxObj.SetActive(true);
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				ItemGenerator.OnItemSelected += OnItemSelected;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode||
					GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				BaseTargetHandler.OnTrackingFound += this.OnTrackingFound;
				BaseTargetHandler.OnTrackingLost += OnTrackingLost;
			}
			else
			{
			}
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
		protected override void OnTrackingFound(GameObject obj)
		{
			base.OnTrackingFound(obj);
		}

		protected override IEnumerator PostOnTrackingFound(GameObject obj)
		{
			//加载3D模型后
			yield return null;
			RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
			if (buttonsHandler != null)
			{
				// DestroyImmediate removes the old handler at once, so only the newly added
				// component remains on the buttons object.
				DestroyImmediate(buttonsHandler);
			}
			//重新执行所有的Awake(), Start(), OnEnable()
			buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
			
			if (!GlobalObjectUtilities.ObserveViewMode &&
				!GlobalObjectUtilities.JigsawMode)
			{
				rightButtonsObj.SetActive(true);
				buttonsHandler.OnTrackingFound(obj);
			}
		}
	}
}
