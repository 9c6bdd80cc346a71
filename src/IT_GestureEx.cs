/*
 * Adds two static events to the gesture class: one relays a circle gesture count, and the other
 * announces when user interaction is disabled or enabled. Setting DisableUserInteraction to true
 * raises the event at once. Setting it to false raises the event after half a second, through a
 * coroutine on the singleton instance, and only if interaction is still enabled by then.
 */
using UnityEngine;
using System.Collections;
 
[RequireComponent(typeof(CircleGestureDetector))]
public class IT_GestureEx : IT_Gesture
{
    #region Circle
    public delegate void CircleGestureHandler (int gestureCount);
    public static event CircleGestureHandler onCircleGestureE;
    /// <summary>
    /// Raises onCircleGestureE. It does nothing when there are no subscribers.
    /// </summary>
    public static void CircleGesture(int gestureCount)
    {
        if(onCircleGestureE != null)
            onCircleGestureE(gestureCount);
    }
    #endregion
    
    #region DisableUserInteraction
    public delegate void DisabledUserInteractionHandler (bool disabled);
    public static event DisabledUserInteractionHandler OnDisabledUserInteractionE; 
    private static bool disableUserInteraction = false;
    public static bool DisableUserInteraction {
        set {
            // Repeated values are ignored, so subscribers are told only about real changes.
            if(disableUserInteraction != value)
            {
                disableUserInteraction = value;
                
                // Disabling notifies at once. Enabling is handed to the instance because a
                // coroutine needs a MonoBehaviour, which requires instance to be an IT_GestureEx.
                if(disableUserInteraction){
                    if( OnDisabledUserInteractionE != null )
                      OnDisabledUserInteractionE( disableUserInteraction );
                }
                else
                {
                    ((IT_GestureEx)IT_GestureEx.instance).EnabledUserInteractionE();
                }
            }
            else
            {
                Debug.Log("Ignore DisableUserInteraction, disableUserInteraction:" + disableUserInteraction + ", value:" + value);
            }
        }
    }
    private void EnabledUserInteractionE(){
        StartCoroutine("DelayedEnabledUserInteractionE");
    }
    private IEnumerator DelayedEnabledUserInteractionE(){
        yield return new WaitForSeconds(0.5f);
        if( OnDisabledUserInteractionE != null ){
            // Rechecks after the delay so that a disable during the wait cancels the enable
            // notice. For example, false at 0 s and then true at 0.3 s sends true at 0.3 s and
            // nothing at 0.5 s.
            if(disableUserInteraction) yield break;
            OnDisabledUserInteractionE( disableUserInteraction );
        }
    }
    #endregion
}
