/*
 * Adds nothing to ImageTargetHandler; all behaviour is inherited.
 */
using UnityEngine;

using GartaLin;

namespace CrittersApp
{
    public class ImageTargetHandlerEx : ImageTargetHandler
    {
    }
}
