using System.IO;
using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// The camera button's screenshot: each shot is a new png file under persistentDataPath.
	/// </summary>
	public class ScreenShotEx : MonoBehaviour
	{
		#region Functions
		public void TakeShot()
		{
			// The first free number names the file, so earlier shots are kept.
			int number = 1;
			while(File.Exists(Application.persistentDataPath + "/" + GetFileName(number)))
			{
				++number;
			}

			Debug.LogWarning("GartaLin.ScreenShotEx.TakeShot(), fileName:" + GetFileName(number));
			// On the phone a file name without a folder is written under persistentDataPath.
			Application.CaptureScreenshot(GetFileName(number));
		}

		private string GetFileName(int number)
		{
			return "ScreenShot_" + number + ".png";
		}
		#endregion Functions
	}
}
