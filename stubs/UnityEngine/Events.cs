// Stand-in for the Unity engine: the event delegate that UI callbacks use.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
