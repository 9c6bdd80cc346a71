using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace CrittersApp
{
	/// <summary>
	/// The critters' player: the dinosaurs' walker over the critters' models.
	/// </summary>
	public class PlayerHandlerEx : Dinosaurs.PlayerHandlerEx
	{
		protected override void Awake()
		{
			base.Awake();
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 1.8f;
			}
		}

		protected override List<BaseXmlParser._XmlData> XmlDataList
		{
			get { return CrittersXmlParser.Instance.DataList; }
		}
	}
}
