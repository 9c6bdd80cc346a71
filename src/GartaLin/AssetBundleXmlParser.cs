/*
 * Loads the list of asset bundles (name, URL, version) from an XML config stored inside an asset
 * bundle, and serves lookups by name. Awake starts ParseXml, which first waits for
 * ProductConfigXmlParser and then downloads the bundle at the URL and version that parser
 * supplies. LoadListener turns the bundle's "AssetBundleConfigurations" text into doc, and
 * ParseXml reads each Asset element into DataList and IndexDictionary. Those two are static, so
 * they outlive this component and are filled by the first run. ParsingDone is set once they are
 * ready, and GetUrl and GetVersion depend on that.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
	public class AssetBundleXmlParser : MonoBehaviour
	{
		private XmlDocument doc;
		private static AssetBundleXmlParser instance = null;

		/// <summary>
		/// Reset to false in Awake and set to true once DataList is usable, including when an
		/// earlier instance already filled it.
		/// </summary>
		public static bool ParsingDone = false;

		public class AssetBundleData
		{
			public string Name;
			public string Url;
			public int Version;

			public AssetBundleData(string name, string url, int version)
			{
				this.Name = name;
				this.Url = url;
				this.Version = version;
			}
		}

		/// <summary>
		/// Null until the first ParseXml run creates it; entries keep document order, and
		/// IndexDictionary maps each Name to its position here.
		/// </summary>
		public static List<AssetBundleData> DataList = null;
		private static Dictionary<string, int> IndexDictionary = new Dictionary<string, int>();

		/// <summary>
		/// Set in Awake; in debug builds this getter logs an error when it is read before any
		/// instance has woken.
		/// </summary>
		public static AssetBundleXmlParser Instance
		{
			get
			{
				if(Debug.isDebugBuild)
				{
					if(instance == null)
					{
						Debug.LogError("");
					}
				}
				
				return instance;
			}
		}

		/// <summary>
		/// Looks the key up in IndexDictionary and reads the Url of that DataList entry; a missing
		/// key is logged.
		/// </summary>
		public static string GetUrl(string key)
		{
			int index = -1;
			if(IndexDictionary.TryGetValue(key, out index) == false)
			{
				Debug.LogError("IndexDictionary.TryGetValue failed key:" + key);
			}

			return AssetBundleXmlParser.DataList[index].Url;
		}

		/// <summary>
		/// Same lookup as GetUrl, returning the parsed Version instead.
		/// </summary>
		public static int GetVersion(string key)
		{
			int index = -1;
			if(IndexDictionary.TryGetValue(key, out index) == false)
			{
				Debug.LogError("IndexDictionary.TryGetValue failed key:" + key);
			}
			
			return AssetBundleXmlParser.DataList[index].Version;
		}

		void Awake()
		{
			instance = this;
			
			AssetBundleXmlParser.ParsingDone = false;
			
			StartCoroutine("ParseXml");
		}

		/// <summary>
		/// Download callback, passed to AssetBundleHandler.DownloadAssetBundle together with this
		/// object's instance id, which it checks on return. On error it shows the shared error
		/// dialog and returns without creating doc, which ParseXml then treats as failure.
		/// </summary>
		void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("error:" + error);
				GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text = error+"\r\nPleas try again later.";
				GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
				return;
			}

			if(this.gameObject.GetInstanceID() != listenerId)
			{
				Debug.LogError("LoadListner()");
			}
			
			TextAsset textXml = bundle.Load("AssetBundleConfigurations") as TextAsset;
			if(textXml == null)
			{
				Debug.LogError("AssetBundleXmlParser.textXml is NULL");
			}

			doc = new XmlDocument();
			// With no resolver, external DTDs or entities named in the XML are not fetched while
			// it loads.
			doc.XmlResolver = null;
			doc.LoadXml(textXml.ToString());
		}

		IEnumerator ParseXml()
		{
			Debug.LogWarning("----------AssetBundleXmlParser.Parse()----------");

			// ProductConfigXmlParser supplies the bundle URL and version, so parsing cannot start
			// before it finishes; if it has not, one is added to this object and polled every
			// frame.
			if(ProductConfigXmlParser.Instance.ParsingDone == false)
			{
				Debug.LogError("");

				this.gameObject.AddComponent<ProductConfigXmlParser>();

				while(ProductConfigXmlParser.Instance.ParsingDone == false)
				{
					yield return null;
				}
			}

			// A later instance finds DataList already built by the first one and only reports
			// completion.
			if (DataList == null)
			{
				DataList = new List<AssetBundleData>();

				string url = ProductConfigXmlParser.AssetBundleXmlUrl;
				int version = ProductConfigXmlParser.AssetBundleXmlVersion;

				// LoadListener fills doc before this yield returns. If the download fails, doc
				// stays null, the error dialog is shown and parsing stops here.
				yield return StartCoroutine(AssetBundleHandler.DownloadAssetBundle(url, version, LoadListener, this.gameObject.GetInstanceID()));
				if(doc == null)
				{
					yield break;
				}
			}
			else
			{
				AssetBundleXmlParser.ParsingDone = true;
				yield break;
			}
			
			XmlNodeList rootList = doc.GetElementsByTagName("Asset");
			if (rootList.Count <= 0)
			{
				Debug.LogError("AssetBundleConfigurations has wrong format");
			}
			else
			{
				
				// Yields one frame before each Asset, so a list of 40 assets is spread over 40
				// frames.
				for (int i = 0; i < rootList.Count; i++)
				{
					yield return null;

					XmlNode root = rootList[i];

					string name = null;
					string url = null;
					int version = -1;
					
					// Children other than Name, Path and Version are logged and ignored; a missing
					// child leaves its value at the initial null or -1.
					foreach (XmlNode childNode in root.ChildNodes)
					{
						if (childNode.Name == "Name")
						{
							name = childNode.InnerText;
						}
						else if (childNode.Name == "Path")
						{
							url = childNode.InnerText;
						}
						else if (childNode.Name == "Version")
						{
							// TryParse writes 0 to version when the text is not an integer, so "3"
							// gives 3 and "abc" gives 0.
							int.TryParse(childNode.InnerText, out version);
						}
						else
						{
							Debug.LogError("");
						}
					}

					DataList.Add(new AssetBundleData(name, url, version));
					Debug.Log("name:" + name);
					
					// The new entry is the last in DataList, hence Count - 1; Dictionary.Add
					// throws on a repeated or null name, so each Asset needs a unique Name.
					IndexDictionary.Add(name, DataList.Count - 1);
				}

				if(DataList.Count == 0)
				{
					Debug.LogError("There is no Titles");
				}
			}
			
			Debug.LogWarning("++++++++++AssetBundleXmlParser.Parse() Done++++++++++");
			AssetBundleXmlParser.ParsingDone = true;
		}		
	}
}
