using UnityEngine;
using GartaLin;

namespace SealifeApp {
public class ImageTargetHandlerEx : ImageTargetHandler {
} // End of ImageTargetHandlerEx class
} // End of namespace
