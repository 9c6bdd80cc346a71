/*
 * Sets up the main camera. AddOrbitCamera attaches a disabled OrbitCameraEx centred 0.24 units up.
 * InitTransform positions the camera only in Normal mode and leaves the transform untouched in the
 * three AR modes.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
	public class MainCameraHandlerEx : MainCameraHandler
	{
		
		public MainCameraHandlerEx() : base() 
		{
		
		}

		protected override void AddOrbitCamera()
		{
			orbitCamera = gameObject.AddComponent<OrbitCameraEx>();
			orbitCamera.enabled = false;
			orbitCamera.center = new Vector3(0, 0.24f, 0);
			// Both distance limits are negative, with the minimum of -10 below the maximum of -2.
			orbitCamera.maxDistance = -2;
			orbitCamera.minDistance = -10;
		}

		protected override void InitTransform()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// Places the camera 1.5 units up and 14 back with a 3 degree downward tilt and a
				// narrow 15 degree field of view.
				transform.localPosition = new Vector3(0f, 1.5f, -14f);
				transform.localEulerAngles = new Vector3(3f, 0f, 0f);
				GetComponent<Camera>().fieldOfView = 15f;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
			
		}
	}	
}
