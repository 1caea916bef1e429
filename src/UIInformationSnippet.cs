using UnityEngine;
using UnityEngine.UI;

public class UIInformationSnippet : MonoBehaviour
{
    /// <summary>
    /// A reference to the command used to make this info. Used for icons.
    /// </summary>
    [HideInInspector]
    public RoverCommandType associatedType;

    /// <summary>
    /// A reference to the image used to show the command type.
    /// </summary>
    public Image imgInfoType;

    /// <summary>
    /// A reference to the text holding the command type.
    /// </summary>
    public Text txtInfoType;

    /// <summary>
    /// A reference to the text holding date and location data.
    /// </summary>
    public Text txtDateTimeLocation;

    /// <summary>
    /// First reference to the text containing info details.
    /// </summary>
    public Text txtContent1;

    /// <summary>
    /// Second reference to the text containing info details. Left empty unless spillover.
    /// </summary>
    public Text txtContent2;

    /// <summary>
    /// Third reference to the text containing info details. Left empty unless spillover.
    /// </summary>
    public Text txtContent3;

    /// <summary>
    /// Designed to set these text boxes from the associatedType variable.
    /// </summary>
    /// <param name="type">InformationType containing summary/detail data.</param>
    public void AssignInformation(InformationType type)
    {
        associatedType = type.origCmd;
        imgInfoType.sprite = UICommandLibrary.inst.GetCommandSprite(associatedType);

        // All detail text goes into the first box; txtContent2 and txtContent3 are not written
        // here.
        txtContent1.text = type.GetFullText();

        // Command types without a case, such as NONE, leave txtInfoType showing its previous text.
        switch (associatedType)
        {
            case RoverCommandType.DATA_CAPTURE:
                txtInfoType.text = "Data Capture";
            break;

            case RoverCommandType.DRILL:
                txtInfoType.text = "Drill";
            break;

            case RoverCommandType.ERR_REPORT:
                txtInfoType.text = "Error Report";
            break;

            case RoverCommandType.HIBERNATE:
                txtInfoType.text = "Hibernate";
            break;

            case RoverCommandType.MOVEMENT:
                txtInfoType.text = "Movement";
            break;
        }
    }
}
