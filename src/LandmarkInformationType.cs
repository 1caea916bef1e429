/*
 * Reports a discovered landmark, with text that depends on the command that produced it. A reading
 * from any command other than INSPECT only names the landmark; an INSPECT reading shows the
 * landmark's text, unless the landmark has a password that inputPassword does not match. Both
 * content methods wrap the full or tooltip text in a TextContent.
 */
using UnityEngine;

public class LandmarkInformationType : InformationType
{
    public const InfoType type = InfoType.Landmark;

    //assocMapCoords will coincide with the gridPosition of the landmark object which instantiated it
    public Landmark landmark;

    /// <summary>
    /// Starts empty, so a landmark with a nonempty password reads as locked until this is set to
    /// match it.
    /// </summary>
    public string inputPassword = "";

    public LandmarkInformationType(Landmark evt, Timestamp time)
    {
        timestamp = time;

        // A null landmark leaves landmark null and assocMapCoords at its default; the text methods
        // then return fixed fallback text.
        if (evt != null)
        {
            landmark = evt;
            assocMapCoords = landmark.gridPosition;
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
        if (origCmd!=RoverCommandType.INSPECT)
        {
            if (landmark == null)
            {
                return "No Landmark";
            }
            string desc = "Discovered " + landmark.mapObjName;

            return desc;
        } else
        {
            if (landmark == null)
            {
                return "No Landmark";
            }
            // A landmark whose password is empty is never locked, whatever inputPassword holds.
            if (landmark.password != "")
            {
                if (inputPassword != landmark.password)
                {
                    return (landmark.mapObjName + " is locked. Invalid passcode.");
                }
            }
            string desc = "Accessed " + landmark.mapObjName + ". Data Entry : \n" + landmark.landmarkText;

            return desc;
        }
    }

    /// <summary>
    /// Returns an empty string rather than "No Landmark" when no landmark is set.
    /// </summary>
    public override string GetTooltipText()
    {
        if (landmark == null)
        {
            return "";
        }
        string desc = "Landmark: " + landmark.mapObjName;

        return desc;
    }

    public override InfoType GetInfoType()
    {
        return InfoType.Landmark;
    }
}
