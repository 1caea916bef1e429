/*
 * Prints a short message to the console when a UI drag on this object starts, on each drag update,
 * and when it ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class dragtest : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startDragPos;
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        print("bdrag");
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        print("ondrag");
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        print("edrag");
    }
}
