using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// Sits in scene 0 and lives through the whole run. It hears the phone's back key and starts
	/// ProcessBackKey, where each product decides where back leads.
	/// </summary>
	public class WWWLoadLevel : MonoBehaviour
	{
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				StartCoroutine("ProcessBackKey");
			}
		}

		protected virtual IEnumerator ProcessBackKey()
		{
			yield return null;
		}

		/// <summary>
		/// Loads the scene of that index as the menu does, from its scene bundle when the product
		/// configuration lists one.
		/// </summary>
		protected void LoadLevel(int index)
		{
			StartCoroutine(AssetBundleHandler.WWWLoadLevel(index));
		}
	}
}
