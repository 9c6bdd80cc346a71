/*
 * Inherits all of ImageTargetHandler unchanged, under the Domestic namespace.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;
	
	public class ImageTargetHandlerEx : ImageTargetHandler
	{
	}
}
