/*
 * Lets a UI element be dragged with the pointer. The start position and parent are recorded when
 * dragging begins. When it ends, an unchanged parent means no drop reparented the element, so it
 * snaps back; a new parent plays a sound and swaps which parent has its LayoutElement enabled.
 */
using UnityEngine.EventSystems;
using UnityEngine;
public class DragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler,IEndDragHandler,IPointerDownHandler {
	
	/// <summary>
	/// Static, so it is shared by all instances and cleared when any drag ends.
	/// </summary>
	public static GameObject itemBeingDragged;
	
	Vector3 startPosition;
	Transform startParent;
    public AudioClip btnSound;
    public AudioClip ding;
    public AudioSource _audio;
    public AudioSource _audio2;
	public void OnBeginDrag (PointerEventData eventData)
	{
		itemBeingDragged = gameObject;
		startPosition = transform.position;
		startParent = transform.parent;
		// Lets the target under the pointer, not this element, receive the drop.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		print("On Drag???????????????????????????");
	}

	public void OnDrag (PointerEventData eventData)
	{
		transform.position = eventData.position;
	}
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_audio2 != null) {
            _audio2.clip = btnSound;
            _audio2.Play();
        }
    }
	public void OnEndDrag (PointerEventData eventData)
	{
		itemBeingDragged = null;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		if(transform.parent == startParent)
		{
			transform.position = startPosition;
		}
        else
        {
            _audio.clip = ding;
            _audio.Play();
            if (transform.parent.GetComponent<UnityEngine.UI.LayoutElement>() != null)
            {
                transform.parent.GetComponent<UnityEngine.UI.LayoutElement>().enabled = false;
            }
            // Re-enables the old parent's LayoutElement only once that parent holds no children.
            if (startParent.GetComponent<UnityEngine.UI.LayoutElement>() != null && startParent.transform.childCount == 0)
            {
                startParent.GetComponent<UnityEngine.UI.LayoutElement>().enabled = true;
            }
        }
	}

}
