/*
 * Keeps the UI windows under this object stacked in click order. A left click brings the topmost
 * window under the mouse to the front by making it the last sibling, which the UI draws on top.
 * ManageNewWindows limits the tracked windows to ten by destroying the oldest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WindowPriorityHandler : MonoBehaviour{
    public static WindowPriorityHandler inst;
    public List<Transform> childrenOrder;

    void Awake(){
        inst = this;
    }

    void OnDestroy(){
        inst = null;
    }

    void Update(){
        // check window
        // if found window
        //   switch order 
        if (Input.GetMouseButtonDown(0)){ // left mouse down
            PromoteChild(GetAllWindowsInContactWithMouse());
        }
    }

    public List<Transform> GetAllWindowsInContactWithMouse(){
        // this search happens in reverse order.

        List<Transform> windowContainers = new List<Transform>(); //The container around the paper window.
        foreach (var child in Ext.GetComponentsInDirectChildren<RectTransform>(this.gameObject)){
            // The mouse point is converted into each child's local space and tested against its
            // rect, so every overlapping window under the cursor is collected.
            if (child.rect.Contains(child.transform.InverseTransformPoint(Input.mousePosition))){
                windowContainers.Add(child.transform);
            }
        }
        return windowContainers;
    }

    public void PromoteChild(List<Transform> childrenToCheck){
        if(childrenToCheck.Count() == 0)
        {
            return;
        }
        Transform childToPromote = null;
        int latestIndex = -1;
        foreach(var child in childrenToCheck){
            // Only the window with the highest sibling index is promoted, since it is the one
            // drawn on top; the windows behind it keep their order.
            if (child.GetSiblingIndex() > latestIndex){
                childToPromote = child;
                latestIndex = child.GetSiblingIndex();
            }
        }
        childToPromote.SetAsLastSibling();
    }

    public void ManageNewWindows(){
        // This expects the newly opened window to be the last child at call time. Adding an
        // eleventh destroys the first window tracked.
        childrenOrder.Add(this.transform.GetChild(this.transform.childCount - 1));
        if (childrenOrder.Count() > 10) // too many windows. destory first
        {
            GameObject.Destroy(childrenOrder[0].gameObject);
            childrenOrder.RemoveAt(0);
        }
    }
}
