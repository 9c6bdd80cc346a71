// Stand-in for Vuforia (QCAR): the old namespace QCARUnityIntegration, which a script imports but calls nothing from.
// A namespace is known to an importing assembly only through a type in it, so it holds one empty marker.

namespace QCARUnityIntegration
{
	internal static class NamespaceMarker
	{
	}
}
