using UnityEngine;
using GartaLin;

namespace SolarSystem
{
	/// <summary>
	/// Details box for the planets (the view SolarSystem/DetailsBox): the planet's name only.
	/// </summary>
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(SolarSystemXmlParser.GetName(itemId));
		}

		protected override void SetDetailsInfo(int itemId)
		{
			// A planet has no grades and no size picture.
		}
	}
}
