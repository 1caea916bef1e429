/*
 * Lets the player drag a command panel to reorder it in its command list. Drag start and end hand
 * the panel to the list's rearrange start and finish, each with a drop sound; each drag step moves
 * the panel by the pointer delta and updates the rearrange bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICommandPanelDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UICommandPanel associatedPanel;

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        associatedPanel.commandList.BeginRearrangeCommandPanel(associatedPanel);
        SoundHandler.handler.playDrop();
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        associatedPanel.GetComponent<RectTransform>().anchoredPosition += eventData.delta;
        associatedPanel.commandList.UpdateRearrangeBarPosition();
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        associatedPanel.commandList.EndRearrangeCommandPanel(associatedPanel);
        SoundHandler.handler.playDrop();
    }
}
