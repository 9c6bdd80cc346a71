/*
 * Adds nothing of its own; all behavior comes from VuforiaJigsawHandler.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class VuforiaJigsawHandlerEx : VuforiaJigsawHandler
  {
  }
}
