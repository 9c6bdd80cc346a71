using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace SolarSystem
{
	/// <summary>
	/// Sits on the solar system model. It gathers the model's viewpoint cameras, one for each entry of
	/// the planet list (the whole system first), found by the entry's name ("EarthCamera" for "Earth").
	/// They only mark where PlayerHandlerEx flies the main camera to, so they are switched off.
	/// </summary>
	public class PlanetarySystemHandler : MonoBehaviour
	{
		public List<Camera> CameraList = new List<Camera>();
		
		/// <summary>
		/// The camera that views the whole system, the one of the "SolarSystem" entry.
		/// </summary>
		public Camera SolarSystemCamera;
		
		/// <summary>
		/// True from the model's first frame on, once the cameras are gathered.
		/// </summary>
		public bool IsReady { get; private set; }
		
		private void Start()
		{
			Camera[] cameras = GetComponentsInChildren<Camera>(true);
			
			foreach(BaseXmlParser._XmlData data in SolarSystemXmlParser.Instance.DataList)
			{
				foreach(Camera cam in cameras)
				{
					if(cam.name == data.Name + "Camera")
					{
						cam.enabled = false;
						CameraList.Add(cam);
						
						if(data.FrameMarkerID == SolarSystemXmlParser.PlanetarySystemFrameMarkerID)
						{
							SolarSystemCamera = cam;
						}
					}
				}
			}
			
			IsReady = true;
		}
	}
}
