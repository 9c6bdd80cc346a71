/*
 * Image-target tracking for this app, reusing the base handler's behaviour unchanged.
 */
using UnityEngine;

using GartaLin;

namespace WildApp
{
    public class ImageTargetHandlerEx : ImageTargetHandler
    {
    }
}
