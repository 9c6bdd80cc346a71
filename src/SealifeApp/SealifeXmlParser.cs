/*
 * Loads the Sealife configuration XML as a Unity coroutine and turns each Object element into an
 * AnimalData holding a name, frame marker ID, shadow, scale, motion, Features and AnimationSpeed,
 * which it appends to the base class's DataList. Each entry's frame marker ID is also stored in
 * the static IdDictionary against its DataList index, and GetName and GetData use that map to find
 * entries. Awake must run before those lookups, because it assigns the static Instance they read.
 * Callers should wait for ParsingDone, which is set after a full parse and also when DataList
 * already existed.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using GartaLin;
using PictureBook;

namespace SealifeApp
{
	public class SealifeXmlParser : PictureBookXmlParser
	{
		/// <summary>
		/// A Sealife entry: the shared XmlData fields plus the Features and AnimationSpeed blocks
		/// parsed from the same Object element; either block stays null when its element is absent.
		/// </summary>
		public class AnimalData : PictureBookXmlParser.XmlData
		{
			public Features Features;
			public AnimationSpeed AniSpeed;
			/// <summary>
			/// Reorders its arguments for the base constructor and always passes the Sealife
			/// category.
			/// </summary>
			public AnimalData(
				string name,
				int markerID,
				_XmlData.ShadowProperty	shadow,
				PictureBookXmlParser.XmlData.Motion motion,
				_XmlData.ScaleProperty scaleProperty,
				Features features,
				AnimationSpeed speed)
				: base(name, markerID, shadow, scaleProperty, PictureBookConfig._Category.Sealife, motion)
			{
				Features = features;
				AniSpeed = speed;
			}
		}
		
		/// <summary>
		/// Maps a FrameMarkerID to the index of its entry in DataList; it is static, so every
		/// instance shares it, and ParseXml fills it as it adds entries.
		/// </summary>
		public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();
		
		private static BaseXmlParser instance;
        public static BaseXmlParser Instance { get { return instance; } }

		public static string GetName(int id)
		{
			int index = -1;
			// A missing key leaves index at 0 after the log, so the first entry's name is returned.
			if(!IdDictionary.TryGetValue(id, out index))
			{
				Debug.LogError("IdDictionary.TryGetValue(), key:" + id);
			}
			
			return Instance.DataList[index].Name;
		}
		
		/// <summary>
		/// Converts the name to a frame marker ID through the base class, then looks up the entry;
		/// as in GetName, a miss leaves index at 0 after the log, so the first entry is cast and
		/// returned.
		/// </summary>
		public static AnimalData GetData(string name)
		{
			int frameMarkerID = BaseXmlParser.GetFrameMarkerID(name);
            int index = -1;
			if(!IdDictionary.TryGetValue(frameMarkerID, out index))
			{
				Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
			}

            return (AnimalData)Instance.DataList[index];
		}
		
		protected override void Awake()
		{
			base.Awake();
			// Assigned after base.Awake, so Instance stays null until this component has woken.
			instance = this;
		}

		protected override string GetFileName()
		{
			return "SealifeConfigurations.xml";
		}

		protected override IEnumerator ParseXml()
		{
			Debug.LogWarning("----------SealifeXmlParser.Parse()----------");
			
			// A non-null DataList means the data is already loaded, so the coroutine only marks
			// parsing done and exits, and nothing is added twice.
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
				Debug.LogError("XML/SealifeConfigurations has wrong format");
			}
			else
			{
				for(int i = 0; i < rootList.Count; i++)
				{
					// Yields one frame per Object element, which spreads the parse over several
					// frames.
					yield return null;
					
					XmlNode root = rootList[i];

					// Defaults for elements an Object omits: a null name, marker ID -1, Unknown
					// motion and null property objects.
					string key = null;
					Features features = null;
					AnimationSpeed speed = null;
					int markerID = -1;
					_XmlData.ScaleProperty scaleProperty = null;
					PictureBookXmlParser.XmlData.Motion motion = PictureBookXmlParser.XmlData.Motion.Unknown;
					_XmlData.ShadowProperty shadow = null;

					foreach(XmlNode childNode in root.ChildNodes)
					{
						if(childNode.Name == "Name")
						{
							key = childNode.InnerText;
						}
						else if(childNode.Name == "FrameMarkerID")
						{
							// int.TryParse writes 0 on failure, so a non-numeric FrameMarkerID
							// such as abc becomes 0 instead of staying -1.
							int.TryParse(childNode.InnerText, out markerID);
						}
						else if(childNode.Name == "Shadow")
						{
							shadow = ParseShadowProperty(childNode.ChildNodes);
						}
						else if(childNode.Name == "Features")
						{
							features = new Features();
							XmlNodeList nodeList = childNode.ChildNodes;
							for(int j = 0; j < nodeList.Count; j++)
							{
								XmlNode node = nodeList[j];
								
								if(node.Name == "Danger")
								{
									// An unparsable value ends up 0, the same as the constructor
									// default; unknown child elements here are skipped without a
									// log.
									int.TryParse(node.InnerText, out features.dangerLevel);
								}
								else if(node.Name == "Attack")
								{
									int.TryParse(node.InnerText, out features.attackPoint);
								}
								else if(node.Name == "Defense")
								{
									int.TryParse(node.InnerText, out features.defensePoint);
								}
							}
						}
						else if(childNode.Name == "AnimationSpeed")
						{
							speed = new AnimationSpeed();
							XmlNodeList nodeList = childNode.ChildNodes;
							for(int j = 0; j < nodeList.Count; j++)
							{
								XmlNode node = nodeList[j];
								if(node.Name == "Attack_01")
								{
									float.TryParse(node.InnerText, out speed.Attack_01);
								}
								else if(node.Name == "Roar")
								{
									float.TryParse(node.InnerText, out speed.Roar);
								}
								else if(node.Name == "Walk")
								{
									float.TryParse(node.InnerText, out speed.Walk);
								}
								else if(node.Name == "RunFast")
								{
									float.TryParse(node.InnerText, out speed.RunFast);
								}
							}
						}
						else if(childNode.Name == "Scale")
						{
							scaleProperty = ParseScaleProperty(childNode.ChildNodes);
						}
						else if(childNode.Name == "MotionProperty")
						{
							motion = ParseMotion(childNode.InnerText);
						}
						else if(childNode.Name == "#comment")
						{
						}
						else
						{
							// Any other element name is only logged, and the Object is still added
							// with whatever was parsed.
							Debug.LogError("childNode.Name:" + childNode.Name);
						}
					}

					DataList.Add(new AnimalData(key, markerID, shadow, motion, scaleProperty, features, speed));
	                // The recorded index is the slot just filled, so the third Object gets index
	                // 2. Dictionary.Add throws when the key is already present, so two Objects
	                // with the same marker ID (including two that both default to -1 or 0) end the
	                // coroutine before ParsingDone is set.
	                IdDictionary.Add(markerID, DataList.Count - 1);
				}
				
				if(DataList.Count == 0)
				{
					Debug.LogError("There is no Titles");
				}
			}
			
			Debug.LogWarning("++++++++++SealifeXmlParser.Parse() Done++++++++++");
			ParsingDone = true;
		}

		#region AnimalInfo
		/// <summary>
		/// Stats parsed from the Features element; all start at 0, and the copy constructor copies
		/// each field from another instance.
		/// </summary>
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

            public Features(Features f)
			{
				dangerLevel = f.dangerLevel;
				attackPoint = f.attackPoint;
				defensePoint = f.defensePoint;
			}
		}
		
		/// <summary>
		/// Per-animation float values parsed from AnimationSpeed; any value that is missing or
		/// fails to parse stays 0.
		/// </summary>
		public class AnimationSpeed
		{
			public float Attack_01;
			public float Roar;
			public float Walk;
			public float RunFast;
			
			public AnimationSpeed()
			{
				Attack_01 = 0.0f;
				Roar = 0.0f;
				Walk = 0.0f;
				RunFast = 0.0f;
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
		#endregion
	}
}
