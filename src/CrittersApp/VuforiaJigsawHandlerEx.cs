/*
 * Adds nothing to VuforiaJigsawHandler; all behaviour is inherited.
 */
using UnityEngine;

using GartaLin;

namespace CrittersApp
{
    public class VuforiaJigsawHandlerEx : VuforiaJigsawHandler
    {
    }
}
