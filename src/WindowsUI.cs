/*
 * Holds window creation prefabs and the inbox behind a static inst field, and can toggle the
 * inbox's visibility.
 */
using UnityEngine;

public class WindowsUI : MonoBehaviour {
    public static WindowsUI inst;

    [Header("Creation Prefabs")]
    public GameObject windowsPanelPrefab;
    public GameObject mapPrefab;

    public GameObject inbox;

    public void ToggleInbox() {
        inbox.gameObject.SetActive(!inbox.gameObject.activeSelf);
    }
}
