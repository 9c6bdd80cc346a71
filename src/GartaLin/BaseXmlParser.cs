/*
 * Loads named entries from an XML file under StreamingAssets/XML and answers static lookups of
 * each entry's marker ID, shadow and scale settings by name. Awake builds the path from
 * GetFileName, which subclasses can override, and starts ParseXml. ParseXml fetches the file with
 * WWW and turns one Object element per frame into an _XmlData. Each _XmlData registers itself in
 * the static dataDictionary as it is built, so the static getters see entries from every parser
 * instance, but only those already constructed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace GartaLin {
public class BaseXmlParser : MonoBehaviour 
{
	#region A:Variables
	/// <summary>
	/// One parsed Object element. Its constructor adds it to the shared dataDictionary under its
	/// name, and a duplicate or null name is caught and logged there. The object is still returned
	/// to the caller and still ends up in DataList.
	/// </summary>
	public class _XmlData
	{
		public string Name;
		public int FrameMarkerID;
		public ShadowProperty Shadow;
		public ScaleProperty Scale;

		public _XmlData(string name, int markerID, ShadowProperty shadow, ScaleProperty scale = null)
		{
			Name 					= name;
			FrameMarkerID	= markerID;
			Shadow				= shadow;
			Scale					= scale;

			try {
				dataDictionary.Add(name, this);
			}
			catch(Exception e) {
				Debug.LogError("name:"+name+", "+e.ToString());
			}
		}

		public class ShadowProperty 
		{
			public float FieldOfView;
			public float AspectRatio;

			public ShadowProperty(){}
		}

		public class ScaleProperty 
		{
			public Vector3 Default;
			public Vector3 Observe;
			public Vector3 AR;
			public Vector3 ARObserve;

			public ScaleProperty(){}
		}
	}
	public class DataContainer 
	{
		public List<_XmlData> DataList;
		public DataContainer(){
			DataList = new List<_XmlData>();
		}
	}
	
	[HideInInspector]
	public bool ParsingDone;
	[HideInInspector]
	public List<_XmlData> DataList;
	/// <summary>
	/// Static and keyed by Name, so entries outlive this component and are shared by all
	/// subclasses; parsing the same names twice only produces logged errors.
	/// </summary>
	protected static Dictionary<string, _XmlData> dataDictionary = new Dictionary<string, _XmlData>(); 
	protected string xmlPath;
	#endregion
	#region B:MonoBehaviour Functions
	protected virtual string GetFileName() {
		return "DefaultConfigurations.xml";
	}
	protected virtual void Awake()
	{
		ParsingDone = false;
		xmlPath = Utilities.GetStreamingAssetsPath() + "/XML/" + GetFileName();
		StartCoroutine("ParseXml");
	}
	protected virtual void Start() {
	}
	protected virtual void Update() {
	}
	#endregion
	#region C:Functions
	/// <summary>
	/// Looks up a parsed entry by name. A missing name is only logged, and TryGetValue leaves data
	/// null for the read below. GetShadowProperty and GetScaleProperty follow the same pattern.
	/// </summary>
	public static int GetFrameMarkerID(string name)
	{
		_XmlData data;
		if(dataDictionary.TryGetValue(name, out data) == false)
		{
			Debug.LogError("dataDictionary.TryGetValue() failed key:"+name);
		}
		return data.FrameMarkerID;
	}
	public static _XmlData.ShadowProperty GetShadowProperty(string name)
	{
		_XmlData data;
		if(dataDictionary.TryGetValue(name, out data) == false)
		{
			Debug.LogError("dataDictionary.TryGetValue() failed key:"+name);
		}
		return data.Shadow;
	}
	public static _XmlData.ScaleProperty GetScaleProperty(string name)
	{
		_XmlData data;
		if(dataDictionary.TryGetValue(name, out data) == false)
		{
			Debug.LogError("dataDictionary.TryGetValue() failed key:"+name);
		}
		return data.Scale;
	}

	protected virtual IEnumerator ParseXml() 
	{
		Debug.LogWarning("----------BaseXmlParser.Parse()----------");
		// A non-null DataList means this instance has already started parsing, so the coroutine
		// stops rather than adding the entries twice.
		if(DataList == null)
		{
			DataList = new List<_XmlData>();
		}
		else
		{
			if(ParsingDone==false)
			{
				Debug.LogError(string.Empty);
			}
			yield break;
		}

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		Debug.Log("xmlPath:"+xmlPath);
		WWW www = new WWW(xmlPath);
		yield return www;
	
		Debug.Log("www.text:"+www.text);
		doc.LoadXml(www.text);
		www.Dispose();
		XmlNodeList rootList = doc.GetElementsByTagName("Object");
		if(rootList.Count <= 0) {
			Debug.LogError(xmlPath+" has wrong format");
		} 
		else {
			for(int i = 0; i < rootList.Count; i++) {
				// Yields one frame per entry, so a long file is spread over several frames and
				// callers must wait for ParsingDone.
				yield return null;

				XmlNode root = rootList[i];
				string key = null;
				// Stays -1 when there is no FrameMarkerID element; text that fails to parse gives
				// 0, because int.TryParse writes 0 on failure.
				int markerID = -1;
				_XmlData.ShadowProperty shadow = null;
				foreach(XmlNode childNode in root.ChildNodes) {
					if(childNode.Name == "Name") {
						key = childNode.InnerText;
					}
					else if(childNode.Name == "FrameMarkerID") {
						int.TryParse(childNode.InnerText, out markerID);
					}
					else if(childNode.Name == "Shadow") {
						shadow = ParseShadowProperty(childNode.ChildNodes);
					}
					else {
						Debug.LogError("childNode.Name:"+childNode.Name);
					}
				}
				// No scale is passed here, so entries built by this loop have Scale null.
				DataList.Add(new _XmlData(key, markerID, shadow));
			}
			
			if(DataList.Count == 0) {
				Debug.LogError("There is no Titles");
			}
		}
		Debug.LogWarning("++++++++++BaseXmlParser.Parse() Done++++++++++");
		ParsingDone = true;
		yield return null;
	}

	protected _XmlData.ShadowProperty ParseShadowProperty(XmlNodeList xmlNodeList)
	{
		var shadowProp = new _XmlData.ShadowProperty();
		for(int i = 0; i < xmlNodeList.Count; i++) {
			var node = xmlNodeList[i];
			if(node.Name == "FieldOfView") {
				float.TryParse(node.InnerText, out shadowProp.FieldOfView);
			}
			else if(node.Name == "AspectRatio") {
				float.TryParse(node.InnerText, out shadowProp.AspectRatio);
			}
			else {
				Debug.LogError(string.Empty);
			}
		}
		return shadowProp;
	}

	protected _XmlData.ScaleProperty ParseScaleProperty(XmlNodeList xmlNodeList)
	{
		var scaleProp = new _XmlData.ScaleProperty();
		for(int i = 0; i < xmlNodeList.Count; i++) {
			var node = xmlNodeList[i];
			// Each element holds one number used for all three axes, e.g. <Observe>1.5</Observe>
			// gives (1.5, 1.5, 1.5); unparsable text gives a zero vector.
			float floatVal = 0.0f;
			if(node.Name == "Default") {
				float.TryParse(node.InnerText, out floatVal);
				scaleProp.Default = new Vector3(floatVal,floatVal,floatVal);
			}
			else if(node.Name == "Observe") {
				float.TryParse(node.InnerText, out floatVal);
				scaleProp.Observe = new Vector3(floatVal, floatVal, floatVal);
			}
			else if(node.Name == "AR") {
				float.TryParse(node.InnerText, out floatVal);
				scaleProp.AR = new Vector3(floatVal, floatVal, floatVal);
			}
			else if(node.Name == "ARObserve") {
				float.TryParse(node.InnerText, out floatVal);
				scaleProp.ARObserve = new Vector3(floatVal, floatVal, floatVal);
			}
			else {
				Debug.LogError(string.Empty);
			}
		}
		return scaleProp;
	}
	#endregion
}

}
