/*
 * Base for one received piece of information, holding its command, time, report key and map
 * position; subclasses supply content and kind. Default text is null, Update does nothing, and
 * position matching is exact.
 */
using UnityEngine;

public abstract class InformationType
{
    public RoverCommandType origCmd;
    public Timestamp timestamp;
    public InboxReportKey assocReportKey;
    public int reportInfoPosIndex;
    public Vector2Int assocMapCoords;

    public abstract Content GetDetailedContent();

    public abstract Content GetSummaryContent();

    public abstract InfoType GetInfoType();

    public virtual string GetFullText()
    {
        return null;
    }

    public virtual string GetTooltipText()
    {
        return null;
    }
    
    public virtual void Update() { }

    public virtual bool intersectsWithPos(Vector2Int pos)
    {
        return assocMapCoords == pos;
    }
}
