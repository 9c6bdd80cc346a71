/*
 * Downloads asset bundles through AssetBundleHandler and keeps a count of downloads in flight.
 * That count blocks gestures, hides the topmost UI camera and shows an update dialog with an
 * animated progress label. Both download coroutines raise the count first and wait for the cache.
 * They show the dialog only when the bundle version is not already cached. When the last download
 * finishes, the count returns to zero, which restores input and the camera, hides the dialog and
 * resets the step counter. Start must run before any download, since it fetches the dialog and its
 * label.
 */
using System.Collections;
using UnityEngine;

namespace GartaLin
{
    public class AssetBundleManager : MonoBehaviour
    {
		private AssetBundleXmlParser parser;
		
		protected GameObject	updateDlgObj;
		protected UILabel 		updatingLabel;
		private int				isLoading;
		protected int			currentStep;
		
		/// <summary>
		/// Each ++ or -- runs this setter again. A count above zero blocks gestures and turns off
		/// the topmost camera, unless an error, exit or network warning dialog is active, in which
		/// case the camera is left on. A count of zero turns both back on, and a negative count
		/// only logs an error.
		/// </summary>
		protected int IsLoading
		{
			get {return isLoading;}
			set
			{
	            isLoading = value;
	            if (isLoading > 0)
	            {
					IT_GestureEx.DisableUserInteraction = true;
					
					if (GlobalObjectUtilities.ErrorDlgObj.activeSelf
						|| GlobalObjectUtilities.ExitDlgObj.activeSelf
						|| GlobalObjectUtilities.NetworkWarningDlgObj.activeSelf)
					{
					}
					else
					{
						GlobalObjectUtilities.UITopmostCamera.enabled = false;
					}
	            }
	            else if (isLoading == 0)
	            {
					IT_GestureEx.DisableUserInteraction = false;
					
	                GlobalObjectUtilities.UITopmostCamera.enabled = true;
	            }
	            else
	            {
	                Debug.LogError("");
	            }
			}
		}
		
		#region new

		// Use this for initialization
		protected virtual void Awake()
		{
			
		}
	
		// Use this for initialization
		protected virtual void Start ()
		{
			this.updateDlgObj = GlobalObjectUtilities.UpdateDlgObj;
			this.updateDlgObj.SetActive(false);
			this.updatingLabel = this.updateDlgObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		}

		// Update is called once per frame
		protected virtual void Update ()
		{
			
		}
		
		/// <summary>
		/// Only in debug builds, and only while a download is in flight, this draws a one-pixel
		/// modal window at the top-left corner.
		/// </summary>
		private void OnGUI()
		{
	        if (Debug.isDebugBuild && (this.IsLoading > 0))
	        {
	            GUI.ModalWindow(0, new Rect(0, 0, 1, 1), this.DoMyWindow, "downloading");
	        }
		}
		
		private void DoMyWindow(int windowID)
		{
			
		}
		
		/// <summary>
		/// Downloads by explicit url and version, raising the count before waiting for the cache so
		/// input stays blocked during the wait.
		/// </summary>
		public IEnumerator DownloadAssetBundle(string url, int version, AssetBundleHandler.LoadListener listener, int listenerId = 0)
		{
			Debug.LogWarning("AssetBundleManager.DownloadAssetBundle(), url:"+url);
			
	        this.IsLoading++;

            while (!Caching.ready)
            {
                yield return null;
            }

	        if (!Caching.IsVersionCached(url, version))
	        {
				// Just in case
				this.StopCoroutine("UpdateLabel");
	            // The label animation is restarted with the current count as its total, so the
	            // second of two overlapping uncached downloads makes the label read
	            // (currentStep/2).
	            this.StartCoroutine("UpdateLabel", this.IsLoading);
	            this.updateDlgObj.SetActive(true);
	        }
			
			yield return StartCoroutine(AssetBundleHandler.DownloadAssetBundle(url, version, listener, listenerId));
	            
            // currentStep counts downloads finished in the current batch and is reset only when
            // the count drops back to zero.
            this.currentStep++;
			
            this.IsLoading--;
			
            if (this.IsLoading == 0)
            {
				// Just in case
				this.StopCoroutine("UpdateLabel");
                this.updateDlgObj.SetActive(false);
				this.currentStep = 0;
            }
            else if (this.IsLoading < 0)
            {
                Debug.LogError("");
            }
		}
		
		/// <summary>
		/// Name-based overload: waits for the bundle XML to finish parsing, then looks up the url
		/// and version by name before following the same path as the overload above.
		/// </summary>
		public IEnumerator DownloadAssetBundle(string name, AssetBundleHandler.LoadListener listener, int listenerId = 0)
		{
			Debug.LogWarning("AssetBundleManager.DownloadAssetBundle(), name:"+name);
			
			this.IsLoading++;
			
	        if (AssetBundleXmlParser.ParsingDone == false)
	        {
	            while (AssetBundleXmlParser.ParsingDone == false)
	                yield return null;
	        }
			
			string url = AssetBundleXmlParser.GetUrl(name);
			int version = AssetBundleXmlParser.GetVersion(name);
			
            while (!Caching.ready)
            {
                yield return null;
            }

	        if (!Caching.IsVersionCached(url, version))
	        {
				// Just in case
				this.StopCoroutine("UpdateLabel");
	            this.StartCoroutine("UpdateLabel", this.IsLoading);
	            this.updateDlgObj.SetActive(true);
	        }
			
			yield return StartCoroutine(AssetBundleHandler.DownloadAssetBundle(url, version, listener, listenerId));
	            
            this.currentStep++;
			
            this.IsLoading--;
			
            if (this.IsLoading == 0)
            {
				// Just in case
				this.StopCoroutine("UpdateLabel");
                this.updateDlgObj.SetActive(false);
				this.currentStep = 0;
            }
            else if (this.IsLoading < 0)
            {
                Debug.LogError("");
            }
		}
		
        /// <summary>
        /// Runs until stopped by name. Every second, i cycles 1, 2, 3, 0, appending one, two, three
        /// or no dots. With currentStep 1 and totalStep 3, the second tick shows the word plus
        /// "(1/3)..". When totalStep is 1, the step text is dropped and only the dots show.
        /// </summary>
        IEnumerator UpdateLabel(int totalStep)
        {
            int i = 0;
			string text = LanguageXmlParser.GetWord("update...");
            while (true)
            {
                yield return new WaitForSeconds(1);

                i++;

                i = i % 4;
				
				string temp = text + "(" + this.currentStep + "/" + totalStep + ")";
				if (totalStep == 1)
				{
					temp = string.Empty;
				}

                if (i == 0)
                {
                    this.updatingLabel.text = temp;
                }
                else if (i == 1)
                {
                    this.updatingLabel.text = temp + ".";
                }
                else if (i == 2)
                {
                    this.updatingLabel.text = temp + "..";
                }
                else
                {
                    this.updatingLabel.text = temp + "...";
                }
            }
        }
#endregion
    }
}
