/*
 * Adds a disabled orbit camera centred 7.8 units up, with a distance range of -90 to -25.
 */
using UnityEngine;

namespace DomesticApp
{
	public class MainCameraHandlerEx : GartaLin.MainCameraHandler
	{
		protected override void AddOrbitCamera ()
		{
			orbitCamera = gameObject.AddComponent<GartaLin.OrbitCameraEx> ();
		
			orbitCamera.enabled = false;
			orbitCamera.center = new Vector3 (0.0f, 7.8f, 0.0f);
			orbitCamera.maxDistance = -25f;
			orbitCamera.minDistance = -90f;
		}
	}
}
