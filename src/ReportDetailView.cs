using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReportDetailView : MonoBehaviour
{
    /// <summary>
    /// Prefab for UI snippets.
    /// </summary>
    public GameObject infoSnippetPrefab;

    /// <summary>
    /// Given title for the report.
    /// </summary>
    public Text txtReportTitle;

    /// <summary>
    /// Date the report submitted.
    /// </summary>
    public Text txtReportDate;

    /// <summary>
    /// Where UI snippets will be placed.
    /// </summary>
    public RectTransform pnlReportContent;

    /// <summary>
    /// Actual data snippets.
    /// </summary>
    public List<UIInformationSnippet> infoSnippetList;

    /// <summary>
    /// Spawns new snippets until the snippet list holds the expected count.
    /// </summary>
    /// <param name="expectedCount">How many snippets the list should hold.</param>
    private void ExtendSnippetList(int expectedCount)
    {
        while(infoSnippetList.Count < expectedCount)
        {
            infoSnippetList.Add(Instantiate(infoSnippetPrefab, pnlReportContent.transform).GetComponent<UIInformationSnippet>());
        }
    }

    /// <summary>
    /// This is an important function. This takes a report and interprets its data to show to the player. This
    /// does not do a whole lot of data preparation and just accesses data, so it is not "Model-View-Controller"
    /// friendly.
    /// </summary>
    /// <param name="report">The report data to manipulate and interpret for the players.</param>
    public void LoadReport(InboxReport report)
    {
        // The same report drawn twice reuses the pooled snippets instead of spawning new ones.
        txtReportTitle.text = "REPORT #" + report.reportNumber.ToString();
        // Concatenating the Timestamp uses its ToString.
        txtReportDate.text = "DAY " + report.GetDate();

        // The pool only grows; it never shrinks when a smaller report is loaded.
        if (infoSnippetList.Count < report.attachedInfo.Count)
        {
            Debug.Log("Report's attached information exceeded snippet list count, please update snippet list to account for this amount of content: " + report.attachedInfo.Count);
            ExtendSnippetList(report.attachedInfo.Count);
        }

        int counter = 0;

        // counter carries over into the next loop, so snippets past the report's info count are
        // hidden instead of showing stale data from a larger report.
        for(; counter < report.attachedInfo.Count; counter++)
        {
            infoSnippetList[counter].gameObject.SetActive(true);
            infoSnippetList[counter].AssignInformation(InformationArchive.inst.RetrieveInformation(report.attachedInfo[counter]));
        }

        for(; counter < infoSnippetList.Count; counter++)
        {
            infoSnippetList[counter].gameObject.SetActive(false);
        }
    }
}
