/*
 * Treats its first child as the held item. A drop on an empty slot reparents the dragged item
 * here, a drop on a full slot swaps the two, and both notify IHasChanged handlers upward.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IDropHandler
{
	public GameObject item 
	{
		get{
			if(transform.childCount > 0)
			{
				return transform.GetChild(0).gameObject;
			}
				return null;

		}
	}
		
	public void OnDrop(PointerEventData eventData)
	{
		if(!item)
		{
            DragHandeler.itemBeingDragged.transform.SetParent(transform);
            ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());
        }
			else
		{
            // The held item must move first, while the dragged item's parent is still its old
            // slot.
            item.transform.SetParent(DragHandeler.itemBeingDragged.transform.parent);
            DragHandeler.itemBeingDragged.transform.SetParent (transform);            
            ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());            
        }
        

    }

   


}
