/*
 * Debug shortcuts that act while left Control and left Alt are held. A function key pressed this
 * frame can reset the game, toggle rover flags in RoverStateManager, reveal the whole map into the
 * information archive, disable wall collisions, set or clear level unlock preferences, or load a
 * scene. Because of the else-if chain, at most one key acts per frame, and the lowest F key wins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheatHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                // The reset runs before the load, so the newly loaded scene at build index 0 reads
                // the cleared state.
                RoverStateManager.resetState();
                SceneManager.LoadScene(0);
            }
            else if (Input.GetKeyDown(KeyCode.F2))
            {
                RoverStateManager.infHealth = !RoverStateManager.infHealth;
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                RoverStateManager.infBatt = !RoverStateManager.infBatt;
            }
            else if (Input.GetKeyDown(KeyCode.F4))
            {
                // Every record made until StopRecordingReport below is grouped into one inbox
                // report, so the begin and stop calls must stay paired around all the
                // RecordInformation calls.
                Inbox.inst.BeginRecordingReport();
                for(int x = 0; x < MapData.dimensions.x; ++x)
                {
                    for (int y = 0; y < MapData.dimensions.y; ++y)
                    {
                        // Every cell from (0,0) to dimensions minus one is recorded with its own
                        // coordinates and tagged as a movement result. A 10 by 10 map gives 100
                        // records.
                        MapInformationType newData = new MapInformationType(
                            MapData.map[x, y],
                            new Vector2Int(x,y),
                            TimeAndHistorySystem.currentTime
                            );
                        newData.origCmd = RoverCommandType.MOVEMENT;
                        newData.assocMapCoords = new Vector2Int(x, y);
                        InformationArchive.inst.RecordInformation(newData);
                    }
                }
                foreach (Landmark landmark in LandmarkSystem.getLandmarks())
                {
                    // Each landmark, wall and weather event is made visible before its record is
                    // written. These records carry Vector2Int.zero as their map coordinates
                    // instead of a position.
                    landmark.makeVisible();
                    LandmarkInformationType data = new LandmarkInformationType(
                        landmark,
                        TimeAndHistorySystem.currentTime
                        );
                    data.origCmd = RoverCommandType.MOVEMENT;
                    data.assocMapCoords = Vector2Int.zero;
                    InformationArchive.inst.RecordInformation(data);
                }
                foreach(Wall wall in WallHandler.getWalls())
                {
                    wall.makeVisible();
                    WallInformationType data = new WallInformationType(
                        wall,
                        TimeAndHistorySystem.currentTime);
                    data.origCmd = RoverCommandType.DATA_CAPTURE;
                    data.assocMapCoords = Vector2Int.zero;
                    InformationArchive.inst.RecordInformation(data);
                }
                foreach (WeatherEvent wev in WeatherSystem.weatherEvents)
                {
                    wev.makeVisible();
                    WeatherInformationType data = new WeatherInformationType(
                        wev,
                        TimeAndHistorySystem.currentTime);
                    data.origCmd = RoverCommandType.DATA_CAPTURE;
                    data.assocMapCoords = Vector2Int.zero;
                    InformationArchive.inst.RecordInformation(data);
                }
                Inbox.inst.StopRecordingReport();
            }
            else if (Input.GetKeyDown(KeyCode.F5))
            {
                foreach(Wall wall in WallHandler.getWalls())
                {
                    // This only switches the colliders off. Nothing in this handler turns them
                    // back on.
                    wall.GetComponent<BoxCollider2D>().enabled = false;
                }
            }
            else if (Input.GetKeyDown(KeyCode.F6))
            {
                // Keys Map0 to Map6 are set to 1 here and back to 0 by F7, seven keys in each
                // case.
                PlayerPrefs.SetInt("Map0", 1);
                PlayerPrefs.SetInt("Map1", 1);
                PlayerPrefs.SetInt("Map2", 1);
                PlayerPrefs.SetInt("Map3", 1);
                PlayerPrefs.SetInt("Map4", 1);
                PlayerPrefs.SetInt("Map5", 1);
                PlayerPrefs.SetInt("Map6", 1);
            }
            else if (Input.GetKeyDown(KeyCode.F7))
            {
                PlayerPrefs.SetInt("Map0", 0);
                PlayerPrefs.SetInt("Map1", 0);
                PlayerPrefs.SetInt("Map2", 0);
                PlayerPrefs.SetInt("Map3", 0);
                PlayerPrefs.SetInt("Map4", 0);
                PlayerPrefs.SetInt("Map5", 0);
                PlayerPrefs.SetInt("Map6", 0);
            }
            else if (Input.GetKeyDown(KeyCode.F8))
            {
                SceneManager.LoadScene(7);
            }
            else if (Input.GetKeyDown(KeyCode.F9))
            {
                // Like F2 and F3, this is a toggle, so a second press restores the previous value.
                RoverStateManager.noPassword = !RoverStateManager.noPassword;
            }
        }
    }
}
