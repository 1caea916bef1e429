/*
 * Places the rover at the inspector-set gridPos during Awake, as both start and current position,
 * then refreshes the map.
 */
using UnityEngine;

public class RoverPositionInitializer : MonoBehaviour
{
    public Vector2 gridPos;

    void Awake()
    {
        RoverStateManager.setStartPos(gridPos);
        RoverStateManager.currentWorldPosition = gridPos;
        MapData.mapNavigator.updateMap();
    }

    // Update is called once per frame
    void Update()
    {

        
    }
}
