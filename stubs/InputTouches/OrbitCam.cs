// Stand-in for InputTouches: OrbitCam, the example camera that orbits a center by drag, rolls by rotate and zooms by pinch.
using UnityEngine;

/// <summary>
/// Each Update puts the camera dist units along its own z axis from center after turning it
/// by the orbit and rotate speeds; the speeds come from the gestures and die away over time.
/// It listens to the gestures while enabled.
/// </summary>
public class OrbitCam : MonoBehaviour
{
	public Vector3 center = Vector3.zero;
	public float dist = -10f;

	public float orbitSpeedModifier = 1f;
	public float zoomSpeedModifier = 1f;
	public float rotateSpeedModifier = 1f;

	protected Vector2 orbitSpeed;
	protected float rotateSpeed;
	protected float zoomSpeed;

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		IT_Gesture.onDraggingE += OnDragging;
		IT_Gesture.onRotateE += OnRotate;
		IT_Gesture.onPinchE += OnPinch;
	}

	protected virtual void OnDisable()
	{
		IT_Gesture.onDraggingE -= OnDragging;
		IT_Gesture.onRotateE -= OnRotate;
		IT_Gesture.onPinchE -= OnPinch;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		dist += Time.deltaTime * zoomSpeed * 0.01f;

		transform.position = center;
		transform.rotation *= Quaternion.Euler(-orbitSpeed.y, orbitSpeed.x, rotateSpeed);
		transform.position = transform.TransformPoint(new Vector3(0, 0, dist));

		orbitSpeed *= 1f - Time.deltaTime * 3f;
		rotateSpeed *= 1f - Time.deltaTime * 4f;
		zoomSpeed *= 1f - Time.deltaTime * 4f;
	}

	protected virtual void OnGUI()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	protected virtual void OnDragging(DragInfo dragInfo)
	{
		orbitSpeed = dragInfo.delta * orbitSpeedModifier / IT_Gesture.GetDPIFactor();
	}

	protected virtual void OnRotate(RotateInfo rinfo)
	{
		rotateSpeed = rinfo.magnitude * rotateSpeedModifier / IT_Gesture.GetDPIFactor();
	}

	protected virtual void OnPinch(PinchInfo pinfo)
	{
		zoomSpeed -= pinfo.magnitude * zoomSpeedModifier / IT_Gesture.GetDPIFactor();
	}
}
