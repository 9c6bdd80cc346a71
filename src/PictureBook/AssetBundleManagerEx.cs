/*
 * Downloads every asset bundle of one picture-book category and shows an update dialog when some
 * are not cached. The method waits for the asset-bundle XML and the cache, then picks the parsed
 * data list for the category. It counts the bundles missing at their listed version and downloads
 * each bundle in order, raising currentStep for each missing one. The Unity overrides only call
 * the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GartaLin;
using PictureBook;

namespace PictureBook
{
  public class AssetBundleManagerEx : AssetBundleManager
  {
    // ---------- Unity Methods ----------
    protected override void Awake()
    {
      base.Awake();
    }
    
    protected override void Start()
    {
      base.Start();
    }
    
    // Update is called once per frame
    protected override void Update()
    {
      base.Update();
    }
    
    public IEnumerator DownloadCategoryAssetBundle(PictureBookConfig._Category category, AssetBundleHandler.LoadListener listener, int listenerId = 0)
    {
      Debug.LogWarning("AssetBundleManagerEx.DownloadCategoryAssetBundle(), category:" + category);
      
      // Raised here and lowered only after every bundle in the category is done, so it stays
      // raised for the whole run.
      IsLoading++;

      while (!AssetBundleXmlParser.ParsingDone)
        yield return null;
      
      while (!Caching.ready)
        yield return null;

      int notCached = 0; // count the total number of units that needed download
      
      List<BaseXmlParser._XmlData> xmlDataList = null;
      
      // None, or any category not matched below, only logs an error and leaves xmlDataList null.
      if(category == PictureBookConfig._Category.Dinosaurs)
        xmlDataList = Dinosaurs.DinosaursXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Safari)
        xmlDataList = SafariApp.SafariXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Domestic)
        xmlDataList = DomesticApp.DomesticXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Birds)
        xmlDataList = BirdsApp.BirdsXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Critters)
        xmlDataList = CrittersApp.CrittersXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Wild)
        xmlDataList = WildApp.WildXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Insects)
        xmlDataList = InsectsApp.InsectsXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Beetles)
        xmlDataList = BeetlesApp.BeetlesXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Sealife)
        xmlDataList = SealifeApp.SealifeXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.Planets)
        xmlDataList = SolarSystem.SolarSystemXmlParser.Instance.DataList;
      else if(category == PictureBookConfig._Category.None)
        Debug.LogError(string.Empty);
      else
        Debug.LogError(string.Empty);
      
      
      // count the total number of units that needed download
      for (int i = 0; i < xmlDataList.Count; i++) {
        // Each entry's URL and version come from its name. For example, 5 entries with 2 not
        // cached at their version give notCached 2.
        string url = AssetBundleXmlParser.GetUrl(xmlDataList[i].Name);
        int version = AssetBundleXmlParser.GetVersion(xmlDataList[i].Name);
        if (!Caching.IsVersionCached(url, version))
          notCached++;
      }
      
      
      currentStep = 0;
      for (int i = 0; i < xmlDataList.Count; i++) {
        string url = AssetBundleXmlParser.GetUrl(xmlDataList[i].Name);
        int version = AssetBundleXmlParser.GetVersion(xmlDataList[i].Name);
        
        // Runs on the first loop pass only, if anything needs downloading. UpdateLabel gets the
        // total and the dialog opens once.
        if (notCached > 0) {
          StartCoroutine("UpdateLabel", notCached);
          notCached = 0; // Make this callback only called once
          
          updateDlgObj.SetActive(true);
          updatingLabel.enabled = true;
        }
        
        // The step rises only for uncached bundles, before their download. With two uncached
        // bundles it reads 1, then 2; cached ones leave it unchanged.
        if (!Caching.IsVersionCached(url, version))
          currentStep++;
        
        // Each yield waits for one download to finish, so bundles load one after another.
        yield return StartCoroutine(AssetBundleHandler.DownloadAssetBundle(url, version,
                                                                           listener, listenerId));
      }
      
      // The label updates stop and the dialog closes even when nothing needed downloading.
      StopCoroutine("UpdateLabel");
      updateDlgObj.SetActive(false);
      updatingLabel.enabled = false;
      
      IsLoading--;
    }
  }
}
