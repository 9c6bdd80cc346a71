using UnityEngine;
using GartaLin;

namespace SealifeApp {
public class VuforiaJigsawHandlerEx : VuforiaJigsawHandler {
} // End of VuforiaJigsawHandlerEx class
} // End of namespace
