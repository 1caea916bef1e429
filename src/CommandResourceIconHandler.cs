using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shows this icon's own help text on hover and clears the shared helper text when the pointer
/// leaves.
/// </summary>
public class CommandResourceIconHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text commandHelperText;
    public string helpText;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData pointerEventData) {
        commandHelperText.text = helpText;
    }

    public void OnPointerExit(PointerEventData pointerEventData) {
        commandHelperText.text = "";
    }
}
