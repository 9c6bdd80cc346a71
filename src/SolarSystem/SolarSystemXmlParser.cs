/*
 * Loads planet settings from an XML document into a shared list and answers lookups from it
 * through static accessors. ParseXml downloads the text with WWW and adds a placeholder
 * "SolarSystem" entry first. It then turns each Planet element into a PlanetData, yielding one
 * frame per planet, and records each list index in IdDictionary under its marker ID. The static
 * getters map a name or ID to that index and cast the entry to PlanetData, so they depend on Awake
 * having set the instance and on parsing having filled the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

using UnityEngine;

using CNDataStructure;
using CNUtilities;
using GartaLin;
using PictureBook;

namespace SolarSystem
{
    public class SolarSystemXmlParser : PictureBookXmlParser
    {
        /// <summary>
        /// Per-moon values read from one child of a Satellites element; fields whose element is
        /// absent stay null or 0.
        /// </summary>
        public class SatelliteData
        {
            public string Name;
            public float Revolution;
            public float Rotation;
        }

        /// <summary>
        /// Planet entry stored in the inherited DataList; the constructor passes the name, marker
        /// ID and scale to the base, together with the Planets category and Motion.Unknown.
        /// </summary>
        public class PlanetData : PictureBookXmlParser.XmlData
        {
            public float Revolution;
            public float Rotation;
            public float Radius;
            /// <summary>
            /// Null for the "SolarSystem" placeholder; for parsed planets it is a list, which is
            /// empty when the element has no Satellites child.
            /// </summary>
            public List<SatelliteData> SatelliteList;
            public float AdjustRevolution;
            public float AdjustRotation;

            public PlanetData(string name, int frameMarkerID, _XmlData.ScaleProperty scaleProperty, float rev, float rot, float radius, List<SatelliteData> satelliteList, float adjustRev, float adjustRot)
                : base(name, frameMarkerID, null, scaleProperty, PictureBookConfig._Category.Planets, Motion.Unknown)
            {
                Revolution = rev;
                Rotation = rot;
                Radius = radius;
                SatelliteList = satelliteList;
                AdjustRevolution = adjustRev;
                AdjustRotation = adjustRot;
            }
        }
        
        /// <summary>
        /// Key under which the "SolarSystem" placeholder is registered in IdDictionary; a planet in
        /// the XML using the same FrameMarkerID makes IdDictionary.Add throw.
        /// </summary>
        public static int PlanetarySystemFrameMarkerID = -100;
        public static float BaseRotation = 20;
        
        /// <summary>
        /// Resolves the name to a marker ID, then the ID to a list index. When the ID is absent the
        /// error is logged, and TryGetValue has reset dataIndex to 0. The value is then taken from
        /// the entry at index 0, which ParseXml fills with the "SolarSystem" placeholder. The other
        /// getters follow the same pattern.
        /// </summary>
        public static float GetRevolution(string name)
        {
            int frameMarkerId = GetFrameMarkerID(name);
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(frameMarkerId, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).Revolution;
        }
        /// <summary>
        /// Same lookup as the name overload, starting from the marker ID directly.
        /// </summary>
        public static float GetRevolution(int id)
        {
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(id, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), ameMarkerId:" + id);
            }
			return ((PlanetData)Instance.DataList[dataIndex]).Revolution;
        }


        public static float GetRotation(string name)
        {
            int frameMarkerId = GetFrameMarkerID(name);
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(frameMarkerId, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).Rotation;
        }
        public static float GetRotation(int id)
        {
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(id, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), ameMarkerId:" + id);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).Rotation;
        }

        /// <summary>
        /// Returns the list object held by the entry itself, so changes made by a caller show up in
        /// later lookups.
        /// </summary>
        public static List<SatelliteData> GetSatellites(string name)
        {
            int frameMarkerId = GetFrameMarkerID(name);
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(frameMarkerId, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).SatelliteList;
        }
        public static List<SatelliteData> GetSatellites(int id)
        {
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(id, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), FrameMarkerId:" + id);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).SatelliteList;
        }

        public static float GetAdjustRevolution(string name)
        {
            int frameMarkerId = GetFrameMarkerID(name);
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(frameMarkerId, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).AdjustRevolution;
        }

        public static float GetAdjustRotation(string name)
        {
            int frameMarkerId = GetFrameMarkerID(name);
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(frameMarkerId, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
            }
            return ((PlanetData)Instance.DataList[dataIndex]).AdjustRotation;
        }


        /// <summary>
        /// Set in Awake to this component; the static getters read DataList through it.
        /// </summary>
        public static BaseXmlParser Instance {
			get
			{
				return instance;
			}
		}
		
		public static string GetName(int id)
		{
            int dataIndex = -1;
            if (!IdDictionary.TryGetValue(id, out dataIndex))
            {
                Debug.LogError("IdDictionary.TryGetValue(), key:" + id);
            }
			return Instance.DataList[dataIndex].Name;
		}

        private static BaseXmlParser instance;
		/// <summary>
		/// Maps a marker ID to its index in DataList; static, and only ever added to here.
		/// </summary>
		public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();

        /// <summary>
        /// Base setup runs first, then the static instance is published for the getters.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            instance = this;
        }
        
        protected override string GetFileName()
        {
            return "SolarSystemConfigurations.xml";
        }

        protected override IEnumerator ParseXml() {
			Debug.LogWarning("----------PlanetsXmlParser.Parse()----------");
			// An existing list is taken as already parsed, so the coroutine only flags completion
			// and stops.
			if (DataList == null) {
				DataList = new List<_XmlData >();
			} else {
				ParsingDone = true;
			  yield break;
			}
			
			Debug.Log("xmlPath:"+xmlPath);
			XmlDocument doc = new XmlDocument();
			WWW www = new WWW (xmlPath);
			
			yield return www;
			doc.LoadXml(www.text);
			XmlNodeList rootList = doc.GetElementsByTagName("Planet");
			Debug.Log("rootList.Count:"+rootList.Count);
			
			// With no Planet elements the list stays empty, without even the placeholder, and
			// parsing is marked done.
			if (rootList.Count <= 0)
			{
				Debug.LogWarning("++++++++++PlanetsXmlParser.Parse() Done++++++++++");
				ParsingDone = true;
				yield break;
			}
			


            // The "SolarSystem" entry sits at index 0, reached by ID like the planets.
            DataList.Add(new PlanetData("SolarSystem", PlanetarySystemFrameMarkerID, null, 0, 0, 0, null, 0, 0));
            // The placeholder is the first entry, so DataList.Count - 1 gives index 0.
            IdDictionary.Add(PlanetarySystemFrameMarkerID, DataList.Count - 1);

            // Example: with three Planet elements the list ends with four entries, and the planets
            // sit at indices 1 to 3.
            for (int i = 0; i < rootList.Count; i++)
            {
                // Yields once per planet so that a long file is spread over several frames.
                yield return null;
                XmlNode root = rootList[i];

                string name = null;
                // Defaults apply when a child element is missing. A missing FrameMarkerID stays
                // -1, but TryParse writes 0 on failure, so an unparsable number reads as 0.
                int markerID = -1;
                _XmlData.ScaleProperty scaleProperty = null;
                float revolution = 0;
                float rotation = 0;
                float radius = 0;
                List<SatelliteData> satelliteList = new List<SatelliteData>();
                satelliteList.Clear();
                float adjust_rev = 0;
                float adjust_rot = 0;

                foreach (XmlNode childNode in root.ChildNodes)
                {
                    if (childNode.Name == "Name")
                    {
                        name = childNode.InnerText;
                    }
                    else if (childNode.Name == "FrameMarkerID")
                    {
                        int.TryParse(childNode.InnerText, out markerID);
                    }
                    else if (childNode.Name == "Scale")
                    {
                        // The children of Scale are handed to the inherited ParseScaleProperty.
                        scaleProperty = ParseScaleProperty(childNode.ChildNodes);
                    }
                    else if (childNode.Name == "Revolution")
                    {
                        float.TryParse(childNode.InnerText, out revolution);
                    }
                    else if (childNode.Name == "Rotation")
                    {
                        float.TryParse(childNode.InnerText, out rotation);
                    }
                    else if (childNode.Name == "Radius")
                    {
                        float.TryParse(childNode.InnerText, out radius);
                    }
                    else if (childNode.Name == "Satellites")
                    {
                        XmlNodeList satellites = childNode.ChildNodes;
                        // Every child node of Satellites becomes one SatelliteData, whatever its
                        // element name.
                        for (int j = 0; j < satellites.Count; j++)
                        {
                            XmlNode satelliteNode = satellites[j];
                            
                            SatelliteData satelliteData = new SatelliteData();
                            foreach (XmlNode node in satelliteNode.ChildNodes)
                            {
                                if (node.Name == "Name")
                                {
                                    satelliteData.Name = node.InnerText;
                                }
                                else if (node.Name == "Revolution")
                                {
                                    float.TryParse(node.InnerText, out satelliteData.Revolution);
                                    // A 0 here means either a literal 0 or text that failed to
                                    // parse; both cases are logged, and the satellite is still
                                    // added.
                                    if (satelliteData.Revolution == 0)
                                    {
                                        Debug.LogError("----------------------------------------------------:" + node.InnerText);
                                    }
                                }
                                else if (node.Name == "Rotation")
                                {
                                    float.TryParse(node.InnerText, out satelliteData.Rotation);
                                }
                            }
                            satelliteList.Add(satelliteData);
                        }
                    }
                    else if (childNode.Name == "AdjustRevolution")
                    {
                        float.TryParse(childNode.InnerText, out adjust_rev);
                    }
                    else if (childNode.Name == "AdjustRotation")
                    {
                        float.TryParse(childNode.InnerText, out adjust_rot);
                    } else if (childNode.Name == "#comment") {
                        continue;
                    }
                    else
                    {
                        Debug.LogError("childNode.Name:" + childNode.Name);

                    }
                }
                DataList.Add(new PlanetData(name, markerID, scaleProperty, revolution, rotation, radius, satelliteList, adjust_rev, adjust_rot));
                // Add throws if two planets share a marker ID, including two that both lack
                // FrameMarkerID and so both use -1.
                IdDictionary.Add(markerID, DataList.Count - 1);
            }

            if (DataList.Count == 0)
                Debug.LogError("There is no Titles");
			
			Debug.LogWarning("++++++++++PlanetsXmlParser.Parse() Done++++++++++");
			// Set last, after all entries and index mappings exist; other components poll this
			// flag.
			ParsingDone = true;
		}


    }
}
