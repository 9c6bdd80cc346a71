/*
 * Reads DinosaursConfigurations.xml into plain XmlData entries tagged with the Dinosaurs category,
 * and keeps the last awakened parser in a static instance. ParseXml waits for the file load, then
 * parses one Object per frame from its Name, FrameMarkerID, Shadow, Scale and MotionProperty
 * nodes, and ends by setting ParsingDone, also when DataList already existed or the file had no
 * Object. GetName reads the list through that instance.
 */
namespace Dinosaurs
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;
	using GartaLin;
	using PictureBook;

	/// <summary>
	/// Parses the dinosaur configuration into XmlData entries.
	/// </summary>
	public class DinosaursXmlParser : PictureBookXmlParser
	{
		static BaseXmlParser		instance;
		public static BaseXmlParser Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The Name of the entry with this FrameMarkerID; null for an unknown one.
		/// </summary>
		public static string GetName(int id)
		{
			// Linear scan in list order: with duplicate IDs the first entry's name wins, and an
			// instance not yet set by Awake throws here.
			foreach(_XmlData data in instance.DataList)
			{
				if(data.FrameMarkerID == id)
				{
					return data.Name;
				}
			}
			Debug.LogError("DinosaursXmlParser.GetName(), id:" + id);
			return null;
		}

		protected override void Awake ()
		{
			base.Awake();

			// Set after base.Awake, so the instance is visible only once this object is awake.
			instance = this;
		}

		protected override string GetFileName ()
		{
			return "DinosaursConfigurations.xml";
		}

		protected override IEnumerator ParseXml ()
		{
			Debug.LogWarning("----------DinosaursXmlParser.Parse()----------");
			// An existing DataList is kept: nothing is read and only ParsingDone is raised.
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
				// No Object element: DataList stays empty and ParsingDone is still set at the end.
				Debug.LogError("XML/DinosaursConfigurations has wrong format");
			} // if~else
			else
			{
				for(int i = 0; i < rootList.Count; ++i)
				{
					yield return null;
					
					XmlNode root = rootList[i];
					string key = null;
					// Stays -1 if FrameMarkerID is missing or unparsable.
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
							// On text that is not a number, TryParse writes 0 into markerID.
							int.TryParse(childNode.InnerText, out markerID);
						}
						else if(childNode.Name == "Shadow")
						{
							shadow = ParseShadowProperty (childNode.ChildNodes);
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
							Debug.LogError("childNode.Name:" + childNode.Name);
						}
					} // for child
					
					// Missing nodes pass through as a null name, null shadow and scale, and
					// Motion.Unknown.
					DataList.Add(new XmlData(key, markerID
					                            ,shadow
					                            , scaleProperty
					                            , PictureBookConfig._Category.Dinosaurs
					                            , motion
					                            ));
				} // for i

				if(DataList.Count == 0)
				{
					Debug.LogError("There is no Titles");
				}
			} // if rootList.Count > 0
			
			Debug.LogWarning("++++++++++DinosaursXmlParser.Parse() Done++++++++++");

			ParsingDone = true;
		}
	}
}
