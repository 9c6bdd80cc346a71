/*
 * Inherits all of VuforiaJigsawHandler unchanged, under the Domestic namespace.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;
	
	public class VuforiaJigsawHandlerEx : VuforiaJigsawHandler
	{

	}
}
