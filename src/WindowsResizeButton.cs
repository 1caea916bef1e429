/*
 * Passes each drag's pointer delta to ResizeWindow on the assigned WindowsPanel.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class WindowsResizeButton : MonoBehaviour, IDragHandler {
    public WindowsPanel window;

    void IDragHandler.OnDrag(PointerEventData eventData) {
        window.ResizeWindow(eventData.delta);
    }
}
