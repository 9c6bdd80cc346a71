/*
 * A Unity component that downloads an XML file of image target settings and turns each Target
 * element's Name, Trackable and BaseScale children into an XmlData record appended to DataList. It
 * also stores each target name's list position in the static IndexDictionary. Awake publishes the
 * component through the static Instance before running the base Awake. ParseXml is a coroutine
 * that waits for the download at xmlPath, yields once per target, and sets ParsingDone at the end.
 * GetTrackableName looks up a name in dataDictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Xml;

namespace GartaLin
{
    public class ImageTargetXmlParser: BaseXmlParser 
    {
        public class XmlData : BaseXmlParser._XmlData
        {
            public string TrackableName;
            public float BaseScale;
            
            /// <summary>
            /// Only the name is forwarded; the base constructor gets 0 and two nulls.
            /// </summary>
            public XmlData(string name, string trackableName, float baseScale) 
                :base(name, 0, null, null)
            {
                TrackableName = trackableName;
                BaseScale = baseScale;
            }
        }
        
        static ImageTargetXmlParser instance;
        /// <summary>
        /// Static, so every instance shares it, and this code never clears it.
        /// </summary>
        public static Dictionary<string, int> IndexDictionary = new Dictionary<string, int>();
        /// <summary>
        /// On a missing key the error is logged but execution goes on, and reading TrackableName
        /// then throws NullReferenceException. An entry of another _XmlData subtype makes the cast
        /// throw instead.
        /// </summary>
        public static string GetTrackableName(string name)
        {
            BaseXmlParser._XmlData data;
            if(!dataDictionary.TryGetValue(name, out data))
            {
                Debug.LogError("dataDictionary.TryGetValue() failed key:" + name);
            }
            return ((XmlData) data).TrackableName;
        }
        
        public static ImageTargetXmlParser Instance
        {
            get { return instance; }
        }
        
        protected override string GetFileName()
        {
            return "Vuforia/ImageTargetConfigurations.xml";
        }
        
        protected override void Awake()
        {
            // Assigned before base.Awake, so code reached from it already sees Instance.
            instance = this;
            base.Awake();
        }
        
        protected override IEnumerator ParseXml()
        {
            Debug.LogWarning("----------ImageTargetXmlParser.Parse()----------");
            // A non-null DataList means parsing already started, so the coroutine exits without
            // re-reading. It logs an empty error if that earlier run has not finished.
            if(DataList == null)
            {
                DataList = new List<BaseXmlParser._XmlData>();
            }
            else
            {
                if(!ParsingDone)
                {
                    Debug.LogError("");
                }
                yield break;
            }


            XmlDocument doc = new XmlDocument();

            Debug.Log("xmlPath:" + xmlPath);
            WWW www = new WWW(xmlPath);
            // Waits for the download to finish; LoadXml then throws if the text is not well-formed
            // XML.
            yield return www;
            doc.LoadXml(www.text);
            www.Dispose();
            XmlNodeList rootList = doc.GetElementsByTagName("Target");
            if(rootList.Count > 0)
            {
                for(int i = 0; i < rootList.Count; ++i)
                {
                    // Waits one frame before each target, so five targets take at least five
                    // frames.
                    yield return null;
                    string targetName = null;
                    string trackableName = null;
                    float baseScale = 0.0f;

                    XmlNode root = rootList[i];
                    foreach (XmlNode childNode in root.ChildNodes)
                    {
                        if(childNode.Name == "Name")
                        {
                            targetName = childNode.InnerText;
                        }
                        else if(childNode.Name == "Trackable")
                        {
                            trackableName = childNode.InnerText;
                        }
                        else if(childNode.Name == "BaseScale")
                        {
                            // A missing or unparsable BaseScale leaves 0, and parsing follows the
                            // current culture.
                            float.TryParse(childNode.InnerText, out baseScale);
                        }
                    }
                    DataList.Add(new XmlData(targetName, trackableName, baseScale));
                    // Throws if a Target has no Name; a Name met again points at the later entry. The
                    // stored index is this entry's position in DataList, so the third target maps to 2.
                    IndexDictionary[targetName] = DataList.Count - 1;
                }
            }

            // ParsingDone is still set when no Target elements were found.
            if(DataList.Count == 0)
            {
                Debug.LogError("There is no Titles");
            }
            Debug.LogWarning("++++++++++ImageTargetXmlParser.Parse()++++++++++");
            ParsingDone = true;
        }
    }
}
