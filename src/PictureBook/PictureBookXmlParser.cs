using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace PictureBook
{
	/// <summary>
	/// Base of the category parsers (Domestic, Sealife, Insects, ...): their entries carry the
	/// category and the main motion, which are looked up by item name in the shared dictionary.
	/// </summary>
	public class PictureBookXmlParser : BaseXmlParser
	{
		#region XmlData
		public class XmlData : BaseXmlParser._XmlData
		{
			public enum Motion
			{
				Unknown,
				Walk,
				Fly
			}
			
			public PictureBookConfig._Category Category;
			public Motion MainMotion;
			
			public XmlData(string name, int markerID
				, _XmlData.ShadowProperty shadow
				, _XmlData.ScaleProperty scale
				, PictureBookConfig._Category category
				, Motion motion) : base(name, markerID, shadow, scale)
			{
				Category = category;
				MainMotion = motion;
			}
		}
		#endregion XmlData
		
		#region Lookups
		/// <summary>
		/// Text of a MotionProperty element; anything but "Walk" or "Fly" is Unknown.
		/// </summary>
		protected static XmlData.Motion ParseMotion(string text)
		{
			if(text == "Walk")
			{
				return XmlData.Motion.Walk;
			}
			else if(text == "Fly")
			{
				return XmlData.Motion.Fly;
			}
			
			Debug.LogError("PictureBookXmlParser.ParseMotion(), unknown motion:" + text);
			return XmlData.Motion.Unknown;
		}
		
		/// <summary>
		/// Motion of the item; Unknown when the name is not a category item.
		/// </summary>
		public static XmlData.Motion GetMotion(string name)
		{
			XmlData data = GetXmlData(name);
			if(data == null)
			{
				return XmlData.Motion.Unknown;
			}
			return data.MainMotion;
		}
		
		/// <summary>
		/// Category of the item; None when the name is not a category item.
		/// </summary>
		public static PictureBookConfig._Category GetCategory(string name)
		{
			XmlData data = GetXmlData(name);
			if(data == null)
			{
				return PictureBookConfig._Category.None;
			}
			return data.Category;
		}
		
		/// <summary>
		/// Every entry of the shared dictionary, in parsing order: the items of all the categories
		/// parsed, which the frame-marker handler maps to their markers.
		/// </summary>
		public static ICollection<_XmlData> AllData
		{
			get { return dataDictionary.Values; }
		}
		
		private static XmlData GetXmlData(string name)
		{
			_XmlData data;
			if(dataDictionary.TryGetValue(name, out data) == false)
			{
				Debug.LogError("dataDictionary.TryGetValue() failed key:" + name);
				return null;
			}
			
			// Image targets and default objects share the dictionary but are no category items.
			return data as XmlData;
		}
		#endregion Lookups
	}
}
