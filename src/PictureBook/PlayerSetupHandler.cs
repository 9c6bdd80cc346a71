/*
 * Sets up the player for a picture-book app by giving the player object a category-specific
 * handler component and fitting its position, scale and CharacterController to that category. In
 * Normal run mode the category comes from PictureBookConfig.Category, and Initialize and Start
 * apply it once. In the AR marker and image modes, OnTrackingFound reads the category from the
 * name of the tracked target's child through PictureBookXmlParser.GetCategory, and it replaces the
 * handler each time a target is found. Item selection, observe view, jigsaw mode and tracking loss
 * then show or hide the on-screen control object and switch controller3D and the
 * CharacterController to match. The jigsaw event is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using GartaLin;

namespace PictureBook
{
    /// <summary>
    /// Overrides the hooks of GartaLin.PlayerSetupHandler. controller3D is not declared here, so it
    /// comes from that base class, and every method below switches it together with
    /// CNControlCameraObj.
    /// </summary>
    public class PlayerSetupHandler : GartaLin.PlayerSetupHandler
    {
        /// <summary>
        /// Base setup runs first, then this class logs the run mode and category and subscribes to
        /// jigsaw toggles.
        /// </summary>
        override protected void Awake()
        {
            base.Awake();
            Debug.LogWarning("PictureBook.PlayerSetupHandler.Awake(), "
                + "GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode
                + ", GartaLinConfig.Category:" + PictureBookConfig.Category);
            // ToolBoxHandler.OnJigsawModeChanged is reached through the type name, so it is a
            // static event. It holds this component until OnDestroy removes the same method with
            // -=, and dropping that removal would leave a destroyed component on the event.
            GartaLin.ToolBoxHandler.OnJigsawModeChanged += this.OnJigsawModeChanged;
        }

        /// <summary>
        /// Only Normal run mode does work here. The AR branches leave the player object without a
        /// category handler, and OnTrackingFound adds one once a target is tracked.
        /// </summary>
        override protected void Initialize()
        {
            // The handler and transform changes go on PlayerObj, while the CharacterController is
            // looked up on this component's own GameObject.
            GameObject playerObj = GartaLin.GartaLinUtilities.PlayerObj;
            if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.Normal)
            {
                // Every category except Planets follows the same pattern of handler, local
                // position, local scale and radius 1.0. Only the scale differs: 10 for Dinosaurs,
                // Safari, Domestic and Wild, 5 for Birds and Sealife, 2 for Critters, and 1 for
                // Insects and Beetles.
                if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs)
                {
                    playerObj.AddComponent<Dinosaurs.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(10, 10, 10);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari)
                {
                    playerObj.AddComponent<SafariApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0);
                    playerObj.transform.localScale = new Vector3(10, 10, 10);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
                {
                    playerObj.AddComponent<DomesticApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(10, 10, 10);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds)
                {
                    playerObj.AddComponent<BirdsApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(5, 5, 5);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters)
                {
                    playerObj.AddComponent<CrittersApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(2, 2, 2);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild)
                {
                    playerObj.AddComponent<WildApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(10, 10, 10);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects)
                {
                    playerObj.AddComponent<InsectsApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(1, 1, 1);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles)
                {
                    playerObj.AddComponent<BeetlesApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 0, 0);
                    playerObj.transform.localScale = new Vector3(1, 1, 1);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
                {
                    // Sealife is placed 3 units up instead of at the origin. OnTrackingFound uses
                    // the same offset and scale for this category.
                    playerObj.AddComponent<SealifeApp.PlayerHandlerEx>();
                    playerObj.transform.localPosition = new Vector3(0, 3, 0);
                    playerObj.transform.localScale = new Vector3(5, 5, 5);
                    this.GetComponent<CharacterController>().radius = 1.0f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
                {
                    // Planets changes neither position nor scale. It turns off the
                    // CharacterController and this component, and Unity stops calling Update on a
                    // disabled MonoBehaviour. OnViewModeChanged and OnJigsawModeChanged later copy
                    // this.enabled back into the CharacterController.
                    playerObj.AddComponent<SolarSystem.PlayerHandlerEx>();
                    this.GetComponent<CharacterController>().enabled = false;
                    this.enabled = false;
                }
                else
                {
                    // A category with no branch gets no handler on PlayerObj.
                    Debug.LogError("");
                }
            }
            else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARMarkerMode)
            {
            }
            else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARImageMode)
            {
            }
            else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARUserDefined)
            {
            }
            else
            {
                Debug.LogError("Unhandled GartaLinConfig.GartaLinAppRunMode:" + GartaLin.GartaLinConfig.appRunMode);
            }
        }

        /// <summary>
        /// After base.Start, this fits the motor and collider for the PictureBook product in Normal
        /// mode. Sealife gets a small floating capsule, and every other category, Planets included,
        /// gets a large capsule with gravity.
        /// </summary>
        override protected void Start()
        {
            base.Start();
            if (GartaLin.GartaLinConfig.Product == GartaLin.GartaLinConfig._Product.PictureBook)
            {
                if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.Normal)
                {
                    if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
                    {
                        // With gravity 0 and maxFallSpeed 0 the player does not sink. The capsule
                        // is centred at y 2 with radius 1 and height 1, and the default yaw is 120
                        // degrees.
                        this.GetComponent<CNControl.CharacterMoterEx>().movement.gravity = 0;
                        this.GetComponent<CNControl.CharacterMoterEx>().movement.maxFallSpeed = 0;
                        this.GetComponent<CharacterController>().center = new Vector3(0, 2, 0);
                        this.GetComponent<CharacterController>().radius = 1.0f;
                        this.GetComponent<CharacterController>().height = 1.0f;
                        // PlayerHandler.LocalEulerYAngles is static. OnViewModeChanged and
                        // OnJigsawModeChanged read it back to reset PlayerObj to this yaw.
                        GartaLin.PlayerHandler.LocalEulerYAngles = 120;
                    }
                    else
                    {
                        // Gravity 10 with maxFallSpeed 20 lets the player fall. The capsule is
                        // centred at y 10.5 with radius 10.56 and height 18.11, and the default
                        // yaw is 210 degrees. The radius set here replaces the 1.0 from Initialize
                        // if Initialize has already run.
                        this.GetComponent<CNControl.CharacterMoterEx>().movement.gravity = 10;
                        this.GetComponent<CNControl.CharacterMoterEx>().movement.maxFallSpeed = 20;
                        this.GetComponent<CharacterController>().center = new Vector3(0, 10.5f, 0);
                        this.GetComponent<CharacterController>().radius = 10.56f;
                        this.GetComponent<CharacterController>().height = 18.11f;
                        GartaLin.PlayerHandler.LocalEulerYAngles = 210;
                    }
                }
                else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARMarkerMode)
                {
                }
                else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARImageMode)
                {
                }
                else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARUserDefined)
                {
                }
                else
                {
                    Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLin.GartaLinConfig.appRunMode);
                }
            }
            else if (GartaLin.GartaLinConfig.Product == GartaLin.GartaLinConfig._Product.SolarSystem)
            {
            }
            else
            {
                Debug.LogError("");
            }
        }

        /// <summary>
        /// Adds nothing to the base class's per-frame work.
        /// </summary>
        override protected void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Removes the handler subscribed in Awake so the static event no longer points at this
        /// component.
        /// </summary>
        override protected void OnDestroy()
        {
            base.OnDestroy();
            GartaLin.ToolBoxHandler.OnJigsawModeChanged -= this.OnJigsawModeChanged;
        }

        /// <summary>
        /// In Normal mode this object is first moved back to its local origin. Planets then returns
        /// with the controls unchanged. Every other category shows the controls and enables
        /// controller3D, unless observe view or jigsaw mode is active. The AR marker and image
        /// modes only log.
        /// </summary>
        override protected void OnItemSelected(int itemId)
        {
            Debug.LogWarning("GartaLin.PlayerSetupHandlerEx.OnItemSelected(), itemId:" + itemId);
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                // The reset comes before the category check, so it applies to Planets as well.
                this.transform.localPosition = Vector3.zero;

                if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
                {
                    return;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
                {
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild
                    || PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
                {

                }

                // In observe or jigsaw mode the controls stay hidden here. OnViewModeChanged or
                // OnJigsawModeChanged decides whether to show them when that mode is left.
                if (GartaLin.GlobalObjectUtilities.ObserveViewMode || GartaLin.GlobalObjectUtilities.JigsawMode)
                {
                    return;
                }
                GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                controller3D.enabled = true;
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                Debug.LogError("");
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                Debug.LogError("");
            }
            else
            {
                Debug.LogError("Unhandled GartaLinConfig.GartaLinAppRunMode:" + GartaLin.GartaLinConfig.appRunMode);
            }
        }

        /// <summary>
        /// The player's yaw is reset to PlayerHandler.LocalEulerYAngles on every change. Entering
        /// observe view hides the controls, turns off the CharacterController and recentres this
        /// object. The early return skips the closing lines, so the CharacterController stays off
        /// until observe view ends.
        /// </summary>
        override protected void OnViewModeChanged(bool observe)
        {
            Debug.LogWarning("PictureBook.PlayerSetupHandler.OnViewModeChanged(), observe:" + observe);
            GartaLin.GartaLinUtilities.PlayerObj.transform.localEulerAngles
                = new Vector3(0, GartaLin.PlayerHandler.LocalEulerYAngles, 0);
            if (observe)
            {
                GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                controller3D.enabled = false;
                this.GetComponent<CharacterController>().enabled = false;
                this.transform.localPosition = Vector3.zero;
                return;
            }

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                // CurrentItemID is read from the ItemGenerator on the item selector object.
                int itemId = GartaLin.GartaLinUtilities.NGUI_ItemSelectorObj
                    .GetComponent<GartaLin.ItemGenerator>().CurrentItemID;
                // -1 means no item is chosen yet, so there is nothing to move; Planets has no
                // movement.
                if (itemId == -1/*default*/ || PictureBookConfig.Category == PictureBookConfig._Category.Planets)
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                    controller3D.enabled = false;
                }
                else
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
            }
            else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                // TopFrontTrackingObj being null means no target is in front, so the controls are
                // hidden. Otherwise the category of that target's child decides. An early return
                // for Planets skips the closing lines, which leaves the CharacterController off
                // from observe view.
                GameObject topFrontObj = GartaLin.GartaLinUtilities.Vuforia_Root
                    .GetComponent<GartaLin.VuforiaSDKHandlerEx>().TopFrontTrackingObj;
                if (topFrontObj != null)
                {
                    GameObject targetChildObj = GartaLin.GartaLinUtilities.Vuforia_Root
                        .GetComponent<GartaLin.BaseTargetHandler>().GetChildOfFoundObj(topFrontObj.name);
                    PictureBookConfig._Category category = PictureBookXmlParser.GetCategory(targetChildObj.name);
                    if (category == PictureBookConfig._Category.Planets)
                    {
                        GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                        controller3D.enabled = false;
                        return;
                    }

                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
                else
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                    controller3D.enabled = false;
                }
            }
            else if (GartaLin.GartaLinConfig.appRunMode == GartaLin.GartaLinConfig.AppRunMode.ARImageMode)
            {
                // Image mode does not look up a category. The controls follow only whether a
                // target is in front.
                if (GartaLin.GartaLinUtilities.Vuforia_Root
                    .GetComponent<GartaLin.VuforiaSDKHandlerEx>().TopFrontTrackingObj != null)
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
                else
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                    controller3D.enabled = false;
                }
            }
            // controller3D follows the controls shown or hidden above; the CharacterController
            // comes back unless this component is off (Planets, which has no movement).
            controller3D.enabled = GartaLin.GartaLinUtilities.CNControlCameraObj.activeSelf;
            // ARUserDefined and any other run mode skip every branch above, so the control object
            // keeps its previous active state and controller3D simply copies it.
            this.GetComponent<CharacterController>().enabled = this.enabled;
        }

        /// <summary>
        /// Works like OnViewModeChanged with two differences. In Normal mode only itemId == -1
        /// hides the controls, so Planets shows them too while its CharacterController stays off
        /// through this.enabled. In marker and image modes with nothing tracked, the controls are
        /// not hidden here.
        /// </summary>
        override protected void OnJigsawModeChanged(bool isJigsaw)
        {
            Debug.LogWarning("PlayerSetupHandlerEx.OnJigsawModeChanged(), isJigsaw:" + isJigsaw);
            GartaLinUtilities.PlayerObj.transform.localEulerAngles
                = new Vector3(0, GartaLin.PlayerHandler.LocalEulerYAngles, 0);
            if (isJigsaw)
            {
                GartaLinUtilities.CNControlCameraObj.SetActive(false);
                controller3D.enabled = false;
                this.GetComponent<CharacterController>().enabled = false;
                this.transform.localPosition = Vector3.zero;
                return;
            }

            // If jigsaw mode was entered through this method, the controls were hidden by the
            // branch above. The AR cases that do not set them therefore leave them hidden.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                int itemId = GartaLin.GartaLinUtilities.NGUI_ItemSelectorObj
                    .GetComponent<GartaLin.ItemGenerator>().CurrentItemID;
                if (itemId == -1/*default*/)
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                    controller3D.enabled = false;
                }
                else
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                // Same marker-mode lookup as in OnViewModeChanged. Planets returns before the
                // closing lines, so the CharacterController stays off from jigsaw mode.
                GameObject topFrontObj = GartaLin.GartaLinUtilities.Vuforia_Root
                    .GetComponent<GartaLin.VuforiaSDKHandlerEx>().TopFrontTrackingObj;
                if (topFrontObj != null)
                {
                    GameObject targetChildObj = GartaLin.GartaLinUtilities.Vuforia_Root
                        .GetComponent<GartaLin.BaseTargetHandler>().GetChildOfFoundObj(topFrontObj.name);
                    PictureBookConfig._Category category = PictureBookXmlParser.GetCategory(targetChildObj.name);
                    if (category == PictureBookConfig._Category.Planets)
                    {
                        GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                        controller3D.enabled = false;
                        return;
                    }

                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                if (GartaLin.GartaLinUtilities.Vuforia_Root
                    .GetComponent<GartaLin.VuforiaSDKHandlerEx>().TopFrontTrackingObj != null)
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(true);
                    controller3D.enabled = true;
                }
            }
            // As in OnViewModeChanged, controller3D follows the controls and the CharacterController
            // comes back unless this component is off (Planets).
            controller3D.enabled = GartaLinUtilities.CNControlCameraObj.activeSelf;
            this.GetComponent<CharacterController>().enabled = this.enabled;
        }

        /// <summary>
        /// Tracking loss is ignored in observe or jigsaw mode, because those modes set the controls
        /// themselves. The obj argument is not read. The code looks only at whichever target is
        /// still in front.
        /// </summary>
        override protected void OnTrackingLost(GameObject obj)
        {
            if (GartaLin.GlobalObjectUtilities.ObserveViewMode || GartaLin.GlobalObjectUtilities.JigsawMode)
            {
                return;
            }

            GameObject topFrontObj = GartaLin.GartaLinUtilities.Vuforia_Root
                .GetComponent<GartaLin.VuforiaSDKHandlerEx>().TopFrontTrackingObj;
            // With no target left in front, the controls are hidden and the current handler stays
            // on PlayerObj.
            if (topFrontObj == null)
            {
                GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                controller3D.enabled = false;
                return;
            }

            // In marker mode the handler is rebuilt for the target that is still in front, so the
            // player matches that target's category. In image mode nothing further happens.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                OnTrackingFound(topFrontObj);
                GameObject targetChildObj = GartaLin.GartaLinUtilities.Vuforia_Root
                    .GetComponent<GartaLin.BaseTargetHandler>().GetChildOfFoundObj(topFrontObj.name);
                PictureBookConfig._Category category = PictureBookXmlParser.GetCategory(targetChildObj.name);
                // For Planets, OnTrackingFound has already hidden the control object in marker
                // mode. This also confirms that controller3D is off.
                if (category == PictureBookConfig._Category.Planets)
                {
                    GartaLin.GartaLinUtilities.CNControlCameraObj.SetActive(false);
                    controller3D.enabled = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Maps the found target to a category through its child's name, disables controller3D,
        /// removes the current PlayerHandler, and adds the handler for the new category aimed at
        /// that child's transform. The controls are then shown only if the rules below allow it.
        /// </summary>
        override protected void OnTrackingFound(GameObject obj)
        {
            Debug.LogWarning("OnTrackingFound(), obj.name:" + obj.name);
            GameObject targetChildObj = GartaLinUtilities.Vuforia_Root
                .GetComponent<GartaLin.BaseTargetHandler>().GetChildOfFoundObj(obj.name);
            PictureBookConfig._Category category = PictureBookXmlParser.GetCategory(targetChildObj.name);

            controller3D.enabled = false;

            // Each PlayerHandlerEx is assigned to a GartaLin.PlayerHandler variable below, so they
            // derive from it. GetComponent therefore finds whichever category handler was added
            // before.
            GartaLin.PlayerHandler playerHandler = GartaLinUtilities.PlayerObj.GetComponent<GartaLin.PlayerHandler>();
            if (playerHandler != null)
            {
                // Object.Destroy would keep the old handler on PlayerObj until the end of the
                // frame, next to the new one added below. DestroyImmediate removes it now.
                Object.DestroyImmediate(playerHandler);
                playerHandler = null;
            }

            // A Planets page before may have disabled the CharacterController and this component;
            // the Planets branch below disables them again.
            this.GetComponent<CharacterController>().enabled = true;
            this.enabled = true;

            GameObject playerObj = GartaLinUtilities.PlayerObj;
            // In AR every category except Sealife uses scale 15, for example Birds at 15 against 5
            // in Normal mode. Each one uses a CharacterController radius of 1.0.
            if (category == PictureBookConfig._Category.Dinosaurs)
            {
                playerHandler = playerObj.AddComponent<Dinosaurs.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Safari)
            {
                playerHandler = playerObj.AddComponent<SafariApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Domestic)
            {
                playerHandler = playerObj.AddComponent<DomesticApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Birds)
            {
                playerHandler = playerObj.AddComponent<BirdsApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Critters)
            {
                playerHandler = playerObj.AddComponent<CrittersApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Wild)
            {
                playerHandler = playerObj.AddComponent<WildApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Insects)
            {
                playerHandler = playerObj.AddComponent<InsectsApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Beetles)
            {
                playerHandler = playerObj.AddComponent<BeetlesApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 0, 0);
                playerObj.transform.localScale = new Vector3(15, 15, 15);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Sealife)
            {
                // Sealife keeps the same offset of 3 and scale of 5 as in Normal mode.
                playerHandler = playerObj.AddComponent<SealifeApp.PlayerHandlerEx>();
                playerObj.transform.localPosition = new Vector3(0, 3, 0);
                playerObj.transform.localScale = new Vector3(5, 5, 5);
                this.GetComponent<CharacterController>().radius = 1.0f;
            }
            else if (category == PictureBookConfig._Category.Planets)
            {
                // Planets leaves position and scale unchanged and turns the CharacterController
                // and this component off again after the re-enable above.
                playerHandler = playerObj.AddComponent<SolarSystem.PlayerHandlerEx>();
                this.GetComponent<CharacterController>().enabled = false;
                this.enabled = false;
            }
            else
            {
                Debug.LogError("");
                return;
            }
            // Only the category branches above assign playerHandler; when none matches, the
            // method has returned above.
            playerHandler.PlayerTransform = targetChildObj.transform;

            // A Planets marker hides the controls and skips the recentring, and controller3D stays
            // off from the start of the method. In image mode Planets goes on to the check below
            // like any other category.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode
                && category == PictureBookConfig._Category.Planets)
            {
                GartaLinUtilities.CNControlCameraObj.SetActive(false);
                return;
            }

            // Outside observe and jigsaw mode the controls are shown and this object is recentred.
            // Otherwise controller3D stays off until the matching mode-change handler restores it.
            if (!GartaLin.GlobalObjectUtilities.ObserveViewMode
                && !GartaLin.GlobalObjectUtilities.JigsawMode)
            {
                GartaLinUtilities.CNControlCameraObj.SetActive(true);
                controller3D.enabled = true;
                this.transform.localPosition = Vector3.zero;
            }
        }
    }
}
