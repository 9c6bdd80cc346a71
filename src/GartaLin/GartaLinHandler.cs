using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// Root handler of the GartaLin scene. It sits on GartaLinUtilities.GartaLinSolutionObj; the app
	/// handlers derive from it and do their per-mode setup in PostAwake, which Awake starts.
	/// </summary>
	public class GartaLinHandler : MonoBehaviour
	{
		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.GartaLinHandler.Awake(), appRunMode:" + GartaLinConfig.appRunMode);

			StartCoroutine("PostAwake");
		}
		#endregion

		#region Coroutines
		/// <summary>
		/// Started by name from Awake; subclasses replace it with their per-mode setup.
		/// </summary>
		protected virtual IEnumerator PostAwake()
		{
			yield return null;
		}
		#endregion
	}
}
