using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Locates one report in the archive and its place within an inbox report.
/// </summary>
public class InfoArchiveKey
{
    // The index values of their respective lists
    public int index;

    // Only used for retrieving report info positions
    public int reportPositionIndex;
}

/// <summary>
/// Append-only store of every report received, reached through the static inst.
/// </summary>
public class InformationArchive : MonoBehaviour
{
    public static InformationArchive inst;
    
    // Maintain an archive of all the information Mars has received
    // Index values are never removed so they can stay constant
    private List<InformationType> archive = new List<InformationType>();

    public void RecordInformation(InformationType info)
    {
        InfoArchiveKey key = new InfoArchiveKey();
        // The index equals the position the info will take once added at the end, so it must be
        // set before any other add.
        key.index = archive.Count;

        // The inbox may fill further key fields through the ref before the key is stored on the
        // tile.
        info.assocReportKey = Inbox.inst.AddToReport(ref key);

        // Throws if no tile exists at the coordinates, and nothing has been archived yet at that
        // point.
        MapDataTile tile = MapData.getTile(info.assocMapCoords);

        tile.recordedInformation.Add(key);

        archive.Add(info);
    }

    public InformationType RetrieveInformation(InfoArchiveKey key)
    {
        // Returns null for an index past the end, so callers must check.
        if (key.index < archive.Count)
        {
            return archive[key.index];
        }
        return null;
    }

    public List<InformationType> RetrieveAllInfoForMultipleKeys(List<InfoArchiveKey> keys)
    {
        List<InformationType> infoList = new List<InformationType>();

        foreach (InfoArchiveKey key in keys)
        {
            // Null entries stay in the list, keeping it the same length and order as keys.
            infoList.Add(RetrieveInformation(key));
        }
        return infoList;
    }

    // Will be grossly inefficient if there are a large number of records
    public List<InformationType> RetrieveAllInfoForMapCoordinates(Vector2Int pos)
    {
        List<InformationType> infoList = new List<InformationType>();
        foreach (InformationType info in archive)
        {
            // Checks the stored position first, then the subtype's wider area test.
            if (info.assocMapCoords == pos || info.intersectsWithPos(pos))
            {
                infoList.Add(info);
            }
        }
        return infoList;
    }

    // Will be grossly inefficient if there are a large number of records
    public List<InformationType> RetrieveAllInfoForDay(int day)
    {
        List<InformationType> infoList = new List<InformationType>();
        foreach (InformationType info in archive)
        {
            if (info.timestamp.day == day)
            {
                infoList.Add(info);
            }
        }
        return infoList;
    }

    /// <summary>
    /// Lets moving reports, such as weather, refresh their coordinates.
    /// </summary>
    public void UpdateInformation()
    {
        foreach (InformationType info in archive)
        {
            info.Update();
        }
    }

    private void Awake()
    {
        inst = this;
    }

    private void OnDestroy()
    {
        inst = null;
    }
}
