// Stand-in for CN Controls: its namespaces CNUtilities and CNDataStructure, which scripts import but call nothing from.
// A namespace is known to an importing assembly only through a type in it, so each holds one empty marker.

namespace CNUtilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace CNDataStructure
{
	internal static class NamespaceMarker
	{
	}
}
