/*
 * A report summary entry that, when triggered, switches its window to the detail view and scrolls
 * to its info's position in the report.
 */
using UnityEngine;

public class UIReportSummaryButton : MonoBehaviour
{
    [HideInInspector]
    public UIReportWindow windowToOpenOn;

    private InfoArchiveKey allocatedKey;

    public void AssignKey(InfoArchiveKey k)
    {
        this.allocatedKey = k;
    }

    public void Trigger()
    {
        windowToOpenOn.SetSizeDetailed();
        windowToOpenOn.ScrollTo(this.allocatedKey.reportPositionIndex);
    }
}
