namespace PictureBook
{
	using UnityEngine;
	using GartaLin;

	/// <summary>
	/// Points the image-target parser at the picture book's configuration file.
	/// </summary>
	public class ImageTargetXmlParserEx : ImageTargetXmlParser
	{
		protected override string GetFileName ()
		{
			return "Vuforia/PictureBook/ImageTargetConfigurations.xml";
		}
	}

}
