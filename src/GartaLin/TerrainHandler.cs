using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// Puts the scene's terrain under this object: the app's subclass fetches the terrain bundle in
	/// PostAwake (or instantiates terrainPrefab for local models) and LoadListener places it.
	/// </summary>
	public class TerrainHandler : MonoBehaviour
	{
		#region Variables
		protected GameObject terrainObj;
		public GameObject terrainPrefab;
		#endregion

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.TerrainHandler.Awake()");

			StartCoroutine("PostAwake");
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}
		#endregion

		#region Coroutines
		protected virtual IEnumerator PostAwake()
		{
			yield return null;
		}
		#endregion

		#region Functions
		/// <summary>
		/// The bundle's main asset is the terrain; it is instantiated under this object, keeping the
		/// asset's own pose.
		/// </summary>
		protected virtual void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("GartaLin.TerrainHandler.LoadListener(), error:" + error);
				return;
			}

			GameObject prefab = bundle.mainAsset as GameObject;
			terrainObj = Instantiate(prefab) as GameObject;
			terrainObj.name = prefab.name;
			terrainObj.transform.parent = transform;
		}
		#endregion
	}
}
