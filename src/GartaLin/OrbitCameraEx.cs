using UnityEngine;

namespace GartaLin {
/// <summary>
/// Orbit camera whose pose at enable is restored on disable, with zoom limited to
/// minDistance..maxDistance.
/// </summary>
public class OrbitCameraEx: OrbitCam {

	protected bool ignore = false;
	protected bool disabledUserInteraction = false;

	protected Vector3 orgPosition;
	protected Quaternion orgRotation;

	public float minDistance = -15f;
	public float maxDistance = -3f;

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		orbitSpeedModifier = 0.3f;
		zoomSpeedModifier = 20f;
		rotateSpeedModifier = 1.5f;

		IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
	}
		
	/// <summary>
	/// Enable this instance.
	/// </summary>
	protected override void OnEnable()
	{
		orgPosition = transform.position;
		orgRotation = transform.rotation;

		// dist is seeded from the world z. For example, z = -100 with the range -90..-30 is
		// clamped to -90 on the first Update.
		dist = transform.position.z;

		IT_Gesture.onDraggingE += OnDragging;
		IT_Gesture.onRotateE += OnRotate;
		IT_Gesture.onPinchE += OnPinch;

		ignore = false;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		transform.position = orgPosition;
		transform.rotation = orgRotation;
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
		
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		// A press whose ray from the UI camera hits any collider blocks drag, rotate and pinch
		// until the button is released.
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = GartaLinUtilities.UICameraObj.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				ignore = true;
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			ignore = false;
		}

		// zoomSpeed is scaled by 0.01 per second, and dist is clamped after every step.
		dist += Time.deltaTime * zoomSpeed * 0.01f;
		dist = Mathf.Clamp(dist, minDistance, maxDistance);

		// set the position of the anchor
		transform.position = center;

		// Do orbit
		transform.rotation *= Quaternion.Euler(-orbitSpeed.y, orbitSpeed.x, rotateSpeed);
		// zoom: the offset is taken along the freshly rotated local z, so the camera sits dist
		// units from center along its view axis, with or without a parent.
		transform.position = transform.TransformPoint(new Vector3(0, 0, dist));

		// This is per-frame damping. At 60 fps, orbit speed keeps 1 - 3/60 = 95 % per frame, and
		// rotate and zoom keep about 93 %.
		orbitSpeed *= 1f - Time.deltaTime * 3f;

		rotateSpeed *= 1f - Time.deltaTime * 4f;

		zoomSpeed *= 1f - Time.deltaTime * 4f;
		//zoom out by scroll wheel
		zoomSpeed += Input.GetAxis("Mouse ScrollWheel") * 500f * zoomSpeedModifier;
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	protected override void OnGUI()
	{
	}
		
	protected override void OnDestroy() {
		base.OnDestroy();

		IT_GestureEx.OnDisabledUserInteractionE -= OnDisabledUserInteractionE;
	}

	private void OnDisabledUserInteractionE(bool disabled) {
		disabledUserInteraction = disabled;
	}

	protected override void OnDragging(DragInfo dragInfo) {
		if (! ignore && ! disabledUserInteraction) {
			// Dividing by the DPI factor makes equal physical drag distances orbit equally on
			// different screens.
			orbitSpeed = dragInfo.delta * orbitSpeedModifier / IT_Gesture.GetDPIFactor();
		}
	}

	protected override void OnRotate(RotateInfo rinfo) {
		if (! ignore && ! disabledUserInteraction) {
			//cool camera movements
			rotateSpeed = Mathf.Lerp(rotateSpeed, (rinfo.magnitude * rotateSpeedModifier) / IT_Gesture.GetDPIFactor(),
				0.75f);
		}
	}

	protected override void OnPinch(PinchInfo pinfo) {
		if (! ignore && ! disabledUserInteraction) {
			//cool camera movements
			zoomSpeed -= (pinfo.magnitude * zoomSpeedModifier) / IT_Gesture.GetDPIFactor();
		}
	}
}
}
