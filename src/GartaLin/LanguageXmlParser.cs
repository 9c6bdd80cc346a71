/*
 * Builds a static table mapping keys to words in the current system language from two XML text
 * assets, and serves it through GetWord. Awake parses the early asset at once; a coroutine then
 * adds the late asset's words, one per frame. The static ParsingPhase lets only the first instance
 * run and shows callers how far loading has got.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


namespace GartaLin {
public class LanguageXmlParser : MonoBehaviour 
{	
	#region A:Variables
	[HideInInspector]
	public static int ParsingPhase = 0;		// 0: Not started, 1: Early Xml Parsing, 2: Late Xml Parsing, 3: Parsed
	public TextAsset EarlyLanguageXml;
	public TextAsset LateLanguageXml;
	private static Dictionary<string, string> WordDictionary = new Dictionary<string, string>();
	#endregion

	#region B:MonoBehaviour Functions
	/// <summary>
	/// Returns the key itself when no word is stored, e.g. GetWord("Title") gives "Title" while the
	/// late file is still loading or when the key is absent.
	/// </summary>
	public static string GetWord(string key) 
	{
		string word;
		if(WordDictionary.TryGetValue(key, out word) == false) {
			return key;
		}
		return word;
	}

	protected virtual void Awake()
	{
		InitParse();
	}	
	private void Start () {
	}	
	private void Update ()	 {
	}
	#endregion
	#region C:Functions
	private void InitParse()
	{
		Debug.LogWarning("LanguageParser.InitParse(), ParsingPhase:"+ParsingPhase);
		// Only the first call in the process parses; a later instance logs and stops, so words are
		// never added twice.
		if(ParsingPhase != 0){
			Debug.LogError(string.Empty);
			return;
		}
		ParsingPhase = 1;

		if(EarlyLanguageXml == null) {
			Debug.LogError("LanguageParser.EarlyLanguageXml is NULL");
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(EarlyLanguageXml.ToString());
		XmlNodeList rootList = doc.GetElementsByTagName("Word");
		if(rootList.Count <= 0) {
		} 
		else {
			for(int i = 0; i < rootList.Count; i++) {
				XmlNode root = rootList[i];
				string keyword = null;
				string eng = null;
				string kor = null;
				string chn = null;
				foreach(XmlNode childNode in root.ChildNodes) {
					if(childNode.Name == "Key") {
						keyword = childNode.InnerText;
					}
					else if(childNode.Name == "Eng") {
						eng = childNode.InnerText;
					}
					else if(childNode.Name == "Kor") {
						kor = childNode.InnerText;
					}
					else if(childNode.Name == "Chn") {
						chn = childNode.InnerText;
					}
					else {
						Debug.LogError("childNode.Name:"+childNode.Name);
					}
				}

				// Picks one column per word: Korean, English and Chinese map to Kor, Eng and Chn,
				// and every other language maps to Eng. A missing column stores null.
				if(GartaLinConfig.mySystemLanauage == SystemLanguage.Korean) {
					WordDictionary.Add(keyword, kor);
				}
				else if(GartaLinConfig.mySystemLanauage == SystemLanguage.English) {
					WordDictionary.Add(keyword, eng);
				}
				else if(GartaLinConfig.mySystemLanauage == SystemLanguage.Chinese) {
					WordDictionary.Add(keyword, chn);
				} 
				else {
					WordDictionary.Add(keyword, eng);
				}
			}
			if(WordDictionary.Count == 0) {
				Debug.LogError("There is no Titles");
			} 
			else {
			}
		}
		// The late file starts only after every early word is in place, so early keys can be used
		// as soon as Awake returns.
		StartCoroutine("ParseXml");
	}
	
	private IEnumerator ParseXml() 
	{
		ParsingPhase = 2;
		Debug.LogWarning("----------LanguageParser.Parse()----------, ParsingPhase:"+ParsingPhase);
		if(LateLanguageXml == null) {
			Debug.LogError("LanguageParser.LateLanguageXml is NULL");
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(LateLanguageXml.ToString());
		XmlNodeList rootList = doc.GetElementsByTagName("Word");
		if(rootList.Count <= 0) {
		} 
		else {
			for(int i = 0; i < rootList.Count; i++) {
				// One word per frame; until ParsingPhase reaches 3, GetWord may still return the
				// key for a late word.
				yield return null;

				XmlNode root = rootList[i];
				string keyword = null;
				string eng = null;
				string kor = null;
				string chn = null;
				foreach(XmlNode childNode in root.ChildNodes) {
					if(childNode.Name == "Key") {
						keyword = childNode.InnerText;
					}
					else if(childNode.Name == "Eng") {
						eng = childNode.InnerText;
					}
					else if(childNode.Name == "Kor") {
						kor = childNode.InnerText;
					}
					else if(childNode.Name == "Chn") {
						chn = childNode.InnerText;
					}
				}

				// Unlike the early pass, a duplicate or null key here is caught and logged, so one
				// bad entry does not stop the remaining words.
				try {
				if(GartaLinConfig.mySystemLanauage == SystemLanguage.Korean) {
					WordDictionary.Add(keyword, kor);
				}
				else if(GartaLinConfig.mySystemLanauage == SystemLanguage.English) {
						WordDictionary.Add(keyword, eng);			
				}
				else if(GartaLinConfig.mySystemLanauage == SystemLanguage.Chinese) {
					WordDictionary.Add(keyword, chn);
				} 
				else {
					WordDictionary.Add(keyword, eng);
				}
				} catch(Exception e) {
					Debug.LogError("keyword:"+keyword+", "+e.ToString());
				}
			}
			if(WordDictionary.Count == 0) {
				Debug.LogError("There is no Titles");
			} 
		}

		ParsingPhase = 3;
		Debug.LogWarning("++++++++++LanguageParser.Parse() Done++++++++++, ParsingPhase:"+ParsingPhase);
	}
	#endregion
}
}
