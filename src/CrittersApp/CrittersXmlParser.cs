/*
 * Reads CrittersConfigurations.xml into one AnimalData per Object element, each with attack and
 * defence grades from its Features node, and indexes them in the static IdDictionary from
 * frame-marker ID to list position. ParseXml is a coroutine that waits for the file, parses one
 * Object per frame and sets ParsingDone at the end. GetName and GetData look entries up through
 * IdDictionary and the static instance, so they need Awake and a finished parse.
 */
namespace CrittersApp
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;
	using GartaLin;
	using PictureBook;

	/// <summary>
	/// Parses the critter configuration into AnimalData entries keyed by frame-marker ID.
	/// </summary>
	public class CrittersXmlParser : PictureBookXmlParser
	{
		public class AnimalData : XmlData
		{
			public Features Features;
			
			public AnimalData(string name, int markerID
				, _XmlData.ShadowProperty shadow
			    , PictureBookXmlParser.XmlData.Motion motion
				, _XmlData.ScaleProperty scaleProperty
				, Features features) : base(name, markerID, shadow, scaleProperty, PictureBookConfig._Category.Critters, motion) 
			{
				Features = features;
			}
		}
		public class Features
		{
			/// <summary>
			/// 0 when the node is missing or its text does not parse as an int.
			/// </summary>
			public int attackPoint;
			public int defensePoint;
		}

		static BaseXmlParser		instance;
		public static BaseXmlParser Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Takes a frame-marker ID. An unknown ID logs, then gives entry 0's name, where TryGetValue leaves the index.
		/// </summary>
		public static string GetName(int id)
		{
			int index = -1;
			// A dictionary lookup, not a scan; on a miss with an empty DataList the index into the
			// list throws.
			bool result = IdDictionary.TryGetValue(id, out index);
			if(result == false)
			{
				Debug.LogError("IdDictionary.TryGetValue(), key:" + id);
			}
			
			return Instance.DataList[index].Name;
		}
		
		public static AnimalData GetData(string name)
		{
			// Name to ID, then ID to index; a name missing from the dictionary ends on entry 0 as
			// in GetName, and the cast holds for the entries ParseXml adds, which are all
			// AnimalData.
			int frame_marker_id = BaseXmlParser.GetFrameMarkerID(name);
			int index = -1;
			
			bool result = IdDictionary.TryGetValue(frame_marker_id, out index);
			if(result == false)
			{
				Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
			}

			return (AnimalData) Instance.DataList[index];
		}
		
		/// <summary>
		/// Static and not cleared in this class, so it outlives a parser instance; one key per
		/// parsed entry.
		/// </summary>
		public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();

		protected override void Awake ()
		{
			base.Awake();

			instance = this;
		}

		protected override string GetFileName ()
		{
			return "CrittersConfigurations.xml";
		}

		protected override IEnumerator ParseXml ()
		{
			Debug.LogWarning("----------CrittersXmlParser.Parse()----------");
			if(DataList == null)
			{
				DataList = new List<_XmlData>();
			}
			else
			{
				ParsingDone = true;
				yield break;
			}
			
			XmlDocument doc = new XmlDocument();
			WWW www = new WWW(xmlPath);
			yield return www;
			doc.LoadXml(www.text);
			
			XmlNodeList rootList = doc.GetElementsByTagName("Object");
			if(rootList.Count <= 0)
			{
				Debug.LogError("XML/CrittersConfigurations has wrong format");
			} // if~else
			else
			{
				for(int i = 0; i < rootList.Count; ++i)
				{
					yield return null;
					
					XmlNode root = rootList[i];
					string key = null;
					Features features = null;
					// -1 only when FrameMarkerID is missing; text that is not a number gives 0, as
					// TryParse writes 0 on failure.
					int markerID = -1;
					_XmlData.ScaleProperty scaleProperty = null;
					XmlData.Motion motion = XmlData.Motion.Unknown;
					_XmlData.ShadowProperty shadow = null;
					
					foreach(XmlNode childNode in root.ChildNodes)
					{
						if(childNode.Name == "Name")
						{
							key = childNode.InnerText;
						}
						else if(childNode.Name == "FrameMarkerID")
						{
							int.TryParse(childNode.InnerText, out markerID);
						}
						else if(childNode.Name == "Shadow")
						{
							shadow = ParseShadowProperty (childNode.ChildNodes);
						}
						else if(childNode.Name == "Features")
						{
							features = new Features();
							XmlNodeList nodeList = childNode.ChildNodes;
							for(int j = 0; j < nodeList.Count; ++j)
							{
								XmlNode node = nodeList[j];
								if(node.Name == "Attack")
								{
									int.TryParse(node.InnerText, out features.attackPoint);
								}
								else if(node.Name == "Defense")
								{
									int.TryParse(node.InnerText, out features.defensePoint);
								}
							} // for j
						}
						else if (childNode.Name == "Scale")
						{
							scaleProperty = ParseScaleProperty (childNode.ChildNodes);
						}
						else if (childNode.Name == "MotionProperty")
						{
							motion = ParseMotion(childNode.InnerText);
						}
						else if(childNode.Name == "#comment")
						{
							continue;
						}
						else
						{
							// Unknown child names are logged and skipped; the entry is still
							// added.
							Debug.LogError("childNode.Name:" + childNode.Name);
						}
					} // for child
					
					// Features stays null when its node is missing, and
					// SetDetailsInfo then throws on Features.
					DataList.Add(new AnimalData(key, markerID
					                            ,shadow
					                            , motion
					                            , scaleProperty
					                            , features
					                            ));

					// Count - 1 is the index of the entry just added, e.g. the third Object maps
					// to 2. A FrameMarkerID already in the dictionary makes Add throw, which ends
					// the coroutine before ParsingDone is set.
					IdDictionary.Add(markerID, DataList.Count - 1);
				} // for i

				if(DataList.Count == 0)
				{
					Debug.LogError("There is no Titles");
				}
			} // if rootList.Count > 0
			
			Debug.LogWarning("++++++++++CrittersXmlParser.Parse() Done++++++++++");

			ParsingDone = true;
		}
	}
}
