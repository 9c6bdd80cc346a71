// Stand-in for CN Controls' namespaces CNUtilities and CNDataStructure: the scripts only import them.
namespace CNUtilities { class Namespace { } }
namespace CNDataStructure { class Namespace { } }
