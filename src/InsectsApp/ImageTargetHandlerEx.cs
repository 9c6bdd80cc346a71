/*
 * Adds no behavior of its own; everything comes from ImageTargetHandler.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class ImageTargetHandlerEx : ImageTargetHandler
  {

  }
}
