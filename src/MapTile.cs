/*
 * Registers each tile in the shared MapData grid at its mapCoord, and builds the grid from the
 * navigator's grid dimensions if it does not exist yet. If the rover currently stands on this
 * tile, it also records a movement map-information entry for that tile.
 */
using UnityEngine;

public class MapTile : MonoBehaviour
{
    [HideInInspector]
    public Map_Navigator map_Navigator;
    public MapDataTile mapDataTile;
    public Vector2Int mapCoord = new Vector2Int(0, 0);


    // Start is called before the first frame update
    void Start()
    {
        //create member of MapData
        mapDataTile = gameObject.GetComponent<MapDataTile>();

        // Whichever tile starts first builds the grid, so map_Navigator must already be assigned
        // by code before Start runs.
        if (MapData.map == null)
        {
            MapData.buildMap(new Vector2Int((int)this.map_Navigator.gameObject.GetComponent<ClickableGridBuilder>().dimensions.x, (int)this.map_Navigator.gameObject.GetComponent<ClickableGridBuilder>().dimensions.y));
        }
        //save MapDataTile member in map
        MapData.map[this.mapCoord.x, this.mapCoord.y] = mapDataTile;


        if (RoverStateManager.getCurrentGridPosition() == mapCoord)
        {
            // Beginning and stopping the report around the record puts that record in an inbox
            // report.
            Inbox.inst.BeginRecordingReport();

            MapInformationType mapInfo = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y], RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
            mapInfo.origCmd = RoverCommandType.MOVEMENT;
            mapInfo.assocMapCoords = RoverStateManager.getCurrentGridPosition();
            InformationArchive.inst.RecordInformation(mapInfo);

            Inbox.inst.StopRecordingReport();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void tileClicked()
    {
    }
}
