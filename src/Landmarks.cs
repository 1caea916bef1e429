/*
 * Landmark keeps a map-grid position for its object by converting its transform position through
 * the parent Map_Navigator every frame. It registers itself in LandmarkSystem's static list from
 * Start until OnDestroy. LandmarkSystem answers position queries by rounding each registered
 * landmark's coordinates and comparing them with a grid cell. Because Landmark runs in edit mode,
 * registration and position tracking also happen in the editor, and resetState empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Landmark : MapObject
{
    [TextArea(3,10)]
    public string landmarkText;
    public Vector2 worldPosition = new Vector2(0,0);

    public int sceneToLoad = -1;

    public string password = "";

    public Vector2Int gridPosition
    {
        get
        {
            // Rounds to the nearest cell, so (2.6, 3.4) becomes (3, 3); the setter stores whole
            // numbers back.
            return new Vector2Int(Mathf.RoundToInt(worldPosition.x), Mathf.RoundToInt(worldPosition.y));
        }

        set
        {
            worldPosition = new Vector2(value.x,value.y);
        }
    }

    public override void Start()
    {
        LandmarkSystem.addLandmark(this);

        base.Start();
    }

    void Update()
    {
        // updates the position to always stay at the same location
        worldPosition = transform.parent.GetComponent<Map_Navigator>().WorldPointToMapPoint(transform.position);
    }

    public void OnDestroy()
    {
        LandmarkSystem.removeLandmark(this);
    }
    public bool hasCollidedWithPos(Vector2 unityWorldPos)
    {
        return GetComponent<BoxCollider2D>().OverlapPoint(unityWorldPos);
    }

    public bool isLandmarkLocked()
    {
        return password != "";
    }
}



public class LandmarkSystem
{
    static private List<Landmark> landmarks = new List<Landmark>();


    public static void addLandmark (Landmark mark)
    {
        // No duplicate check is made, and removeLandmark drops only the first matching entry.
        landmarks.Add(mark);
    }

    public static void removeLandmark(Landmark mark)
    {
        landmarks.Remove(mark);
    }

    public static List<Landmark> getLandmarksAtPos (Vector2Int pos)
    {
        List<Landmark> sendList = new List<Landmark>();

        foreach (Landmark landmark in landmarks)
        {
            if (Mathf.RoundToInt(landmark.worldPosition.x) == pos.x && Mathf.RoundToInt(landmark.worldPosition.y) == pos.y)
            {
                sendList.Add(landmark);
            }
            Debug.Log("Landmark: " + Mathf.RoundToInt(landmark.worldPosition.x) + " " + Mathf.RoundToInt(landmark.worldPosition.y));
        }

        return sendList;
    }

    public static List<Landmark> getLandmarks ()
    {
        // Returns the live list, so callers that modify it modify the registry.
        return landmarks;
    }

    public static void resetState()
    {
        landmarks.Clear();
    }
}
