using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIReportListing : MonoBehaviour
{
    /// <summary>
    /// The report listing will open a window with the data assigned with AssignReport
    /// </summary>
    public InboxReportKey assocReportKey;

    /// <summary>
    /// Report Number.
    /// </summary>
    public Text txtReportNumber;

    /// <summary>
    /// Report Title.
    /// </summary>
    public Text txtReportTitle;

    /// <summary>
    /// Report Text.
    /// </summary>
    public Text txtReportText;

    /// <summary>
    /// List of references to the Images each assigned for Data Capture, Drill, etc.
    /// </summary>
    public List<Image> imgArrCommandImages;

    /// <summary>
    /// Will fill in all data from a report.
    /// </summary>
    /// <param name="key">Report to take data from.</param>
    public void AssignReport(InboxReportKey key)
    {
        this.assocReportKey = key;

        // The key must refer to a stored report; RetrieveReport does no bounds check.
        InboxReport report = Inbox.inst.RetrieveReport(key);

        this.txtReportNumber.text = "#" + report.reportNumber;
        this.txtReportTitle.text = "REPORT: Day " + report.GetDate().day + " Hour " + report.GetDate().hour;

        // At most one icon per image slot is shown; info beyond imgArrCommandImages.Count is left
        // out of the icons but still listed in the text below.
        for(int counter = 0; counter < imgArrCommandImages.Count; counter++)
        {
            if(counter < report.attachedInfo.Count)
            {
                this.imgArrCommandImages[counter].gameObject.SetActive(true);
                InformationType info = InformationArchive.inst.RetrieveInformation(report.attachedInfo[counter]);
                this.imgArrCommandImages[counter].sprite = UICommandLibrary.inst.GetCommandSprite(info.origCmd);
            }
            else
            {
                this.imgArrCommandImages[counter].gameObject.SetActive(false);
            }
        }

        // Cleared first because the loop appends, so reassigning a listing does not double the
        // text.
        txtReportText.text = "";

        foreach (InfoArchiveKey infoKey in report.attachedInfo)
        {
            InformationType info = InformationArchive.inst.RetrieveInformation(infoKey);

            if(info != null)
            {
                txtReportText.text += "====(" + info.assocMapCoords.x + ", " + info.assocMapCoords.y + ")====\n";
                txtReportText.text += info.GetTooltipText() + "\n";
                
                Debug.Log("Report Debug: " + info.GetTooltipText());
            }
        }
    }

    /// <summary>
    /// Simple wrapper to assign a report to open.
    /// </summary>
    public void OpenReport()
    {
        Inbox.inst.OpenReport(assocReportKey);
        SoundHandler.handler.playClick();
    }

    /// <summary>
    /// Returns true if any attached info matches any requested type; an empty type list always
    /// gives false.
    /// </summary>
    public bool ContainsInfoType(List<InfoType> types)
    {
        InboxReport report = Inbox.inst.RetrieveReport(assocReportKey);

        foreach(InfoArchiveKey infoKey in report.attachedInfo)
        {
            InformationType info = InformationArchive.inst.RetrieveInformation(infoKey);

            foreach(InfoType type in types)
            {
                if (info.GetInfoType() == type)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
