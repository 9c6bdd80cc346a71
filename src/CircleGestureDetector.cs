using UnityEngine;

/// <summary>
/// Watches the finger (or mouse) while it is down and calls IT_GestureEx.CircleGesture(count) each time the stroke
/// has turned through a full circle; count is the number of circles drawn in that stroke so far.
/// </summary>
public class CircleGestureDetector : MonoBehaviour 
{
	// Movements shorter than this, in pixels, are ignored so that a trembling finger does not turn.
	private const float minSegment = 2.0f;
	
	private bool tracking = false;
	private Vector2 lastPoint;
	private Vector2 lastDirection;
	private float turnedAngle;
	private int gestureCount;
	
	//<!--------------------------------------------------------------------->
	void Update()
	{
		Vector2 point = Input.mousePosition;
		
		if(Input.GetMouseButtonDown(0))
		{
			tracking = true;
			lastPoint = point;
			lastDirection = Vector2.zero;
			turnedAngle = 0;
			gestureCount = 0;
			return;
		}
		
		if(!tracking)
			return;
		
		if(!Input.GetMouseButton(0))
		{
			tracking = false;
			return;
		}
		
		Vector2 direction = point - lastPoint;
		if(direction.magnitude < minSegment)
			return;
		
		lastPoint = point;
		if(lastDirection != Vector2.zero)
		{
			// Signed turn between two strokes of the finger; a circle turns through 360 degrees.
			float cross = lastDirection.x * direction.y - lastDirection.y * direction.x;
			float dot = lastDirection.x * direction.x + lastDirection.y * direction.y;
			turnedAngle += Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
			
			if(Mathf.Abs(turnedAngle) >= 360.0f)
			{
				turnedAngle = 0;
				gestureCount++;
				IT_GestureEx.CircleGesture(gestureCount);
			}
		}
		lastDirection = direction;
	}
}
