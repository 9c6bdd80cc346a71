using UnityEngine;
using GartaLin;

namespace SolarSystem
{
	/// <summary>
	/// Sits on each planet and satellite of the solar system model, whose parent is its orbit object
	/// ("EarthOrbit"), centred on what the body goes round. Each frame the orbit turns the body (and a
	/// planet's camera) round, and the body turns about its own axis: BaseR degrees a second for one
	/// day, so a body whose data gives 365 days goes BaseR / 365 degrees a second, a planet's times its
	/// AdjustRevolution / AdjustRotation.
	/// </summary>
	public class PlanetRotationEx : MonoBehaviour
	{
		/// <summary>
		/// 2000 while the whole system is viewed, SolarSystemXmlParser.BaseRotation for one planet.
		/// </summary>
		public float BaseR;
		
		// Degrees a second for BaseR 1.
		private float revolutionSpeed;
		private float rotationSpeed;
		
		private void Start()
		{
			foreach(BaseXmlParser._XmlData data in SolarSystemXmlParser.Instance.DataList)
			{
				if(data.FrameMarkerID == SolarSystemXmlParser.PlanetarySystemFrameMarkerID)
				{
					continue;
				}
				
				if(data.Name == name)
				{
					revolutionSpeed = SolarSystemXmlParser.GetAdjustRevolution(name) / SolarSystemXmlParser.GetRevolution(name);
					rotationSpeed = SolarSystemXmlParser.GetAdjustRotation(name) / SolarSystemXmlParser.GetRotation(name);
				}
				
				// A satellite is not in the planet list but in its planet's Satellites.
				foreach(SolarSystemXmlParser.SatelliteData satellite in SolarSystemXmlParser.GetSatellites(data.FrameMarkerID))
				{
					if(satellite.Name == name)
					{
						revolutionSpeed = 1 / satellite.Revolution;
						rotationSpeed = 1 / satellite.Rotation;
					}
				}
			}
		}
		
		private void Update()
		{
			transform.parent.Rotate(0, BaseR * revolutionSpeed * Time.deltaTime, 0);
			transform.Rotate(0, BaseR * rotationSpeed * Time.deltaTime, 0);
		}
	}
}
