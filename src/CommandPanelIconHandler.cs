using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the helper text for its command type while the pointer is over the icon, and clears it
/// when the pointer leaves.
/// </summary>
public class CommandPanelIconHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RoverCommandType associatedType;
    public Text commandHelperText;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData pointerEventData) {
        commandHelperText.text = UICommandLibrary.inst.GetHelperText(associatedType);
    }

    public void OnPointerExit(PointerEventData pointerEventData) {
        commandHelperText.text = "";
    }
}
