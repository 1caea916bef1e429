/*
 * Reports an obstruction found on the map, keeping the wall it came from and taking its map
 * position from that wall's grid position. Full text adds the coordinates to the name, tooltip
 * text gives the name alone, and both content methods wrap these in TextContent.
 */
using UnityEngine;

public class WallInformationType : InformationType
{
    //assocMapCoords will coincide with the gridPosition of the wall object which instantiated it
    public Wall wall;
    
    public WallInformationType(Wall evt, Timestamp time)
    {
        timestamp = time;

        if (evt != null)
        {
            wall = evt;
            assocMapCoords = wall.gridPosition;
        }
    }

    public override Content GetDetailedContent()
    {
        Content content = new TextContent();
        content.type = ContentType.TEXT;
        content.orientation = ContentOrientation.DEFAULT;
        ((TextContent)content).text = GetFullText();

        return content;
    }

    public override Content GetSummaryContent()
    {
        Content content = new TextContent();
        content.type = ContentType.TEXT;
        content.orientation = ContentOrientation.DEFAULT;
        ((TextContent)content).text = GetTooltipText();

        return content;
    }

    public override string GetFullText()
    {
        // Example: a wall named Rock at grid (3, 7) gives "Obstruction: Rock at (3, 7)".
        string desc = "Obstruction: " + wall.mapObjName + " at " + "(" + wall.gridPosition.x + ", " + wall.gridPosition.y + ")";

        return desc;
    }

    public override string GetTooltipText()
    {
        string desc = "Obstruction: " + wall.mapObjName;

        return desc;
    }

    public override InfoType GetInfoType()
    {
        return InfoType.Wall;
    }
}
