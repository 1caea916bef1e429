using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static registry of the live walls; resetState empties it between sessions.
/// </summary>
public class WallHandler
{
    static List<Wall> walls = new List<Wall>();

    public static void addWall(Wall wall)
    {
        walls.Add(wall);
    }

    public static void removeWall(Wall wall)
    {
        walls.Remove(wall);
    }

    public static void resetState()
    {
        walls.Clear();
    }

	/// <summary>
	/// Any wall collider on the segment from start to end blocks; the ray stops at end.
	/// </summary>
	public static bool isBlocked(Vector2 start, Vector2 end)
	{
		// Raycast to the test location, see if any walls are in the way.
		RaycastHit2D[] hits = Physics2D.RaycastAll(start, end-start, (end-start).magnitude);
		foreach (RaycastHit2D hit in hits)
		{
			Wall w = hit.collider.GetComponent<Wall>();
			if (w != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first registered wall whose box contains the point, or null if none.
	/// </summary>
	public static Wall hasCollidedWithWall(Vector2 unityWorldPos)
    {
		foreach (Wall wall in walls)
		{
			if (wall.GetComponent<BoxCollider2D>().OverlapPoint(unityWorldPos))
			{
				return wall;
			}
		}
		return null;
	}

	public static List<Wall> getWallsAtPos(Vector2 unityWorldPos)
	{
		List<Wall> mWalls = new List<Wall>();
		foreach (Wall wall in walls)
		{
			if (wall.GetComponent<BoxCollider2D>().OverlapPoint(unityWorldPos))
			{
				mWalls.Add(wall);
			}
		}
		return mWalls;
	}

    // <summary>
    // returns empty list if no buildings are on the given tile
    // </summary>
    // <param name="Tile"></param>
    // <returns></returns>
    public static List<Wall> getWallsAtTile(Vector2Int tile)
    {
		Vector2 unityWorldPos = MapData.mapNavigator.MapPtToWorldPt(tile);
		List<Wall> mWalls = new List<Wall>();
        foreach (Wall wall in walls)
        {
			Vector2 closestPoint = wall.GetComponent<BoxCollider2D>().ClosestPoint(unityWorldPos);
			// Adding half a tile before truncating assigns the wall's closest point to the tile it
			// lies nearest.
			Vector2 toCheck = MapData.mapNavigator.WorldPointToMapPoint(closestPoint) + new Vector2(0.5f, 0.5f);
			Debug.Log("Wall map pos = " + closestPoint + " " + toCheck);
			if ((int)toCheck.x == tile.x && (int)toCheck.y == tile.y)
			{
				mWalls.Add(wall);
            }
        }
        return mWalls;
    }

	public static List<Wall> getWalls()
	{
		// Hands out the live list, so callers that change it change the registry.
		return walls;
	}
}
