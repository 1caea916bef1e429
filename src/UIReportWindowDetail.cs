/*
 * Fills one detail entry of a report window from an InformationType. Every entry gets a shared
 * header with the command icon, command name, 24-hour time and map coordinates, then shows text,
 * an image or both. Each Assign method casts the detailed content to the type it expects and
 * switches the image and text panels to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReportWindowDetail : MonoBehaviour
{
    public Image headerImgCmd;
    public Text headerTxtCmdName;
    public Text headerTxtTime;
    public Text headerTxtMapCoords;
	public GameObject imagePanel;
    public Image image;
    public GameObject textPanel;
    public Text text;

    private void UpdateHeader(InformationType info)
    {
        headerImgCmd.sprite = UICommandLibrary.inst.GetCommandSprite(info.origCmd);

        // Info with no originating command gets no visible icon in its header.
        if(info.origCmd == RoverCommandType.NONE)
        {
            headerImgCmd.enabled = false;
        }

        headerTxtCmdName.text = UICommandLibrary.inst.GetCommandName(info.origCmd);
        headerTxtTime.text = info.timestamp.To24HourString();
        headerTxtMapCoords.text = info.assocMapCoords.ToString();
    }

    public void AssignTextContent(InformationType info)
    {
        UpdateHeader(info);
        // The as cast yields null if the content is not TextContent, so the caller must pick the
        // method that matches the content's ContentType, as UIReportDetailPanel does.
        TextContent content = info.GetDetailedContent() as TextContent;

        imagePanel.SetActive(false);
        textPanel.SetActive(true);

        text.text = content.text;
    }

    public void AssignImageContent(InformationType info)
    {
        UpdateHeader(info);
        ImageContent content = info.GetDetailedContent() as ImageContent;
        
        imagePanel.SetActive(true);
        textPanel.SetActive(false);

        image.sprite = content.image;
    }

    public void AssignMixedContent(InformationType info)
    {
        UpdateHeader(info);
        MixedContent content = info.GetDetailedContent() as MixedContent;

        // Mixed content shows both panels, filled from the one MixedContent.
        imagePanel.SetActive(true);
        textPanel.SetActive(true);

        image.sprite = content.image;
        text.text = content.text;
    }
}
