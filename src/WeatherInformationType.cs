/*
 * Reports a weather event and keeps its map position in step with the event as it moves. Update,
 * which InformationArchive.UpdateInformation calls on every archived item, copies the event's
 * current grid position, and intersectsWithPos also matches any position the event collides with,
 * so archive queries by position find the report across the event's area. With no event, the text
 * reads as clear weather.
 */
using UnityEngine;

public class WeatherInformationType : InformationType
{
    public const InfoType type = InfoType.Weather;

    //assocMapCoords will coincide with the gridPosition of the weather object which instantiated it
    public WeatherEvent weatherEvent;
    
    public WeatherInformationType(WeatherEvent evt, Timestamp time)
    {
        timestamp = time;

        if (evt != null)
        {
            weatherEvent = evt;
            assocMapCoords = weatherEvent.gridPosition;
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
        if (weatherEvent == null)
        {
            return "Weather Condition: Clear (up to date)";
        }
        string desc = "Weather Condition: \n";
        desc += weatherEvent.mapObjName + ", ";

        desc += weatherEvent.weatherDescription;

        desc += "\nSize: (" + weatherEvent.size.x + ", " + weatherEvent.size.y + ")";
        desc += "\nVelocity: (" + weatherEvent.velocity.x + ", " + weatherEvent.velocity.y + ")";
        desc += "\nGrowth Rate: (" + weatherEvent.growthRate.x + ", " + weatherEvent.growthRate.y + ")";
        // Remaining lifespan is lifespan minus age, with age truncated to whole hours, then split
        // into days and hours; if hoursPerDay were 24, 50 hours left prints "2 Days 2 Hours".
        int hours = weatherEvent.lifespanInHours - (int)weatherEvent.getAge();
        int days = hours / TimeAndHistorySystem.hoursPerDay;
        hours %= TimeAndHistorySystem.hoursPerDay;
        desc += "\nLifespan Left: " + days + " Days " + hours + " Hours";

        return desc;
    }

    public override string GetTooltipText()
    {
        if (weatherEvent == null)
        { 
            return "Weather Condition: Clear (up to date)";
        }
        string desc = "Weather Condition: " + weatherEvent.mapObjName;

        desc += "\n" + weatherEvent.weatherDescription;
        return desc;
    }
    
    public override void Update()
    {
        base.Update();

        // Without an event, the position stays where it was last set.
        if (weatherEvent != null)
        {
            assocMapCoords = weatherEvent.gridPosition;
        }
    }

    public override bool intersectsWithPos(Vector2Int pos)
    {
        if (assocMapCoords == pos)
        {
            return true;
        }

        // Checked only after the exact position match fails; with a null event, only the stored
        // position matches.
        if (weatherEvent != null && weatherEvent.collidesWithRover(pos))
        {
            return true;
        }

        return false;
    }

    public override InfoType GetInfoType()
    {
        return InfoType.Weather;
    }
}
