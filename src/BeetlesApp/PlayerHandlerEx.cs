using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace BeetlesApp
{
	/// <summary>
	/// The beetles' player: the dinosaurs' walker over the beetles' models.
	/// </summary>
	public class PlayerHandlerEx : Dinosaurs.PlayerHandlerEx
	{
		protected override void Awake()
		{
			base.Awake();
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 0.3f;
			}
		}

		protected override List<BaseXmlParser._XmlData> XmlDataList
		{
			get { return BeetlesXmlParser.Instance.DataList; }
		}
	}
}
