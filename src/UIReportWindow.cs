using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This window summarizes information to the player about a report and lets them see what they sent over.
/// </summary>
public class UIReportWindow : MonoBehaviour
{
    /// <summary>
    /// Reference to the transform of the actual window.
    /// </summary>
    public RectTransform rectTransform;

    /// <summary>
    /// A reference to the window's titlebar GameObject. Used to parent to add fill textures.
    /// </summary>
    public RectTransform titleBar;

    /// <summary>
    /// Reference to the summary panel in the window.
    /// </summary>
    public UIReportSummaryPanel summPanel;

    /// <summary>
    /// Reference to the report details panel in the window.
    /// </summary>
    public UIReportDetailPanel deetPanel;

    /// <summary>
    /// Reference to the title text component.
    /// </summary>
    public Text windowTitle;

    /// <summary>
    /// This will take report data and include it in the summary and detail panels.
    /// </summary>
    /// <param name="reportData">Report to load.</param>
    public void AssignReport(InboxReport reportData)
    {
        // We need to show the summary always, and we need to show the detail location
        // that the player wants to go.
        summPanel.AssignReport(reportData);
        // Both panels are filled up front, so switching size later only toggles their visibility.
        deetPanel.AssignReport(reportData);

        windowTitle.text = "Report " + reportData.reportNumber + " On Day " + reportData.GetDate().day + " Hour " + reportData.GetDate().hour;

        // From SUMMARY this goes to DETAIL; from DETAIL Maximize does nothing.
        Maximize();
    }

    /// <summary>
    /// The window's size state machine.
    /// </summary>
    public ReportSize size = ReportSize.SUMMARY;

    /// <summary>
    /// Resizes the window. This inversely affects the rect transform, since it functions like
    /// anchoring the center. This moves things by half of what it adds or subtracts.
    /// </summary>
    /// <param name="delta">The change in window size.</param>
    public void ResizeWindow(Vector2 delta)
    {
        // The centre is moved by half the change so the opposite edge stays in place; for example
        // adding 100 in width moves the centre 50.
        rectTransform.anchoredPosition += (delta / 2);
        delta.y *= -1; // Needed cause y axis is reversed in UI.

        rectTransform.sizeDelta += delta;
        titleBar.sizeDelta += new Vector2(delta.x, 0);
    }

    /// <summary>
    /// This will minimize the window to the desired state.
    /// </summary>
    public void Minimize()
    {
        // Each call steps down one size: DETAIL to SUMMARY, SUMMARY to MIN.
        switch(size)
        {
            case ReportSize.MIN:
                // This should never trigger and is present to notify of a bug if states are missed
                break;

            case ReportSize.SUMMARY:
                SetSizeMinimize();
                break;

            case ReportSize.DETAIL:
                SetSizeSummary();
                break;
        }
    }

    /// <summary>
    /// This will maximize the window to the desired state.
    /// </summary>
    public void Maximize()
    {
        // Each call steps up one size; DETAIL has no case and stays as it is.
        switch(size)
        {
            case ReportSize.MIN:
                SetSizeSummary();
                break;

            case ReportSize.SUMMARY:
                SetSizeDetailed();
                break;
        }
    }

    /// <summary>
    /// This collapses the window.
    /// </summary>
    public void SetSizeMinimize()
    {
        size = ReportSize.MIN;
        Vector2 adjustedSize = rectTransform.sizeDelta;
        // Only the height changes; width is kept from the current size. Heights are 30, 260 and
        // 500 for the three states.
        adjustedSize.y = 30;
        rectTransform.sizeDelta = adjustedSize;
        this.summPanel.gameObject.SetActive(false);
        this.deetPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// This sets the window to the smallest size that can show data.
    /// </summary>
    public void SetSizeSummary()
    {
        size = ReportSize.SUMMARY;
        Vector2 adjustedSize = rectTransform.sizeDelta;
        adjustedSize.y = 260;
        rectTransform.sizeDelta = adjustedSize;
        this.summPanel.gameObject.SetActive(true);
        this.deetPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// This resizes the window to show the detailed view.
    /// </summary>
    public void SetSizeDetailed()
    {
        size = ReportSize.DETAIL;
        Vector2 adjustedSize = rectTransform.sizeDelta;
        adjustedSize.y = 500;
        rectTransform.sizeDelta = adjustedSize;
        this.summPanel.gameObject.SetActive(false);
        this.deetPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// A wrapper to close and destroy the window.
    /// </summary>
    public void CloseWindow()
    {
        Destroy(this.gameObject);
    }

    void Start()
    {
        // Every window opens in the detail view on its first frame, whatever size was set before
        // Start.
        if(size != ReportSize.DETAIL)
        {
            this.SetSizeDetailed();
        }
    }

    /// <summary>
    /// Quick hack to get window title bar to initialize in correct place, but then reset to proper position.
    /// </summary>
    void Update()
    {
        // Moving up one unit and back leaves the position unchanged but makes the UI recompute the
        // title bar placement each frame.
        this.rectTransform.Translate(new Vector2(0, 1));
        this.rectTransform.Translate(new Vector2(0, -1));
    }

    public void ScrollTo(int childPosition)
    {
        this.deetPanel.OpenToDetail(childPosition);
    }

    /// <summary>
    /// The possible state machine types of this window.
    /// </summary>
    public enum ReportSize
    {
        MIN, // Minimize / Close
        SUMMARY, // Summary of Report
        DETAIL // Expanded Details
    }
}
