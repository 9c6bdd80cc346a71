/*
 * Loads the beetle configuration XML in a coroutine and turns each Object element into a
 * BeetleData entry in the inherited DataList, while IdDictionary maps each entry's frame marker ID
 * to its list position. Awake publishes the component as the static Instance, so GetName and
 * GetData work only after Awake has run and the parse has added the entry. Lookups go from marker
 * ID to list index to DataList entry. GetData first turns a name into a marker ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using GartaLin;
using PictureBook;

namespace BeetlesApp
{
	public class BeetlesXmlParser : PictureBookXmlParser
	{
		private static BaseXmlParser instance = null;
		/// <summary>
		/// Static, so every parser instance shares it. ParseXml adds one pair per parsed Object,
		/// marker ID to DataList index, and Add throws on a repeated marker ID.
		/// </summary>
		public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();
		public static BaseXmlParser Instance
		{
			get { return instance; } 
		}

		public static string GetName(int id)
		{
			int index = -1;
			// On a miss index is left at 0 by TryGetValue, so after logging the error the first
			// entry's name is returned.
			if (!IdDictionary.TryGetValue(id, out index))
			{
				Debug.LogError("IdDictionary.TryGetValue(), key:"+id);
			}
			return Instance.DataList[index].Name;
		}

		public static BeetleData GetData(string name)
		{
			// Resolves the name to a marker ID through BaseXmlParser and then indexes DataList
			// like GetName, with the same fallback to index 0 on a miss; the cast needs that entry
			// to be a BeetleData.
			int markerID = BaseXmlParser.GetFrameMarkerID(name);
			int index = -1;
			if (!IdDictionary.TryGetValue(markerID, out index))
			{
				Debug.LogError("IdDictionary.TryGetValue(), name:"+name);
			}
			return (BeetleData)(Instance.DataList[index]);
		}

		protected override void Awake()
		{
			base.Awake();
			instance = this;
		}

		protected override string GetFileName()
		{
			return "BeetlesConfigurations.xml";
		}

		protected override IEnumerator ParseXml()
		{
			Debug.LogWarning("----------BeetlesXmlParser.Parse()----------");

			// An existing DataList makes the coroutine mark itself done and stop without reading
			// the file again.
			if (DataList == null)
			{
				DataList = new List<BaseXmlParser._XmlData>();
			}
			else
			{
				ParsingDone = true;
				yield break;
			}

			XmlDocument doc = new XmlDocument();
			WWW www = new WWW(xmlPath);
			// Waits until the file at xmlPath has downloaded before its text is parsed.
			yield return www;
			doc.LoadXml(www.text);

			XmlNodeList rootList = doc.GetElementsByTagName("Object");
			if (rootList.Count <= 0)
			{
				Debug.LogWarning("++++++++++BeetlesXmlParser.Parse() Done++++++++++");
				ParsingDone = true;
				yield break;
			}

			// Parse animal data
			for (int i = 0; i < rootList.Count; i++)
			{
				// Yielding once per Object spreads the parse over frames, one entry per frame.
				yield return null;
				XmlNode root = rootList[i];

				string name = null;
				Features features = null;
				AnimationSpeed speed = null;
				// Stays -1 when there is no FrameMarkerID element; an element whose text does not
				// parse gives 0, because int.TryParse writes 0 on failure.
				int markerID = -1;
				BaseXmlParser._XmlData.ScaleProperty scaleProperty = null;
				XmlData.Motion motion = XmlData.Motion.Unknown;
				BaseXmlParser._XmlData.ShadowProperty shadow = null;
				foreach (XmlNode childNode in root.ChildNodes)
				{
					if (childNode.Name == "Name")
					{
						name = childNode.InnerText;
						continue;
					}
					else if (childNode.Name == "FrameMarkerID")
					{
						int.TryParse(childNode.InnerText, out markerID);
					}
					else if (childNode.Name == "Shadow")
					{
						shadow = ParseShadowProperty(childNode.ChildNodes);
					}
					else if (childNode.Name == "Features")
					{
						// Features and AnimationSpeed objects exist only when their element is
						// present, so otherwise null reaches BeetleData; an unparsable value
						// inside leaves that field at 0.
						features = new Features();
						XmlNodeList list = childNode.ChildNodes;
						for (int j = 0; j < list.Count; j++)
						{
							XmlNode node = list[j];
							if (node.Name == "Danger")
							{
								int.TryParse(node.InnerText, out features.dangerLevel);
							}
							else if (node.Name == "Attack")
							{
								int.TryParse(node.InnerText, out features.attackPoint);
							}
							else if (node.Name == "Defense")
							{
								int.TryParse(node.InnerText, out features.defensePoint);
							}
						}
					}
					else if (childNode.Name == "AnimationSpeed")
					{
						speed = new AnimationSpeed();
						XmlNodeList list = childNode.ChildNodes;
						for (int j = 0; j < list.Count; j++)
						{
							XmlNode node = list[j];
							if (node.Name == "Attack_01")
							{
								float.TryParse(node.InnerText, out speed.Attack_01);
							}
							else if (node.Name == "Roar")
							{
								float.TryParse(node.InnerText, out speed.Roar);
							}
							else if (node.Name == "Walk")
							{
								float.TryParse(node.InnerText, out speed.Walk);
							}
							else if (node.Name == "RunFast")
							{
								float.TryParse(node.InnerText, out speed.RunFast);
							}
						}
					}
					else if (childNode.Name == "Scale")
					{
						scaleProperty = ParseScaleProperty(childNode.ChildNodes);
					}
					else if (childNode.Name == "MotionProperty")
					{
						motion = PictureBookXmlParser.ParseMotion(childNode.InnerText);
					}
					else
					{
						// XML comments are skipped quietly; any other unknown element is logged
						// but does not stop the parse.
						if (childNode.Name == "#comment")
						{
							continue;
						}
						Debug.LogError("childNode.Name:" + childNode.Name);
					}
				}

				DataList.Add(new BeetleData(name, markerID, shadow, motion, scaleProperty, features, speed));
				// Count - 1 is the index of the entry just added, e.g. the third Object gets index
				// 2.
				IdDictionary.Add(markerID, DataList.Count - 1);
			}

			if (DataList.Count == 0)
			{
				Debug.LogError("There is no Titles");
			}

			Debug.LogWarning("++++++++++BeetlesXmlParser.Parse() Done++++++++++");
			ParsingDone = true;
		}

		public class BeetleData : PictureBookXmlParser.XmlData
		{
			public Features Features;
			public AnimationSpeed AniSpeed;
			/// <summary>
			/// Tags every entry with the Beetles category in the base class.
			/// </summary>
			public BeetleData(string name, int markerID, BaseXmlParser._XmlData.ShadowProperty shadow, 
				XmlData.Motion motion, BaseXmlParser._XmlData.ScaleProperty scaleProperty, 
				Features features, AnimationSpeed speed) : 
				base(name, markerID, shadow, 
					scaleProperty, PictureBookConfig._Category.Beetles, motion)
			{
				Features = features;
				AniSpeed = speed;
			}
		}

		public class Features
		{
			public int dangerLevel;
			public int attackPoint;
			public int defensePoint;

			public Features()
			{
				dangerLevel = 0;
				attackPoint = 0;
				defensePoint = 0;
			}

			/// <summary>
			/// Copies the three values into a new object; passing null throws.
			/// </summary>
			public Features(Features f)
			{
				dangerLevel = f.dangerLevel;
				attackPoint = f.attackPoint;
				defensePoint = f.defensePoint;
			}
		}

		public class AnimationSpeed
		{
			public float Attack_01;
			public float Roar;
			public float Walk;
			public float RunFast;

			public AnimationSpeed()
			{
				Attack_01 = 0;
				Roar = 0;
				Walk = 0;
				RunFast = 0;
			}

			public AnimationSpeed(float attack_01, float roar, float walk, float runFast)
			{
				Attack_01 = attack_01;
				Roar = roar;
				Walk = walk;
				RunFast = runFast;
			}

			public AnimationSpeed(AnimationSpeed speed)
			{
				Attack_01 = speed.Attack_01;
				Roar = speed.Roar;
				Walk = speed.Walk;
				RunFast = speed.RunFast;
			}
		}
	}
}
