using UnityEngine;

namespace GartaLin
{
	public static class Utilities
	{
		#region StreamingAssets
		/// <summary>
		/// StreamingAssets as a URL for WWW: Android's path already carries its jar:file:// scheme,
		/// other platforms give a plain path that needs file://.
		/// </summary>
		public static string GetStreamingAssetsPath()
		{
			string path = Application.streamingAssetsPath;
			if(!path.Contains("://"))
			{
				path = "file://" + path;
			}
			return path;
		}
		#endregion StreamingAssets
	}
}
