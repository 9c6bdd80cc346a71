/*
 * Fetches the product configuration as an asset bundle at startup, parses its XML into per-product
 * records and answers static queries about ads, links and scene bundles. Awake registers the
 * singleton and starts ParseXml. ParseXml downloads from GartaLinConfig.ProductConfigXmlUrl, loads
 * the ProductConfigurations text asset and reads one Product element per frame through the
 * ParseAds, ParseGartaLinAds, ParseProductUrl and ParseSceneAsset helpers. Each record is appended
 * to DataList with its position stored in IndexDictionary, and every getter goes from name to
 * index to Instance.DataList. A download or bundle failure shows the error dialog and leaves
 * ParsingDone false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GartaLin {

/// <summary>
/// Downloads the product setup as an asset bundle and keeps one ProductConfigData per Product
/// element; the static getters look up the entry for GartaLinConfig.ProductName.
/// </summary>
public class ProductConfigXmlParser : MonoBehaviour 
{		
	#region A:Variables
	/// <summary>
	/// Set in Awake; the last instance to wake is the one every static getter reads.
	/// </summary>
	private static				ProductConfigXmlParser	instance = null;
	/// <summary>
	/// False until the coroutine has read the whole document; stays false after a download or
	/// bundle error.
	/// </summary>
	[HideInInspector]
	public 						bool										ParsingDone = false;
	/// <summary>
	/// Null until ParseXml starts; a non-null list tells the coroutine that parsing has already
	/// begun.
	/// </summary>
	public 						List<ProductConfigData>	DataList = null;
	/// <summary>
	/// Maps product name to its position in DataList; static, so it outlives the instance, and a later
	/// parse of the same names points them at its own list.
	/// </summary>
	private static Dictionary<string, int> IndexDictionary = new Dictionary<string, int>();

	/// <summary>
	/// When no instance has woken yet, this only logs and returns null.
	/// </summary>
	public static ProductConfigXmlParser Instance{
		get {
			if(instance==null) {
				Debug.LogError(string.Empty);
			}
			return instance;
		}
	}
	/// <summary>
	/// Parsed from an Ads element. The parameterless constructor sets everything off with zero
	/// rates, and ParseAds overwrites field by field, so missing elements keep these defaults.
	/// </summary>
	public class GoogleAds
	{
		public bool ShowInterstitial;
		public int InterstitialRate;
		public bool ShowBanner;
		public int BannerRate;
		public GoogleAds(){
			ShowInterstitial = false;
			InterstitialRate = 0;
			ShowBanner = false;
			BannerRate = 0;
		}
		public GoogleAds(bool showInterstitial, int interstitialRate, bool showBanner, int bannerRate){
			ShowInterstitial = showInterstitial;
			InterstitialRate = interstitialRate;
			ShowBanner = showBanner;
			BannerRate = bannerRate;
		}
	}
	/// <summary>
	/// The constructor creates SpriteInfo up front so ParseGartaLinAds can write the sprite name
	/// and size straight into it.
	/// </summary>
	public class _GartaLinAds
	{
		public class _SpriteInfo
		{
			public string spirteName;
			public int width;
			public int height;
			public _SpriteInfo(){}
		}
		public string Url;
		public _SpriteInfo SpriteInfo;
		public string Link;
		public _GartaLinAds() {
			SpriteInfo = new _SpriteInfo();
		}
	}
	/// <summary>
	/// One address per language; GetProductUrl chooses among them.
	/// </summary>
	public class ProductUrl
	{
		public string Kor;
		public string Eng;
		public string Chn;
		public ProductUrl(){}
	}
	/// <summary>
	/// Index is the number read from the XML, not a position in the list; the int lookups match
	/// against it.
	/// </summary>
	public class SceneBundleData
	{
		public string Name;
		public int Index;
		public string Url;
		public int Version;
		public SceneBundleData(){}
		public SceneBundleData(string name, int index, string url, int version){
			Name = name; Index = index; Url = url;	Version = version;
		}
	}
	/// <summary>
	/// The default AssetBundleXmlVersion of 1 does not survive parsing: the constructor takes the
	/// parsed value, which is -1 when there is no Version element.
	/// </summary>
	public class ProductConfigData
	{
	    public string Name;
		public GoogleAds Ads;
		public _GartaLinAds GartaLinAds;
		public ProductUrl productUrl;
		public string ShopUrl;
		public List<SceneBundleData> SceneBundleList;
		public string AssetBundleXmlUrl = string.Empty;
		public int AssetBundleXmlVersion = 1;
		public ProductConfigData(string name, GoogleAds ads, _GartaLinAds gartalinAds, ProductUrl prodUrl, string shopUrl, List<SceneBundleData> bundleList, string assetBundleXmlUrl, int assetBundleXmlVer){
			Name = name;
			Ads = ads;
			GartaLinAds = gartalinAds;
			productUrl = prodUrl;
			ShopUrl = shopUrl;
			SceneBundleList = bundleList;
			AssetBundleXmlUrl = assetBundleXmlUrl;
			AssetBundleXmlVersion = assetBundleXmlVer;
		}
	}
	#endregion
	#region B:MonoBehaviour Functions
	/// <summary>
	/// Every getter below follows this pattern: map the product name to a DataList position, then
	/// read that record from Instance. When the name is absent only an error is logged, and
	/// TryGetValue has already set index to 0, so the first product's value is read. The overloads
	/// without a key use GartaLinConfig.ProductName.
	/// </summary>
	public static bool IsShowInterstitial(string key) {
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.ShowInterstitial;
	}
	public static bool IsShowInterstitial() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.ShowInterstitial;
	}
	public static int GetInterstitialRate(string key) {
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.InterstitialRate;
	}
	public static int GetInterstitialRate() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.InterstitialRate;
	}
	public static bool IsShowBanner(string key) {
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.ShowBanner;
	}
	public static bool IsShowBanner() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.ShowBanner;
	}
	public static int GetBannerRate(string key) {
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.BannerRate;
	}
	public static int GetBannerRate() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].Ads.BannerRate;
	}
	public static _GartaLinAds GetGartaLinAds() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].GartaLinAds;
	}
	public static string GetProductUrl() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		// Korean, English and Chinese each use their own address; any other language falls back to
		// Eng. A language element missing from ProductUrl gives null.
		if(GartaLinConfig.mySystemLanauage == SystemLanguage.Korean) {
			return Instance.DataList[index].productUrl.Kor;
		}
		else if(GartaLinConfig.mySystemLanauage == SystemLanguage.English) {
			return Instance.DataList[index].productUrl.Eng;
		}
		else if(GartaLinConfig.mySystemLanauage == SystemLanguage.Chinese) {
			return Instance.DataList[index].productUrl.Chn;
		} 
		else {
			return Instance.DataList[index].productUrl.Eng;
		}
	}
	public static string GetShopUrl() {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		return Instance.DataList[index].ShopUrl;
	}
	/// <summary>
	/// Scans for the first scene whose parsed Index equals the argument and returns null when none
	/// matches. E.g. with scenes {A, Index 3} and {B, Index 5}, an argument of 5 returns B, even
	/// though B sits at list position 1.
	/// </summary>
	public static string GetLoadLevelNameByIndex(int index) {
		string key = GartaLinConfig.ProductName;
		int productIndex = -1;
		if(IndexDictionary.TryGetValue(key, out productIndex) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		for(int i=0; i<Instance.DataList[productIndex].SceneBundleList.Count; i++){
			if(index == Instance.DataList[productIndex].SceneBundleList[i].Index){
				return Instance.DataList[productIndex].SceneBundleList[i].Name;
			}
		}
		return null;
	}
	/// <summary>
	/// Matches by scene Name; the first match wins, and null means no scene has this name.
	/// </summary>
	public static string GetLoadLevelUrl(string name) {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		for(int i=0; i<Instance.DataList[index].SceneBundleList.Count; i++){
			if(name == Instance.DataList[index].SceneBundleList[i].Name){
				return Instance.DataList[index].SceneBundleList[i].Url;
			}
		}
		return null;
	}
	/// <summary>
	/// -1 means no scene matched; a matched scene whose Version was absent or not a number gives 0.
	/// </summary>
	public static int GetLoadLevelVersion(string name) {
		string key = GartaLinConfig.ProductName;
		int index = -1;
		if(IndexDictionary.TryGetValue(key, out index) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		for(int i=0; i<Instance.DataList[index].SceneBundleList.Count; i++){
			if(name == Instance.DataList[index].SceneBundleList[i].Name){
				return Instance.DataList[index].SceneBundleList[i].Version;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same search by parsed Index as GetLoadLevelNameByIndex, but returns the Url.
	/// </summary>
	public static string GetLoadLevelUrl(int index) {
		string key = GartaLinConfig.ProductName;
		int productIndex = -1;
		if(IndexDictionary.TryGetValue(key, out productIndex) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		for(int i=0; i<Instance.DataList[productIndex].SceneBundleList.Count; i++){
			if(index == Instance.DataList[productIndex].SceneBundleList[i].Index){
				return Instance.DataList[productIndex].SceneBundleList[i].Url;
			}
		}
		return null;
	}
	/// <summary>
	/// -1 means no scene carries this Index.
	/// </summary>
	public static int GetLoadLevelVersion(int index) {
		string key = GartaLinConfig.ProductName;
		int productIndex = -1;
		if(IndexDictionary.TryGetValue(key, out productIndex) == false){
			Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
		}
		for(int i=0; i<Instance.DataList[productIndex].SceneBundleList.Count; i++){
			if(index == Instance.DataList[productIndex].SceneBundleList[i].Index){
				return Instance.DataList[productIndex].SceneBundleList[i].Version;
			}
		}
		return -1;
	}
	/// <summary>
	/// Path of the product's AssetBundleXmlFile element, or null when that element had no Path.
	/// </summary>
	public static string AssetBundleXmlUrl {
		get { 
			string key = GartaLinConfig.ProductName;
			int index = -1;
			if(IndexDictionary.TryGetValue(key, out index) == false) {
				Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
			}
			return Instance.DataList[index].AssetBundleXmlUrl;
		}
	}
	/// <summary>
	/// -1 when the product had no Version under AssetBundleXmlFile, 0 when the Version was not a
	/// number.
	/// </summary>
	public static int AssetBundleXmlVersion {
		get {
			string key = GartaLinConfig.ProductName;
			int index = -1;
			if(IndexDictionary.TryGetValue(key, out index) == false) {
				Debug.LogError("IndexDictionary.TryGetValue failed key:"+key);
			}
			return Instance.DataList[index].AssetBundleXmlVersion;
		}
	}

	/// <summary>
	/// instance is set before the coroutine starts, so Instance and the getters work once parsing
	/// ends.
	/// </summary>
	void Awake () {
		instance = this;
		ParsingDone = false;
		StartCoroutine("ParseXml");
	}

	private IEnumerator ParseXml() 
	{
		Debug.LogWarning("----------ProductConfigXmlParser.Parse()----------");
		// A second run on the same instance waits half a second for the first to finish and logs
		// if it still has not. It never parses again.
		if(DataList != null) {
			if(!ParsingDone) {
                //wait, if parsing is not started yet
                yield return new WaitForSeconds(0.5f);
                if(!ParsingDone) {
                    Debug.LogError("Illegal case!!!!!");
                }
			}
			yield break;
		}
		DataList = new List<ProductConfigData>();
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		
		WWW www = new WWW(GartaLinConfig.ProductConfigXmlUrl);
		yield return www;
		Debug.Log("www, url:"+GartaLinConfig.ProductConfigXmlUrl);
		if(www.error!=null)
		{
			// On a network error the shared error dialog shows the message, and the coroutine
			// stops with DataList empty and ParsingDone false.
			GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text = www.error+"\r\nPleas try again later.";
			GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
			yield break;
		}

		// The download must be an asset bundle holding a TextAsset named ProductConfigurations; a
		// missing asset, or one of another type, gives null.
		TextAsset textXml = www.assetBundle.Load("ProductConfigurations") as TextAsset;
		if(textXml==null)
		{
			GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text
				= "Currently, Server not stabilized\r\nPleas try again later.";
			GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
			www.assetBundle.Unload(true);
			yield break;
		}
		// The text is copied into doc before Unload(true), which destroys assets loaded from the
		// bundle, textXml included.
		doc.LoadXml(textXml.ToString());
		www.assetBundle.Unload(true);

		// Every Product element in the document becomes a record, in document order.
		XmlNodeList rootList = doc.GetElementsByTagName("Product");
		if(rootList.Count <= 0) {
			Debug.LogError("ProductConfigfigurations.xml has wrong format, Product tag name not found");
		} 
		else {
			for(int i = 0; i < rootList.Count; i++) {
				// One product per frame, so getters must wait for ParsingDone before reading.
				yield return null;
				
				XmlNode root                                = rootList[i];
				string name                                 = null;
				GoogleAds ads                               = null;
				_GartaLinAds gartalinAds                      = null;
				ProductUrl productUrl                       = null;
				string shopUrl                              = null;
				List<SceneBundleData> bundleList            = null;
				string assetBundleXmlUrl                    = null;
				// Stays -1 when the product has no AssetBundleXmlFile Version.
				int assetBundleXmlVersion                   = -1;
				foreach(XmlNode childNode in root.ChildNodes) {
					if(childNode.Name == "Name") {
						name = childNode.InnerText;
					}
					else if(childNode.Name == "Ads") {
						ads = ParseAds(childNode);
					}
					else if(childNode.Name == "GartaLinAds") {
						gartalinAds = ParseGartaLinAds(childNode);
					}
					else if(childNode.Name == "ProductUrl") {
						productUrl = ParseProductUrl(childNode);
					}
					else if(childNode.Name == "ShopUrl") {
						shopUrl = childNode.InnerText;
					} 
					else if(childNode.Name == "SceneAssetBundles") {
						bundleList = ParseSceneAsset(childNode);
					}
					else if(childNode.Name == "AssetBundleXmlFile") {
						foreach(XmlNode tmpNode in childNode.ChildNodes) {
							if(tmpNode.Name == "Path"){
								assetBundleXmlUrl = tmpNode.InnerText;
							}
							else if(tmpNode.Name == "Version"){
								int.TryParse(tmpNode.InnerText, out assetBundleXmlVersion);
							}
							else {
								Debug.LogError(string.Empty);
							}
						}
					} 
					else {
						// XML comments are child nodes too; skipping them keeps them out of the
						// error log.
						if(childNode.Name == "#comment") {
							continue;
						}
						Debug.LogError("childNode.Name:"+childNode.Name);
					}
				}
				DataList.Add(new ProductConfigData(name, ads, gartalinAds, productUrl, shopUrl, bundleList, assetBundleXmlUrl, assetBundleXmlVersion));
				// A repeated Name points at the later product; a null Name throws, which ends the
				// coroutine with ParsingDone false and the later products unread.
				IndexDictionary[name] = DataList.Count-1;
			}
			
			if(DataList.Count == 0) {
				Debug.LogError("There is no Titles");
			} 
		}
		Debug.LogWarning("++++++++++ProductConfigXmlParser.Parse() Done++++++++++");
		ParsingDone = true;
		// Added only once DataList and IndexDictionary are complete, so the new component starts
		// with the product data in place.
		gameObject.AddComponent<AssetBundleXmlParser>();
	}

	/// <summary>
	/// bool.TryParse accepts True or False in any letter case. Text that fails to parse gives false
	/// or 0, and an absent element keeps the constructor's default, which is the same.
	/// </summary>
	GoogleAds ParseAds(XmlNode adsRoot) {
		GoogleAds ads = new GoogleAds();
		foreach(XmlNode childNode in adsRoot.ChildNodes) {
			if(childNode.Name == "ShowInterstitial"){
				bool.TryParse(childNode.InnerText, out ads.ShowInterstitial);
			}
			else if(childNode.Name == "InterstitialRate"){
				int.TryParse(childNode.InnerText, out ads.InterstitialRate);
			}
			else if(childNode.Name == "ShowBanner"){
				bool.TryParse(childNode.InnerText, out ads.ShowBanner);
			}
			else if(childNode.Name == "BannerRate"){
				int.TryParse(childNode.InnerText, out ads.BannerRate);
			}
			else {
				Debug.LogError(string.Empty);
			}
		}
		return ads;
	}
	
	/// <summary>
	/// Path goes to Url; Sprite holds Name, DimentionW and DimentionH, and sizes that fail to parse
	/// become 0.
	/// </summary>
	_GartaLinAds ParseGartaLinAds(XmlNode adsRoot) {
		_GartaLinAds gartalinAds = new _GartaLinAds();
		foreach(XmlNode childNode in adsRoot.ChildNodes) {
			if(childNode.Name == "Path"){
				gartalinAds.Url = childNode.InnerText;
			}
			else if(childNode.Name == "Link"){
				gartalinAds.Link = childNode.InnerText;
			}
			else if(childNode.Name == "Sprite"){
				foreach(XmlNode tmpNode in childNode.ChildNodes) {
					if(tmpNode.Name == "Name"){
						gartalinAds.SpriteInfo.spirteName = tmpNode.InnerText;
					}
					else if(tmpNode.Name == "DimentionW"){
						int.TryParse(tmpNode.InnerText, out gartalinAds.SpriteInfo.width);
					}
					else if(tmpNode.Name == "DimentionH"){
						int.TryParse(tmpNode.InnerText, out gartalinAds.SpriteInfo.height);
					}
					else {
						Debug.LogError("tmpNode.Name:"+tmpNode.Name);
					}
				}
			}
			else {
				Debug.LogError("childNode.Name:"+childNode.Name);
			}
		}
		return gartalinAds;
	}

	/// <summary>
	/// Unknown language elements are only logged; absent ones stay null.
	/// </summary>
	ProductUrl ParseProductUrl(XmlNode productUrlRoot) {
		ProductUrl productUrl = new ProductUrl();
		foreach(XmlNode childNode in productUrlRoot.ChildNodes) {
			if(childNode.Name == "Kor"){
				productUrl.Kor = childNode.InnerText;
			}
			else if(childNode.Name == "Eng"){
				productUrl.Eng = childNode.InnerText;
			}
			else if(childNode.Name == "Chn"){
				productUrl.Chn = childNode.InnerText;
			}
			else {
				Debug.LogError(string.Empty);
			}
		}
		return productUrl;
	}

	List<SceneBundleData> ParseSceneAsset(XmlNode sceneBundlesRoot) {
		List<SceneBundleData> list = new List<SceneBundleData>();
		// Every child but a comment counts as a scene entry, so a stray node adds an empty one
		// with Index 0, which GetLoadLevelNameByIndex(0) can then match.
		foreach(XmlNode childNode in sceneBundlesRoot.ChildNodes) {
			if(childNode.Name == "#comment") {
				continue;
			}
			SceneBundleData sbd = new SceneBundleData();
			// Reads Name, Index, Path and Version; other grandchildren are ignored without a log,
			// and numbers that fail to parse give 0.
			foreach(XmlNode tmpNode in childNode.ChildNodes) {
				if(tmpNode.Name == "Name"){
					sbd.Name = tmpNode.InnerText;
				}
				else if(tmpNode.Name == "Index"){
					int.TryParse(tmpNode.InnerText, out sbd.Index);
				}
				else if(tmpNode.Name == "Path"){
					sbd.Url = tmpNode.InnerText;
				}
				else if(tmpNode.Name == "Version"){
					int.TryParse(tmpNode.InnerText, out sbd.Version);
				}
			}
			list.Add(sbd);
		}
		return list;
	}
    #endregion
	#region C:Functions
	#endregion
}

}
