/*
 * Keeps a tooltip on the map's tile button and fills in facts about the hovered grid cell. The
 * text is rebuilt only when Map_Navigator reports a new grid position. It holds the coordinates,
 * then the newest landmark, map and weather entries from InformationArchive, or "No Known Info"
 * when there are none. The tooltip's parts are hidden when its background lies outside the map
 * mask's BoxCollider2D; otherwise they copy the tile button's active state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TooltipHandler : MonoBehaviour {
    Vector3 prevMousePosition = Vector3.zero;
    /// <summary>
    /// Starts at (0,0), so if the first hovered cell is (0,0) its text is not built until the
    /// pointer moves to another cell.
    /// </summary>
    Vector2Int currentGridPos = Vector2Int.zero;
    public GameObject tooltipBG;
    public GameObject tooltipText;
    public GameObject tooltipSide1;
    public GameObject tooltipSide2;
    public Map_Navigator mapNavigator;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        // The tooltip follows the tile button's position each frame, whether or not the text
        // changes.
        gameObject.transform.position = mapNavigator.TileButton.transform.position;

        prevMousePosition = Input.mousePosition;

        //only updates when the tiles hover state has changed (mouse moved between tiles)
        if (mapNavigator.mouseGridPos != currentGridPos) {
            List<InformationType> informationTypes = InformationArchive.inst.RetrieveAllInfoForMapCoordinates(mapNavigator.mouseGridPos);

            Text textComponent = tooltipText.GetComponent<Text>();
            textComponent.text = "(" + mapNavigator.mouseGridPos.x + ", " + mapNavigator.mouseGridPos.y + ")\n";

            //LANDMARKS
            for (int i = informationTypes.Count - 1; i >= 0; i--) {
                // An exact type match, so subclasses of LandmarkInformationType are skipped.
                if (informationTypes[i].GetType() == typeof(LandmarkInformationType)) {
                    // Appended with no separator; the coordinates line already ends in a newline.
                    textComponent.text += informationTypes[i].GetTooltipText();
                    break;
                }
            }

            //MAP INFO
            for (int i = informationTypes.Count - 1; i >= 0; i--) {
                if (informationTypes[i].GetType() == typeof(MapInformationType)) {
                    textComponent.text = textComponent.text + "\n" + informationTypes[i].GetTooltipText();
                    break;
                }
            }

            //WEATHER INFO
            for (int i = informationTypes.Count - 1; i >= 0; i--) {
                if (informationTypes[i].GetType() == typeof(WeatherInformationType)) {
                    textComponent.text = textComponent.text + "\n" + informationTypes[i].GetTooltipText();
                    break;
                }
            }

            //NONE
            if (informationTypes.Count == 0) {
                textComponent.text += "No Known Info";
            }
        }

        // Storing the position after the rebuild makes the next frame skip it until the cell
        // changes.
        currentGridPos = mapNavigator.mouseGridPos;

        //don't show tooltip if hovering over region outside map
        Vector2 point = new Vector2(tooltipBG.transform.position.x, tooltipBG.transform.position.y);
        // The test uses the tooltip background's position, not the mouse, so a tooltip that would
        // sit outside the map is hidden.
        if (MapData.mapNavigator.MapMask.GetComponent<BoxCollider2D>().OverlapPoint(point)) {
            tooltipBG.SetActive(mapNavigator.TileButton.activeSelf);
            tooltipText.SetActive(mapNavigator.TileButton.activeSelf);
            tooltipSide1.SetActive(mapNavigator.TileButton.activeSelf);
            tooltipSide2.SetActive(mapNavigator.TileButton.activeSelf);
        }
        else {
            tooltipBG.SetActive(false);
            tooltipText.SetActive(false);
            tooltipSide1.SetActive(false);
            tooltipSide2.SetActive(false);
        }
    }
}
