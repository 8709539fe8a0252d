/*
 * An event-system handler interface with a single HasChanged callback.
 */
using UnityEngine.EventSystems;

public interface IHasChanged : IEventSystemHandler {
	void HasChanged ();
}
