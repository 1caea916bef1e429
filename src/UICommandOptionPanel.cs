using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the palette of command nodes; a node taken out of the palette is replaced in place so the
/// palette always keeps one of each.
/// </summary>
public class UICommandOptionPanel : MonoBehaviour {

	/// <summary>
	/// the prefab to spawn when we replace an object in the objects list
	/// </summary>
	public GameObject prefabCommandNode;

	/// <summary>
	/// The set of all command nodes that exist within this panel.
	/// Must be populated with UICommandNode objects.
	/// </summary>
	public List<GameObject> objects;

	private void Awake() {
		foreach(GameObject obj in objects) {
			//tell all the objects that this is the panel they are attached to.
			obj.GetComponent<UICommandNode>().panel = this;
		}
	}

	/// <summary>
	/// Call when you want to remove an object reference from the list.
	/// Triggers a replace, where the node will be hidden back into the panel and a new thing is put in its place.
	/// </summary>
	public void RemoveCommandNode(UICommandNode reference) {
		for(int i = 0; i < objects.Count; i++) {
			if (objects[i] == reference.gameObject) {
				// Position and size are read before reparenting, since moving the node changes its
				// sibling index and layout size.
				Transform prevPar = reference.transform.parent;
				int prevID = reference.transform.GetSiblingIndex();
				Vector2 prevNodeSize = reference.GetComponent<RectTransform>().rect.size;
				reference.transform.SetParent(transform);

				objects[i] = Instantiate(prefabCommandNode, prevPar);
				objects[i].GetComponent<RectTransform>().sizeDelta = prevNodeSize;
				objects[i].transform.SetSiblingIndex(prevID);
				UICommandNode newNode = objects[i].GetComponent<UICommandNode>();
				newNode.panel = this;
				newNode.AssignType(reference.associatedType);
				// The new node is typed from the removed one so the palette keeps the same type in
				// the same slot.
				return;
			}
		}
	}
}
