/*
 * Sets up the main camera for the current app run mode and switches its orbit control with the
 * view mode. Awake hides the skybox and turns off the HaloSun light in every mode. In Normal mode
 * it then shows the skybox, adds a disabled OrbitCameraEx and places the camera. View-mode events
 * turn the orbit camera and the sun light on and off together.
 */
using UnityEngine;

namespace GartaLin {
public class MainCameraHandler : MonoBehaviour {

	protected GameObject haloSunObj = null;

	/// <summary>
	/// Created only in Normal mode, so each use sits behind a Normal-mode check or a Normal-only
	/// subscription.
	/// </summary>
	protected OrbitCameraEx orbitCamera;

	protected virtual void Awake() {
		GetComponent<Skybox>().enabled = false;
		ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
		// HaloSun must be a child of this camera's parent.
		haloSunObj = transform.parent.FindChild("HaloSun").gameObject;
		haloSunObj.light.enabled = false;
		haloSunObj.transform.localEulerAngles = new Vector3(78f, 168f, 13);
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			GetComponent<Skybox>().enabled = true;
			AddOrbitCamera();
			ItemGenerator.OnItemSelected += OnItemSelected;
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
		} else {
			Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
		}
		// Runs after the orbit camera is added and disabled, so OrbitCameraEx saves this pose as
		// its home when first enabled.
		InitTransform();
	}

	protected virtual void AddOrbitCamera() {
		orbitCamera = gameObject.AddComponent<OrbitCameraEx>();
		orbitCamera.enabled = false;
		orbitCamera.center = new Vector3(0, 7.8f, 0);
		// Negative because OrbitCameraEx puts the camera dist units along its local z from center,
		// here 30 to 90 units behind it.
		orbitCamera.maxDistance = -30; 
		orbitCamera.minDistance = -90;
	}
	protected virtual void InitTransform() {
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			transform.localPosition = new Vector3(0, 15, -100);
			transform.localEulerAngles = new Vector3(3, 0, 0);
			GetComponent<Camera>().fieldOfView = 20;
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
		} else {
			Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
		}
	}

	// Use this for initialization
	protected virtual void Start () {
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	}

	protected virtual void OnDestroy() {
		ToolBoxHandler.OnViewModeChanged -= OnViewModeChanged;
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			ItemGenerator.OnItemSelected -= OnItemSelected;
		}
	}

	protected virtual void OnItemSelected(int itemId) {
		if (GlobalObjectUtilities.ObserveViewMode) {
			if (!orbitCamera.enabled) {
				Debug.LogError(string.Empty);
			}
			// Disabling returns the camera to the pose saved at the last enable, and re-enabling
			// saves it again and resets dist, so each selection restarts the orbit from home.
			orbitCamera.enabled = false;
			orbitCamera.enabled = true;
		}
	}

	protected virtual void OnViewModeChanged(bool observe) {
		Debug.LogWarning("GartaLin.MainCameraHandler.OnViewModeChanged(), observe:" + observe);
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			if (observe) {
				orbitCamera.enabled = true;
				haloSunObj.light.enabled = true;
			} else {
				orbitCamera.enabled = false;
				haloSunObj.light.enabled = false;
			}
		}
	}
}
}
