/*
 * Adapts the main camera for the Solar System. The skybox is shown and item selection is followed
 * only in Normal mode, while view-mode changes are followed in every mode. The transform,
 * orbit-camera, Start and Update overrides are empty, so the base camera behaviour they would
 * provide does not run here.
 */
using UnityEngine;
using GartaLin;

namespace SolarSystem
{
    public class MainCameraHandlerEx : MainCameraHandler
    {
        protected override void Awake()
        {
            GetComponent<Skybox>().enabled = false;

            // Subscribed before the mode check, so AR modes also receive view-mode changes.
            ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                GetComponent<Skybox>().enabled = true;

                ItemGenerator.OnItemSelected += OnItemSelected;
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode ||
                    GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode ||
                    GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
            {
            }
            else
            {
                Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
            }
            
            // InitTransform has an empty override below, so this call and the ones in the handlers
            // leave the transform unchanged.
            InitTransform();
        }
        
        protected override void AddOrbitCamera()
        {
        }
        
        protected override void InitTransform()
        {
        }

        protected override void Start()
        {

        }

        protected override void Update()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Acts only while observe view mode is on.
        /// </summary>
        protected override void OnItemSelected(int itemId)
        {
            if(GartaLin.GlobalObjectUtilities.ObserveViewMode)
            {
                InitTransform();
            }
        }
        
        protected override void OnViewModeChanged(bool observe)
        {
            Debug.LogWarning("GartaLin.MainCameraHandler.OnViewModeChanged(), observe:" + observe);
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                if(!observe)
                {
                    InitTransform();
                }
            }
        }
    }
}
