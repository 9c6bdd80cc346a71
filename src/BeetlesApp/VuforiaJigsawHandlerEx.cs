/*
 * Uses VuforiaJigsawHandler unchanged in the BeetlesApp namespace.
 */
using UnityEngine;
using GartaLin;

namespace BeetlesApp
{
	public class VuforiaJigsawHandlerEx : VuforiaJigsawHandler 
	{
	}
}
