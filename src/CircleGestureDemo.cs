/*
 * Logs each circle gesture event's count as a warning while this component is enabled.
 */
using UnityEngine;

public class CircleGestureDemo : MonoBehaviour {

	void Start () {
	
	}

	void OnEnable(){
		IT_GestureEx.onCircleGestureE += OnCircleGestureE;
	}

	void OnCircleGestureE(int gestureCount){
		Debug.LogWarning( "OnCircleGestureE(), gestureCount:"+gestureCount);
	}
	
	void OnDisable(){
		// Pairs with OnEnable so that re-enabling the component does not add a second
		// subscription.
		IT_GestureEx.onCircleGestureE -= OnCircleGestureE;
	}
}
