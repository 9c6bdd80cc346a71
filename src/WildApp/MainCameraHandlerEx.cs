/*
 * Adds the WildApp orbit camera in a disabled state, centered 7.8 units up, with -25 as the
 * maximum distance and -70 as the minimum.
 */
using UnityEngine;

using GartaLin;

namespace WildApp
{
    public class MainCameraHandlerEx : MainCameraHandler
    {
        protected override void AddOrbitCamera()
        {
            orbitCamera = gameObject.AddComponent<OrbitCameraEx>();
            orbitCamera.enabled = false;
            orbitCamera.center = new Vector3(0, 7.8f, 0);
            orbitCamera.maxDistance = -25;
            orbitCamera.minDistance = -70;
        }
    }
}
