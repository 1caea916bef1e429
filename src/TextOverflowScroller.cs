using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// While hovered, moves obj up and down between its start position and noOfLinesOffset lines above
/// it.
/// </summary>
public class TextOverflowScroller : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    Text txt;
    public float noOfLinesOffset = 0; //float representing the amount of lines that should be considered "extra" in the scroll
    public float lineHeight = 10; //the height of a line (including space between)
    public float scrollMult = 75; //the speed of the scroll
    Vector3 origPos; //original position of the text
    float offsetDeltaSign = 1; //the direction of the scroll (bounces between up and down)
    bool scrolling;
    public GameObject obj; //the object the script is acting upon (specifically its position)
    // Start is called before the first frame update
    void Start() {
        txt = GetComponent<Text>();
        // The resting position is captured once here, so moving obj after Start shifts the bounce
        // range.
        origPos = obj.transform.localPosition;
    }
    // Update is called once per frame
    void Update() {
        // With no extra lines set there is nothing hidden, so no scrolling happens.
        if (scrolling && noOfLinesOffset > 0) {
            //scroll the text a certain amount based off of the scrollMult variable
            Vector3 position = obj.transform.localPosition;
            position.y += offsetDeltaSign * Time.deltaTime * scrollMult;
            obj.transform.localPosition = position;

            //if the scroll is too high, set to be negative so that the scroll goes back down
            if (position.y >= origPos.y + lineHeight * noOfLinesOffset) {
                offsetDeltaSign = -1;
            }
            //if the scroll is too low, set scroll to go back up
            else if (position.y <= origPos.y) {
                offsetDeltaSign = 1;
            }
        }
    }

    //start performing the scroll animation
    public void OnPointerEnter(PointerEventData pointerEventData) {
        scrolling = true;
    }

    //if the pointer leaves the text, stop scrolling
    public void OnPointerExit(PointerEventData pointerEventData) {
        // Leaving stops the motion where it is; ResetPos must be called to snap back.
        scrolling = false;
    }

    //reset the text location
    public void ResetPos() {
        obj.transform.localPosition = origPos;
    }
}
