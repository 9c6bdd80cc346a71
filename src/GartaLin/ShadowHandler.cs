using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Sits on a model's "Blob Shadow Projector": the projector takes the shadow's field of view
	/// and aspect ratio from the model's data entry (the model is named after its entry).
	/// </summary>
	public class ShadowHandler : MonoBehaviour
	{
		#region MonoBehaviour
		void Awake()
		{
			string objName = transform.parent.name;
			BaseXmlParser._XmlData.ShadowProperty shadow = BaseXmlParser.GetShadowProperty(objName);

			Projector projector = GetComponent<Projector>();
			projector.fieldOfView = shadow.FieldOfView;
			projector.aspectRatio = shadow.AspectRatio;
		}
		#endregion MonoBehaviour
	}
}
