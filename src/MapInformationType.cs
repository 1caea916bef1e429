/*
 * Records a reading of one map tile at a position and time, and turns it into full and tooltip
 * text. The constructor stores the result of makeCopy and fills any field that is still unknown
 * (empty string, NaN or null list) from earlier map readings at the same position found through
 * InformationArchive, newest first. Both text methods treat NaN as unknown and end with the time
 * elapsed since the reading, so their text changes as the current time advances. The detailed and
 * summary content wrap these two strings in TextContent.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapInformationType : InformationType
{
    /// <summary>
    /// Holds the tile data for this reading; NaN floats, empty strings and null lists on it are
    /// treated as values that were not observed.
    /// </summary>
    public MapDataTile mapTile;

    /// <summary>
    /// Needs InformationArchive.inst to exist when tile is non-null, since the backfill below
    /// queries it.
    /// </summary>
    public MapInformationType(MapDataTile tile, Vector2Int pos, Timestamp time)
    {
        assocMapCoords = pos;

        timestamp = time;

        if (tile != null)
        {
            // The backfill below writes only to the stored mapTile, so it works on makeCopy's
            // result rather than on the tile passed in.
            mapTile = tile.makeCopy();
        }

        // If tile was null, mapTile stays null, no backfill happens, and both text methods return
        // an empty string.
        if (mapTile != null)
        {
            // For every reading on the current tile,
            // if a reading has undefined properties, copy from the old one
            List<InformationType> existingInfoList = InformationArchive.inst.RetrieveAllInfoForMapCoordinates(pos);
            // Walks the matches from last to first; the archive appends in recording order, so the
            // latest earlier reading is checked first, and because each field is filled only while
            // still unknown, the newest reading that knows a value supplies it. Example: readings
            // A then B know minerals as 3 and 5; B is checked first and the new reading gets 5.
            // This object is not in the archive yet, so it never matches itself.
            for (int i = existingInfoList.Count - 1; i >= 0; i--)
            {
                // The position query also returns other kinds, such as weather whose area covers
                // pos; only readings of exactly this class are used, which keeps the cast below
                // valid.
                if (existingInfoList[i].GetType() != this.GetType())
                {
                    continue;
                }
                MapInformationType existingInfo = (MapInformationType)(existingInfoList[i]);

                // If the older reading also has an empty name, the empty value passes through and
                // an even older reading can still fill it.
                if (mapTile.mapObjName == "")
                {
                    mapTile.mapObjName = existingInfo.mapTile.mapObjName;
                }

                if (mapTile.tileConditionDescription == "")
                {
                    mapTile.tileConditionDescription = existingInfo.mapTile.tileConditionDescription;
                }

                // float.IsNaN is needed because NaN never equals itself, so an == comparison could
                // not detect the unknown marker.
                if (float.IsNaN(mapTile.movementSpeedMultiplier))
                {
                    mapTile.movementSpeedMultiplier = existingInfo.mapTile.movementSpeedMultiplier;
                }

                if (float.IsNaN(mapTile.minerals))
                {
                    mapTile.minerals = existingInfo.mapTile.minerals;
                }

                if (float.IsNaN(mapTile.batteryEnergyChangePerHour))
                {
                    mapTile.batteryEnergyChangePerHour = existingInfo.mapTile.batteryEnergyChangePerHour;
                }

                if (float.IsNaN(mapTile.batteryEnergyChangeWhenIdlePerHour))
                {
                    mapTile.batteryEnergyChangeWhenIdlePerHour = existingInfo.mapTile.batteryEnergyChangeWhenIdlePerHour;
                }

                if (float.IsNaN(mapTile.physicalHealthChangePerHour))
                {
                    mapTile.physicalHealthChangePerHour = existingInfo.mapTile.physicalHealthChangePerHour;
                }

                if (float.IsNaN(mapTile.physicalHealthChangeWhenIdlePerHour))
                {
                    mapTile.physicalHealthChangeWhenIdlePerHour = existingInfo.mapTile.physicalHealthChangeWhenIdlePerHour;
                }

                // Lists are copied only when this reading has none at all; an empty but non-null
                // list counts as known and is kept. Each entry is rebuilt with the same chance and
                // a MakeCopy of its buff type, so the new reading holds its own list rather than
                // the older reading's.
                if (mapTile.buffInflictions == null && existingInfo.mapTile.buffInflictions != null)
                {
                    mapTile.buffInflictions = new List<BuffInfliction>();
                    foreach (BuffInfliction buffInfliction in existingInfo.mapTile.buffInflictions)
                    {
                        mapTile.buffInflictions.Add(new BuffInfliction(buffInfliction.chance, buffInfliction.buffType.MakeCopy()));
                    }
                }

                // Idle inflictions follow the same rule as moving ones: filled only when null here
                // and present on the older reading.
                if (mapTile.buffInflictionsWhenIdle == null && existingInfo.mapTile.buffInflictionsWhenIdle != null)
                {
                    mapTile.buffInflictionsWhenIdle = new List<BuffInfliction>();
                    foreach (BuffInfliction buffInfliction in existingInfo.mapTile.buffInflictionsWhenIdle)
                    {
                        mapTile.buffInflictionsWhenIdle.Add(new BuffInfliction(buffInfliction.chance, buffInfliction.buffType.MakeCopy()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps the full text in a TextContent with default orientation; GetSummaryContent does the
    /// same with the tooltip text.
    /// </summary>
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

    /// <summary>
    /// Builds multi-line text: condition, speed, minerals, an Effects block for health and battery
    /// rates, buff chances, then age. Unknown values are left out rather than printed.
    /// </summary>
    public override string GetFullText()
    {
        if (mapTile == null)
        {
            return "";
        }

        string desc = "Ground Condition: ";

        // Four cases: both unknown gives "Unknown. ", only one known shows that one on the same
        // line, and both known puts name and description on a new line joined by a colon.
        if (mapTile.tileConditionDescription == "" && mapTile.mapObjName == "")
        { 
            desc += "Unknown. ";
        }
        else if (mapTile.tileConditionDescription == "")
        {
            desc += mapTile.mapObjName;
        }
        else if (mapTile.mapObjName == "")
        {
            desc += mapTile.tileConditionDescription;
        }
        else
        {
            desc += "\n" + mapTile.mapObjName + ": " + mapTile.tileConditionDescription;
        }

        if (!float.IsNaN(mapTile.movementSpeedMultiplier))
        {
            // The multiplier is shown as a percentage: 0.75 prints "Movement Speed: 75%".
            desc += "\nMovement Speed: " + mapTile.movementSpeedMultiplier * 100 + "%";
        }

        if (!float.IsNaN(mapTile.minerals))
        {
            desc += "\nMinerals: " + mapTile.minerals;
        }

        // The Effects heading appears when any of the four rates is known and nonzero.
        if (
            (!float.IsNaN(mapTile.physicalHealthChangePerHour) && mapTile.physicalHealthChangePerHour != 0) ||
            (!float.IsNaN(mapTile.physicalHealthChangeWhenIdlePerHour) && mapTile.physicalHealthChangeWhenIdlePerHour != 0) ||
            (!float.IsNaN(mapTile.batteryEnergyChangeWhenIdlePerHour) && mapTile.batteryEnergyChangeWhenIdlePerHour != 0) ||
            (!float.IsNaN(mapTile.batteryEnergyChangePerHour) && mapTile.batteryEnergyChangePerHour != 0)
        )
        { 
            desc += "\n\nEffects: ";
        }

        if (!float.IsNaN(mapTile.physicalHealthChangePerHour) || !float.IsNaN(mapTile.physicalHealthChangeWhenIdlePerHour))
        {
            // Picks one health rate, the moving rate when known and otherwise the idle rate; the
            // first branch, taken when only the moving rate is known, signs the result by that
            // rate. Casting to int truncates toward zero.
            int replenish = 0;
            if (!float.IsNaN(mapTile.physicalHealthChangePerHour) && float.IsNaN(mapTile.physicalHealthChangeWhenIdlePerHour))
            {
                replenish = (int)(Mathf.Sign(mapTile.physicalHealthChangePerHour) * Mathf.Max(Mathf.Abs(mapTile.physicalHealthChangeWhenIdlePerHour), Mathf.Abs(mapTile.physicalHealthChangePerHour)));
            }
            else if (!float.IsNaN(mapTile.physicalHealthChangePerHour))
            {
                replenish = (int)mapTile.physicalHealthChangePerHour;
            }
            else
            {
                replenish = (int)mapTile.physicalHealthChangeWhenIdlePerHour;
            }

            // Example: a rate of -2.7 becomes -2 and prints "Deplenishes my health at 2% per
            // hour."; a rate of 0.4 becomes 0 and adds no line.
            if (replenish > 0)
            {
                desc += "\nReplenishes my health at " + Mathf.Abs(replenish) + "% per hour.";
            }
            else if (replenish < 0)
            {
                desc += "\nDeplenishes my health at " + Mathf.Abs(replenish) + "% per hour.";
            }
        }

        // Battery uses the same selection and truncation as health: a known moving rate of 3.9
        // gives 3 and prints "Recharges my battery at 3% per hour.".
        if (!float.IsNaN(mapTile.batteryEnergyChangePerHour) || !float.IsNaN(mapTile.batteryEnergyChangeWhenIdlePerHour))
        {
            int recharge = 0;
            if (!float.IsNaN(mapTile.batteryEnergyChangePerHour) && float.IsNaN(mapTile.batteryEnergyChangeWhenIdlePerHour))
            {
                recharge = (int)(Mathf.Sign(mapTile.batteryEnergyChangePerHour) * Mathf.Max(Mathf.Abs(mapTile.batteryEnergyChangeWhenIdlePerHour), Mathf.Abs(mapTile.batteryEnergyChangePerHour)));
            }
            else if (!float.IsNaN(mapTile.batteryEnergyChangePerHour))
            {
                recharge = (int)mapTile.batteryEnergyChangePerHour;
            }
            else
            {
                recharge = (int)mapTile.batteryEnergyChangeWhenIdlePerHour;
            }

            if (recharge > 0)
            {
                desc += "\nRecharges my battery at " + Mathf.Abs(recharge) + "% per hour.";
            }
            else if (recharge < 0)
            {
                desc += "\nDischarges my battery at " + Mathf.Abs(recharge) + "% per hour.";
            }
        }

        // The block is shown when either list's first entry has a buff type; entries with a null
        // buff type are then skipped one by one.
        if ((mapTile.buffInflictions != null && mapTile.buffInflictions.Count > 0 && mapTile.buffInflictions[0].buffType != null) ||
            (mapTile.buffInflictionsWhenIdle != null && mapTile.buffInflictionsWhenIdle.Count > 0 && mapTile.buffInflictionsWhenIdle[0].buffType != null))
        {
            desc += "\n\nChance of inflicting:";
            if (mapTile.buffInflictions != null)
            {
                for (int i = 0; i < mapTile.buffInflictions.Count; i++)
                {
                    if (mapTile.buffInflictions[i].buffType != null)
                    {
                        desc += "\n" + mapTile.buffInflictions[i].buffType.buffName + ": " + mapTile.buffInflictions[i].buffType.buffDescription;
                        if (!float.IsNaN(mapTile.buffInflictions[i].chance))
                        {
                            // Chance is a fraction shown as a percent: 0.25 prints " (25%
                            // chance)", while a NaN chance prints "(??% chance)".
                            desc += " (" + mapTile.buffInflictions[i].chance * 100 + "% chance)";
                        }
                        else
                        {
                            desc += "(??% chance)";
                        }
                    }
                }
            }
            // Idle inflictions are listed after the moving ones under the same heading, with no
            // marker separating them.
            if (mapTile.buffInflictionsWhenIdle != null)
            {
                for (int i = 0; i < mapTile.buffInflictionsWhenIdle.Count; i++)
                {
                    if (mapTile.buffInflictionsWhenIdle[i].buffType != null)
                    {
                        desc += "\n" + mapTile.buffInflictionsWhenIdle[i].buffType.buffName + ": " + mapTile.buffInflictionsWhenIdle[i].buffType.buffDescription;
                        if (!float.IsNaN(mapTile.buffInflictionsWhenIdle[i].chance))
                        {
                            desc += " (" + mapTile.buffInflictionsWhenIdle[i].chance * 100 + "% chance)";
                        }
                        else
                        {
                            desc += "(??% chance)";
                        }
                    }
                }
            }
        }

        // Age is computed on each call from the current game time using Timestamp's subtraction,
        // so the text is not fixed when the reading is made.
        Timestamp elapsedTime = (TimeAndHistorySystem.currentTime - this.timestamp);

        desc += "\nLast updated " + elapsedTime.day + " days " + elapsedTime.hour + " hours ago.";

        return (desc);
    }

    /// <summary>
    /// Gives a shorter summary: condition name, minerals, the sign of battery and health effects, a
    /// count of possible statuses, and age. Unlike the full text, unknown values print "Unknown"
    /// rather than being left out.
    /// </summary>
    public override string GetTooltipText()
    {
        if (mapTile == null)
        {
            return "";
        }

        // Condition descriptions should be fairly long and detailed for the full info drop down
        // Four states exist, either just the description or the tile name, both, or neither
        string desc = "";
        
        // When only the description is known, "(...)" stands in for it; when the name is known it
        // is shown whether or not a description exists.
        if (mapTile.mapObjName == "" && mapTile.tileConditionDescription == "")
        {
            desc += "Condition: Unknown";
        }
        else if (mapTile.mapObjName == "")
        {
            desc += "Condition: (...)";
        }
        else
        {
            desc += "Condition: " + mapTile.mapObjName;
        }

        if (!float.IsNaN(mapTile.minerals))
        {
            desc += "\nMinerals: " + mapTile.minerals;
        } else
        {
            desc += "\nMinerals: Unknown";
        }

        // Uses the moving rate if known, else the idle rate, with no truncation; only the sign
        // matters: positive gives "+++++", negative "-----", and exactly zero adds no battery
        // line.
        if (!float.IsNaN(mapTile.batteryEnergyChangePerHour) || !float.IsNaN(mapTile.batteryEnergyChangeWhenIdlePerHour))
        {
            float charge = 0f;
            if (!float.IsNaN(mapTile.batteryEnergyChangePerHour))
            {
                charge = mapTile.batteryEnergyChangePerHour;
            }
            else
            {
                charge = mapTile.batteryEnergyChangeWhenIdlePerHour;
            }

            if (charge > 0)
            {
                desc += "\nEffect on Battery: +++++";
            }
            else if (charge < 0)
            {
                desc += "\nEffect on Battery: -----";
            }
        } else
        {
            desc += "\nEffect on Battery: Unknown";
        }

        // Same rule for health: a known zero rate prints no health line, while a fully unknown
        // pair prints "Unknown".
        if (!float.IsNaN(mapTile.physicalHealthChangePerHour) || !float.IsNaN(mapTile.physicalHealthChangeWhenIdlePerHour))
        {
            float replenish = 0;
            if (!float.IsNaN(mapTile.physicalHealthChangePerHour))
            {
                replenish = mapTile.physicalHealthChangePerHour;
            }
            else
            {
                replenish = mapTile.physicalHealthChangeWhenIdlePerHour;
            }

            if (replenish > 0)
            {
                desc += "\nEffect on Health: +++++";
            }
            else if (replenish < 0)
            {
                desc += "\nEffect on Health: -----";
            }
        } else
        {
            desc += "\nEffect on Health: Unknown";
        }

        // Example: two moving entries and one idle entry give "3 Potential Statuses".
        if ((mapTile.buffInflictions != null && mapTile.buffInflictions.Count > 0 && mapTile.buffInflictions[0].buffType != null) ||
            (mapTile.buffInflictionsWhenIdle != null && mapTile.buffInflictionsWhenIdle.Count > 0 && mapTile.buffInflictionsWhenIdle[0].buffType != null))
        {
            // Counts moving-time and idle inflictions together.
            desc += "\n" + ((mapTile.buffInflictions?.Count ?? 0) + (mapTile.buffInflictionsWhenIdle?.Count ?? 0)).ToString() + " Potential Statuses";
        }

        Timestamp elapsedTime = (TimeAndHistorySystem.currentTime - this.timestamp);

        desc += "\n(last updated " + elapsedTime.day + " days " + elapsedTime.hour + " hours ago)";

        return (desc);
    }

    public override InfoType GetInfoType()
    {
        return InfoType.Map;
    }
}
