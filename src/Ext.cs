/*
 * Returns every T found on a GameObject's immediate children, not on deeper descendants, walking
 * from the last child so the results come back in reverse sibling order.
 */
using System.Collections.Generic;

using UnityEngine;


public static class Ext{
    public static List<T> GetComponentsInDirectChildren<T>(GameObject gameObject) where T : Component{
        List<T> l = new List<T>();
        int i = gameObject.transform.childCount;
        while (i-- > 0){
            var t = gameObject.transform.GetChild(i).GetComponent<T>();
            if (t != null){
                l.Add(t);
            }
        }

        return l;
    }
}
