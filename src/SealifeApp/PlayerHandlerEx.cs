using UnityEngine;
using System.Collections.Generic;
using GartaLin;

namespace SealifeApp
{
	/// <summary>
	/// The sea animals' player: the dinosaurs' walker over the sea animals' models, swimming slowly or fast
	/// where the land animals walk or run.
	/// </summary>
	public class PlayerHandlerEx : Dinosaurs.PlayerHandlerEx
	{
		protected override void Awake()
		{
			base.Awake();
			levelStatus = new ObjectStatusHandler.ObjectStatus[]
			{
				ObjectStatusHandler.ObjectStatus.Idle, ObjectStatusHandler.ObjectStatus.Swim, ObjectStatusHandler.ObjectStatus.SwimFast
			};
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				movementSpeed = 4;
			}
		}

		protected override List<BaseXmlParser._XmlData> XmlDataList
		{
			get { return SealifeXmlParser.Instance.DataList; }
		}

		/// <summary>
		/// Sea animals have no eating clip: Eat nods (the Yes status, the "yes" clip that SealifeApp's
		/// eat button is keyed to).
		/// </summary>
		protected override void EatButtonClick()
		{
			objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Yes;
		}
	}
}
