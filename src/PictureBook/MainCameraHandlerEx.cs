/*
 * Sets up the main camera for the chosen picture-book category. After base.Awake, Awake picks a
 * skybox in Normal mode. AddOrbitCamera adds a disabled OrbitCameraEx with a per-category orbit
 * center and distance limits. InitTransform places and tilts the camera and sets its field of
 * view. All three methods read the static PictureBookConfig.Category, so the category must already
 * be set when this camera comes into being.
 */
using UnityEngine;
using GartaLin;
using QCARUnityIntegration;

namespace PictureBook
{
	public class MainCameraHandlerEx : MainCameraHandler
	{
		#region FIELDS_PROPERTIES
		/// <summary>
		/// The skybox materials are assigned in the inspector: sunny2Skybox is used for every land
		/// and air category, underwaterSkybox for Sealife and spaceSkybox for Planets.
		/// </summary>
		public Material sunny2Skybox;
		public Material underwaterSkybox;
		public Material spaceSkybox;	
		#endregion
		
		
		#region LIFECYCLE_EVENT
		
		/// <summary>
		/// base.Awake runs first. The skybox is only changed in Normal mode, so AR modes keep
		/// whatever material the Skybox already has.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs)
				{
					// Needs a Skybox component on this same object.
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles)
				{
					GetComponent<Skybox>().material = sunny2Skybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
				{
					GetComponent<Skybox>().material = underwaterSkybox;
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
				{
					GetComponent<Skybox>().material = spaceSkybox;
				}
				else
				{
					// Reached for None or All; this logs an empty error and leaves the skybox
					// unchanged.
					Debug.LogError(string.Empty);
				}			
			}
		}
		
		#endregion
		
		
		
		#region FUNCTIONS
		
		/// <summary>
		/// The orbit camera is added at run time instead of being placed in the scene, so its
		/// settings can depend on the category. In every branch both distance limits are negative,
		/// with maxDistance the one nearer zero; Dinosaurs, for example, uses -20 and -70, and
		/// Insects uses -2 and -10. Planets sets nothing, so OrbitCameraEx keeps its own defaults.
		/// </summary>
		protected override void AddOrbitCamera()
		{
			orbitCamera = gameObject.AddComponent<OrbitCameraEx>();
			// It is added disabled, so it does not move the camera until something turns it on.
			orbitCamera.enabled = false;
			
			if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs)
			{
				// Only the y of the orbit center changes between categories. It goes from 7.8 for
				// the large land animals down to 0.24 for insects and beetles.
				orbitCamera.center = new Vector3(0, 7.8f, 0);
				orbitCamera.maxDistance = -20;
				orbitCamera.minDistance = -70;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari)
			{
				orbitCamera.center = new Vector3(0, 6.5f, 0);
				orbitCamera.maxDistance = -15;
				orbitCamera.minDistance = -60;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
			{
				orbitCamera.center = new Vector3(0, 7.8f, 0);
				orbitCamera.maxDistance = -25;
				orbitCamera.minDistance = -70;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds)
			{
				// Birds orbit closer than the large land categories, between -10 and -25.
				orbitCamera.center = new Vector3(0, 2.03f, 0);
				orbitCamera.maxDistance = -10;
				orbitCamera.minDistance = -25;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters)
			{
				orbitCamera.center = new Vector3(0, 0.97f, 0);
				orbitCamera.maxDistance = -10;
				orbitCamera.minDistance = -20;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild)
			{
				orbitCamera.center = new Vector3(0, 5.6f, 0);
				orbitCamera.maxDistance = -25;
				orbitCamera.minDistance = -70;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects)
			{
				orbitCamera.center = new Vector3(0, 0.24f, 0);
				orbitCamera.maxDistance = -2;
				orbitCamera.minDistance = -10;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles)
			{
				orbitCamera.center = new Vector3(0, 0.24f, 0);
				orbitCamera.maxDistance = -2;
				orbitCamera.minDistance = -10;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
			{
				// Sealife has a narrower distance range, from -8 to -30, to go with its nearer
				// starting position.
				orbitCamera.center = new Vector3(0, 4.82f, 0);
				orbitCamera.maxDistance = -8;
				orbitCamera.minDistance = -30;
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
			{
				 
			}
			else
			{
				// None and All reach here; the component stays added and disabled with its default
				// values.
				Debug.LogError(string.Empty); 
			}
		}
		
		/// <summary>
		/// This method only changes the transform in Normal mode. Every category that is set gets
		/// the same 3-degree downward tilt. Position and field of view scale with the subject: the
		/// large categories start at (0, 15, -100) with a field of view of 20, while Insects and
		/// Beetles start at (0, 1.5, -14) with a narrower 15.
		/// </summary>
		protected override void InitTransform()
		{
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs)
				{
					transform.localPosition = new Vector3(0, 15, -100);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari)
				{
					transform.localPosition = new Vector3(0, 15, -100);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
				{
					transform.localPosition = new Vector3(0, 15, -100);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds)
				{
					// Birds and Critters sit between these extremes: Birds at (0, 7.5, -67.7) and
					// Critters at (0, 1.6, -18.2), both with a field of view of 20.
					transform.localPosition = new Vector3(0, 7.5f, -67.7f);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters)
				{
					transform.localPosition = new Vector3(0, 1.6f, -18.2f);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild)
				{
					transform.localPosition = new Vector3(0, 15, -100);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects)
				{
					transform.localPosition = new Vector3(0, 1.5f, -14);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 15; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles)
				{
					transform.localPosition = new Vector3(0, 1.5f, -14);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 15; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
				{
					transform.localPosition = new Vector3(0, 8.76f, -50);
					transform.localEulerAngles = new Vector3(3, 0, 0);
					GetComponent<Camera>().fieldOfView = 20; 
				}
				else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
				{
					
				}
				else
				{
					// Planets has an empty branch above and keeps the scene's transform; only None
					// and All get here.
					Debug.LogError(string.Empty);
				}
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				
			}
			else
			{
				// The three AR modes deliberately do nothing, because their camera placement comes
				// from elsewhere; only an unknown mode is logged.
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
		}
		
		#endregion
	}
}
