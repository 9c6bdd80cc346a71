/*
 * Right-side button handler for the Domestic app. It forwards lifecycle calls to the base class
 * and adds mode checks after item selection and tracking. Selection is expected only in Normal
 * mode and tracking only in the AR marker and image modes. Any other mode logs an error after the
 * base call has already run.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;

	public class RightButtonsHandlerEx : RightButtonsHandler
	{
		protected override void Awake ()
		{
			base.Awake();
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
		protected override void OnItemSelected(int itemId)
		{
			// The base handling runs first in every mode; the checks below only log.
			base.OnItemSelected(itemId);

			Debug.LogWarning("DomesticApp.RightButtonsHandler.OnSceneChanged(), itemId:" + itemId);
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				Debug.LogError(string.Empty);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				Debug.LogError(string.Empty);
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
		}

		public override void OnTrackingFound(GameObject obj)
		{
			// The base handling runs first in every mode, so the mode checks below cannot prevent
			// it.
			base.OnTrackingFound(obj);

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				Debug.LogError(string.Empty);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
		}
	}
}
