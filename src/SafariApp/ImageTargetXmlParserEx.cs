namespace SafariApp
{
	using UnityEngine;
	using GartaLin;

	/// <summary>
	/// Points the image-target parser at the safari configuration file.
	/// </summary>
	public class ImageTargetXmlParserEx : ImageTargetXmlParser
	{
		protected override string GetFileName ()
		{
			return "Vuforia/SafariApp/ImageTargetConfigurations.xml";
		}
	}

}
