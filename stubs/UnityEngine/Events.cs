// Stand-in for the Unity engine's UnityEngine.Events namespace: InsectsApp's tool box imports it and uses nothing
// from it; a namespace of a referenced assembly exists only through a type, so it holds the plain UnityAction.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
