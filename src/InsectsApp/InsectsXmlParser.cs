/*
 * Loads the insect configuration XML into the shared DataList of InsectData and an index keyed by
 * frame-marker ID. Awake publishes the component as the static Instance. ParseXml fills the list
 * once and sets ParsingDone. GetName and GetData resolve entries through IdDictionary, so they
 * only give real data after parsing ends. Each Object element becomes one InsectData built from
 * its Name, FrameMarkerID, Shadow, Scale, MotionProperty, Features and AnimationSpeed children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

using GartaLin;
using PictureBook;

namespace InsectsApp
{
  public class InsectsXmlParser : PictureBookXmlParser
  {
    /// <summary>
    /// Set in Awake; null until then, so Instance callers need the component to have woken first.
    /// </summary>
    private static BaseXmlParser instance;

    /// <summary>
    /// Maps FrameMarkerID to its position in DataList, in parse order: if the third Object has
    /// marker 7, the map gets 7 → 2.
    /// </summary>
    public static Dictionary<int, int> IdDictionary = new Dictionary<int, int>();

    public static BaseXmlParser Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// When the id is absent, TryGetValue sets index to 0. So after the error log, the first
    /// entry's name is returned.
    /// </summary>
    public static string GetName(int id)
    {
      int index = -1;
      if (!IdDictionary.TryGetValue(id, out index))
        Debug.LogError("IdDictionary.TryGetValue(), key:" + id);
      return Instance.DataList[index].Name;
    }

    /// <summary>
    /// Turns the name into a marker ID with the inherited GetFrameMarkerID, then indexes DataList
    /// the same way as GetName. The cast holds for entries this parser adds, since it only adds
    /// InsectData.
    /// </summary>
    public static InsectData GetData(string name)
    {
      int id = GetFrameMarkerID(name);

      int index = -1;
      if (!IdDictionary.TryGetValue(id, out index))
        Debug.LogError("IdDictionary.TryGetValue(), name:" + name);
      return (InsectData)Instance.DataList[index];
    }
    
    protected override void Awake()
    {
      // The base wake-up runs before the static instance is published.
      base.Awake();
      instance = this;
    }
    
    protected override string GetFileName()
    {
      return "InsectsConfigurations.xml";
    }
    
    protected override IEnumerator ParseXml()
    {
      Debug.LogWarning("----------InsectsXmlParser.Parse()----------");
      
      // Parsing happens only once. If a list already exists, the method just flags ParsingDone and
      // returns.
      if (DataList == null)
        DataList = new List<_XmlData>();
      else {
        ParsingDone = true;
        yield break;
      }
      
      XmlDocument doc = new XmlDocument();
      // Downloads the file at xmlPath, waits for it to finish, loads its text into the document
      // and then disposes the request.
      WWW www = new WWW(xmlPath);
      yield return www;
      doc.LoadXml(www.text);
      www.Dispose();

      XmlNodeList root_list = doc.GetElementsByTagName("Object");
      // With no Object elements, an error is logged but ParsingDone is still set at the end.
      if (root_list.Count <= 0)
        Debug.LogError("XML/InsectsConfigurations has wrong format");
      else {
        for (int i = 0; i < root_list.Count; i++) {
          // Yields one frame per Object, so a long file is parsed across several frames.
          yield return null;
          
          XmlNode root = root_list[i];

          var eng_name = default(string);
          var features = default(Features);
          var animation_speed = default(AnimationSpeed);
          // A missing FrameMarkerID stays -1. A present but unparsable one becomes 0, because
          // TryParse writes 0 on failure.
          var frame_marker_id = -1;
          var scale_property = default(_XmlData.ScaleProperty);
          var motion = XmlData.Motion.Unknown;
          var shadow = default(_XmlData.ShadowProperty);
          // Child tags are matched by exact name. Comments are skipped and any other tag only logs
          // an error.
          foreach (XmlNode child_node in root.ChildNodes) {
            if (child_node.Name == "Name")
              eng_name = child_node.InnerText;
            else if (child_node.Name == "FrameMarkerID")
              int.TryParse(child_node.InnerText, out frame_marker_id);
            else if (child_node.Name == "Shadow")
              shadow = ParseShadowProperty(child_node.ChildNodes);
            else if(child_node.Name == "Features") {
              // Starts with all values at zero; a value that fails to parse also ends up 0.
              features = new Features();
              XmlNodeList feature_list = child_node.ChildNodes;
              for (int j = 0; j < feature_list.Count; j++) {
                XmlNode node = feature_list[j];
                
                if (node.Name == "Danger")
                  int.TryParse(node.InnerText, out features.dangerLevel);
                else if (node.Name == "Attack")
                  int.TryParse(node.InnerText, out features.attackPoint);
                else if (node.Name == "Defense")
                  int.TryParse(node.InnerText, out features.defensePoint);
              }
            }
            else if (child_node.Name == "AnimationSpeed") {
              // Same pattern as Features: speeds start at 0 and unparsable text also gives 0.
              animation_speed = new AnimationSpeed();
              XmlNodeList list = child_node.ChildNodes;
              for (int j = 0; j < list.Count; j++) {
                XmlNode node = list[j];
                
                if(node.Name == "Attack_01")
                  float.TryParse(node.InnerText, out animation_speed.Attack_01);
                else if (node.Name == "Roar")
                  float.TryParse(node.InnerText, out animation_speed.Roar);
                else if (node.Name == "Walk")
                  float.TryParse(node.InnerText, out animation_speed.Walk);
                else if(node.Name == "RunFast")
                  float.TryParse(node.InnerText, out animation_speed.RunFast);
              }
            }
            else if (child_node.Name == "Scale") {
              scale_property = ParseScaleProperty(child_node.ChildNodes);
            }
            else if (child_node.Name == "MotionProperty") {
              motion = ParseMotion(child_node.InnerText);
            }
            else if (child_node.Name == "#comment")
              ; // annotation line on file
            else
              Debug.LogError("childNode.Name:" + child_node.Name);
          }
          

          DataList.Add(new InsectData(eng_name, frame_marker_id, shadow, motion, scale_property, features, animation_speed));
          // The index is Count-1 because the entry was just appended. A repeated FrameMarkerID
          // makes Add throw after the InsectData is already in the list.
          IdDictionary.Add(frame_marker_id, DataList.Count-1);
        }
        
        if (DataList.Count == 0)
          Debug.LogError("There is no Titles");
      }
      
      Debug.LogWarning("++++++++++InsectsXmlParser.Parse() Done++++++++++");

      ParsingDone = true;
    }

    /// <summary>
    /// One insect's parsed entry, with its category fixed to Insects and carrying its features and
    /// animation speeds.
    /// </summary>
    public class InsectData : XmlData
    {
      public Features Features;

      public AnimationSpeed AniSpeed;

      public InsectData(string name, int markerID, _XmlData.ShadowProperty shadow, Motion motion, _XmlData.ScaleProperty scaleProperty,
                       Features features, AnimationSpeed speed)
      : base(name, markerID, shadow, scaleProperty, PictureBookConfig._Category.Insects, motion)
      {
        AniSpeed = speed;
        Features = features;
      }
    }

    /// <summary>
    /// Danger, attack and defense values from the XML, defaulting to zero. The second constructor
    /// copies another instance field by field.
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
    /// Playback speeds for four named animations, defaulting to zero. It can be built from values
    /// or copied from another instance.
    /// </summary>
    public class AnimationSpeed
    {
      public float Attack_01;
      public float Roar;
      public float Walk;
      public float RunFast;

      public AnimationSpeed()
      {
        Attack_01 = 0;
        Roar = 0;
        Walk = 0;
        RunFast = 0;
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
  }
}
