using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Target handler of the frame-marker root (children "FrameMarker&lt;id&gt;"). The app's subclass
	/// maps the marker ids of its data to models (Initialize) and loads them (PostTrackingFound).
	/// </summary>
	public abstract class FrameMarkersHandler : BaseTargetHandler
	{
	}
}
