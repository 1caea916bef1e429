using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This allows a wrapper for the report to report the common "date" value for the reports.
/// The "date" value is stuck in an index value, so this makes constructing that a little easier.
/// </summary>
public class InboxReportKey
{
    /// <summary>
    /// Where the report is within the master list.
    /// </summary>
    public int index;

    /// <summary>
    /// reportIndex is the report's index in Inbox.reports, which equals its reportNumber.
    /// </summary>
    public InboxReportKey(int reportIndex)
    {
        index = reportIndex;
    }
}

/// <summary>
/// This contains a shortened list of attributes for reports to be submitted with information.
/// </summary>
public class InboxReport
{
    /// <summary>
    /// The report is a version of every other report, find it more by referencing this rather than an ID.
    /// </summary>
    public int reportNumber;

    /// <summary>
    /// The report reports on how the rover health was affected; important for measuring rover movement and hiberate commands.
    /// </summary>
    public float netHealthChange;

    /// <summary>
    /// The report reports on how the rover drained its battery; important for measuring rover drilling and movement.
    /// </summary>
    public float netBatteryChange;

    /// <summary>
    /// The report reports on how many commands were successfully executed during this time period.
    /// </summary>
    public int commandsExecuted;

    /// <summary>
    /// The report reports on how many commands were assigned to the rover's queue to be executed. 
    /// </summary>
    public int commandsAssigned;

    /// <summary>
    /// All the pieces of collected information during the time period.
    /// </summary>
    public List<InfoArchiveKey> attachedInfo = new List<InfoArchiveKey>();

    /// <summary>
    /// Wrapper to create a key from the report data.
    /// </summary>
    /// <returns>An InboxReportKey.</returns>
    public InboxReportKey CreateKey()
    {
        return new InboxReportKey(reportNumber);
    }

    /// <summary>
    /// Retrieves the 'date' for the report. It assumes that attachedInfo[0] is the oldest info.
    /// </summary>
    /// <returns>A Timestamp for the date.</returns>
    public Timestamp GetDate()
    {
        // An empty report has no info to date it, so a default Timestamp is returned instead of
        // failing.
        if(attachedInfo.Count > 0)
        {
            InformationType info = InformationArchive.inst.RetrieveInformation(attachedInfo[0]);

            return info.timestamp;
        }

        return new Timestamp();
    }

}

public class Inbox : MonoBehaviour
{
    /// <summary>
    /// The singleton instance of Inbox
    /// </summary>
    public static Inbox inst;

    /// <summary>
    /// Reference to a window handler that resides in the UI.
    /// </summary>
    public WindowPriorityHandler windowHandler;

    /// <summary>
    /// A wrapper for actually making reports in listings.
    /// </summary>
    public GameObject prefabReportListing;

    /// <summary>
    /// A wrapper for actually making report UI boxes.
    /// </summary>
    public GameObject prefabUIReportWindow;

    /// <summary>
    /// A list to contain all the spawned Report Listings.
    /// </summary>
    public RectTransform reportListParent;
    
    /// <summary>
    /// Reference to a rect transform to spawn report windows in.
    /// </summary>
    public RectTransform detailViewParent;
    
    /// <summary>
    /// Controls how information is displayed. Nothing displayed to start.
    /// </summary>
    public ReportDetailView reportView;

    /// <summary>
    /// Actual reports in the inbox.
    /// </summary>
    public List<InboxReport> reports = new List<InboxReport>();

    /// <summary>
    /// The report representing all collected information during the rover execution phase.
    /// </summary>
    private InboxReport execPhaseTempReport;

    /// <summary>
    /// After a report's created, we need to make a listing for it.
    /// </summary>
    private void CreateListingForLatestReport()
    {
        // Each new listing is moved to sibling index 0 so the newest report appears at the top.
        GameObject obj = Instantiate(prefabReportListing, reportListParent);

        obj.transform.SetSiblingIndex(0);
        // Assumes the report to list was just appended, so this must run after reports.Add.
        obj.GetComponent<UIReportListing>().AssignReport(reports[reports.Count - 1].CreateKey());
    }

    /// <summary>
    /// This will open a report in a new report window, logging a message if the report does not exist.
    /// </summary>
    /// <param name="key">The report to open.</param>
    /// <param name="position">The details panel will scroll to a specified location if given.</param>
    public void OpenReport(InboxReportKey key, int position = -1)
    {
        // Only the upper bound is checked; a negative index is not guarded.
        if(key.index < reports.Count)
        {
            UIReportWindow reportWindow = Instantiate(prefabUIReportWindow, this.windowHandler.transform).GetComponent<UIReportWindow>();

            reportWindow.AssignReport(reports[key.index]);
            // AssignReport already calls Maximize, so this second call moves the window on one
            // more size step if it is still below DETAIL.
            reportWindow.Maximize();

            // -1 means no scroll target; any index from 0 asks the detail panel to scroll once its
            // layout has settled.
            if (position > -1)
            {
                reportWindow.ScrollTo(position);
            }

            // Called after the window is spawned and filled so the handler sees the complete new
            // window.
            windowHandler.ManageNewWindows();
        }
        else
        {
            Debug.Log("Trying to open a report that does not exist");
        }
    }

    /// <summary>
    /// This wrapper starts creating a execution report.
    /// </summary>
    public void BeginRecordingReport()
    {
        execPhaseTempReport = new InboxReport();

        // Battery and health start values are stored in the net fields here; StopRecordingReport
        // subtracts them from the final values to turn them into deltas.
        execPhaseTempReport.netBatteryChange = RoverStateManager.currBatteryEnergy;
        execPhaseTempReport.netHealthChange = RoverStateManager.currPhysicalHealth;
        execPhaseTempReport.commandsAssigned = CommandExecutionSystem.CommandBuffer.Count;
    }

    /// <summary>
    /// This passes an InformationType to the report.
    /// </summary>
    /// <param name="key">An information type to attach to the report.</param>
    public InboxReportKey AddToReport(ref InfoArchiveKey key)
    {
        // Writes through ref so the caller's key records where it sits in this report, which the
        // summary button later uses as a scroll index.
        key.reportPositionIndex = execPhaseTempReport.attachedInfo.Count;
        execPhaseTempReport.attachedInfo.Add(key);

        // The returned key points at the index the current report will receive when it is stored,
        // because reports.Count is its future reportNumber.
        return new InboxReportKey(reports.Count);
    }
    
    /// <summary>
    /// A simple function that records commands executed.
    /// </summary>
    public void RecordCommandCompletion()
    {
        // Requires BeginRecordingReport to have been called, otherwise execPhaseTempReport is
        // null.
        execPhaseTempReport.commandsExecuted++;
    }

    public InboxReportKey GetLatestReportKey()
    {
        // Throws if no report has been stored yet.
        return reports[reports.Count - 1].CreateKey();
    }

    /// <summary>
    /// This wrapper saves all execution information. Reports should not be created/destroyed during the execution period, so this should allow that effect to not be possible.
    /// </summary>
    public void StopRecordingReport()
    {
        if (execPhaseTempReport != null)
        {
            // Example: battery 80 at the start and 65 now gives netBatteryChange -15.
            execPhaseTempReport.netBatteryChange = RoverStateManager.currBatteryEnergy - execPhaseTempReport.netBatteryChange;
            execPhaseTempReport.netHealthChange = RoverStateManager.currPhysicalHealth - execPhaseTempReport.netHealthChange;
            if(reports != null)
            {
                // reportNumber equals the list index, so keys built from reportNumber index
                // reports directly.
                execPhaseTempReport.reportNumber = reports.Count;
                reports.Add(execPhaseTempReport);
                // Cleared so commands recorded after this point cannot change a stored report.
                execPhaseTempReport = null;
                CreateListingForLatestReport();
            }
        }
    }

    public InboxReport RetrieveReport(InboxReportKey key)
    {
        return reports[key.index];
    }

    public InboxReport RetrieveLatestReport()
    {
        return reports[reports.Count - 1];
    }


    void Awake()
    {
        inst = this;
    }

    private void OnDestroy()
    {
        inst = null;
    }

    void Start()
    {
        
    }
}
