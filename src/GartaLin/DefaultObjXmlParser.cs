/*
 * Reads DefaultConfigurations.xml into the shared DataList, one entry per Object element. Each
 * FrameMarkerID is mapped to its list index, so GetName can turn a marker id into an object name.
 * Awake publishes the component as the static Instance. ParseXml fetches the file through WWW from
 * xmlPath and yields one frame per Object. It sets ParsingDone at the end, which MainMenuHandler
 * polls before loading the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

namespace GartaLin
{
	public class DefaultObjXmlParser : BaseXmlParser
	{
		#region singleton
		private static DefaultObjXmlParser instance = null;
		public static DefaultObjXmlParser Instance{ get{ return instance; }}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// On a miss, TryGetValue sets index to 0. After the logged error, the name of the first
		/// entry is returned, or the list access throws if DataList is empty.
		/// </summary>
		public static string GetName(int id)
		{
			int index=-1;
			if(!IdDictionary.TryGetValue(id, out index))
			{
				UnityEngine.Debug.LogError("IdDictionary.TryGetValue(), key:" + id);
			}
			
			return Instance.DataList[index].Name;
		}
		#endregion Public Methods
		
		#region Mono
		/// <summary>
		/// The dictionary is static, so it outlives the component. Its keys are marker ids and its
		/// values are indices into DataList.
		/// </summary>
		public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();
		protected override string GetFileName()
		{
			return "DefaultConfigurations.xml";
		}
		
		protected override void Awake()
		{
			base.Awake();
			instance = this;
		}

		protected override IEnumerator ParseXml()
		{
			UnityEngine.Debug.LogWarning("----------DefaultObjXmlParser.Parse()----------");
			
			// A non-null DataList means a parse has already run or is under way, so the coroutine
			// stops. An empty error is logged if that earlier parse has not finished.
			if(DataList == null)
			{
				DataList = new List<BaseXmlParser._XmlData>();
			}
			else
			{
				if(!ParsingDone)
				{
					UnityEngine.Debug.LogError("");
				}
				yield break;
			}
			
			XmlDocument doc = new XmlDocument();
			UnityEngine.Debug.Log("xmlPath:" + xmlPath);
			
			WWW www = new WWW(xmlPath);
			yield return www;
			doc.LoadXml(www.text);
			
			XmlNodeList rootList = doc.GetElementsByTagName("Object");
			if(rootList.Count <= 0)
			{
				UnityEngine.Debug.LogError(xmlPath + " has wrong format");
			}
			else
			{
				for(int i=0; i<rootList.Count; i++)
				{
					yield return null;
					XmlNode root = rootList[i];
					string key=null;
					int markerID = -1;
					BaseXmlParser._XmlData.ShadowProperty shadow=null;
					
					foreach (XmlNode childNode in root.ChildNodes)
					{	
						if(childNode.Name == "Name")
						{
							key = childNode.InnerText;
						}
						else if(childNode.Name == "FrameMarkerID")
						{
							// A missing FrameMarkerID element leaves markerID at -1. Text that
							// does not parse sets it to 0, because TryParse writes 0 on failure.
							int.TryParse(childNode.InnerText, out markerID);
						}
						else if(childNode.Name == "Shadow")
						{
							shadow = ParseShadowProperty(childNode.ChildNodes);
						}
						else
						{
							// Unknown child elements are logged but do not drop the entry. If Name
							// is absent, the entry is added with a null key.
							UnityEngine.Debug.LogError("childNode.Name:" + childNode.Name);
						}
					}
					DataList.Add(new BaseXmlParser._XmlData(key, markerID, shadow, null));		
					// A marker id met again, in this file or a later parse, points at the later entry.
					IdDictionary[markerID] = DataList.Count-1;
				}
				
				if(DataList.Count == 0)
				{
					UnityEngine.Debug.LogError("There is no Titles");
				}
			}
			
			UnityEngine.Debug.LogWarning("++++++++++DefaultObjXmlParser.Parse() Done++++++++++");
			ParsingDone = true;
			yield return null;
		}
		#endregion Mono
	}
}
