/*
 * Dragging the title bar moves windowToMove by each pointer delta, then clamps its anchored
 * position to x in -350..1870 and y in -1020..0 so the window stays on screen.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class TitleBar : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public RectTransform windowToMove;

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
    }
    void IDragHandler.OnDrag(PointerEventData eventData) {
        windowToMove.Translate(eventData.delta);

        //clamp panel position to keep it on screen
        Vector2 panelAnchoredPos = windowToMove.anchoredPosition;
        // Example: a drag that pushes x to 1900 leaves it at 1870; y above 0 snaps back to 0.
        if (panelAnchoredPos.x < -350) {
            panelAnchoredPos.x = -350;
        }
        else if (panelAnchoredPos.x > 1870) {
            panelAnchoredPos.x = 1870;
        }
        if (panelAnchoredPos.y > 0) {
            panelAnchoredPos.y = 0;
        }
        else if (panelAnchoredPos.y < -1020) {
            panelAnchoredPos.y = -1020;
        }
        windowToMove.anchoredPosition = panelAnchoredPos;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData) {
        
    }
}
