using UnityEngine;
using UnityEngine.UI;

public class UIReportSummaryPanel : MonoBehaviour
{
    /// <summary>
    /// Prefab to spawn command summary panels.
    /// </summary>
    public GameObject commandSummaryPrefab;

    /// <summary>
    /// Transform to place these panels in.
    /// </summary>
    public Transform summaryPanel;

    public UIReportWindow reportWindowReference;

    /// <summary>
    /// This will AssignReport with data from a report.
    /// </summary>
    /// <param name="reportData">Report to take data from.</param>
    public void AssignReport(InboxReport reportData)
    {
        foreach (InfoArchiveKey key in reportData.attachedInfo)
        {
            InformationType iType = InformationArchive.inst.RetrieveInformation(key);

            GameObject obj = Instantiate(commandSummaryPrefab, this.summaryPanel);

            obj.GetComponent<UIReportSummaryButton>().AssignKey(key);

            // The prefab's child order is fixed: icon, time and coordinates at child indices 0, 1
            // and 2.
            obj.transform.GetChild(0).GetComponent<Image>().sprite = UICommandLibrary.inst.GetCommandSprite(iType.origCmd);

            obj.transform.GetChild(1).GetComponent<Text>().text = iType.timestamp.To24HourString();
            obj.transform.GetChild(2).GetComponent<Text>().text = iType.assocMapCoords.ToString();

            UIReportSummaryButton button = obj.GetComponent<UIReportSummaryButton>();

            button.AssignKey(key);
            button.windowToOpenOn = reportWindowReference;
        }
    }
}
