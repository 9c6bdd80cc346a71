/*
 * Points the inherited image-target parser at the Domestic configuration file.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;

	public class ImageTargetXmlParserEx : ImageTargetXmlParser
	{
		protected override string GetFileName ()
		{
			return "Vuforia/DomesticApp/ImageTargetConfigurations.xml";
		}
	}

}
