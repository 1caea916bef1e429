using UnityEngine;
using UnityEngine.UI;

public class UIFilterButton : MonoBehaviour
{
    public UITaskbar taskbar;

    /// <summary>
    /// Associated type to this button.
    /// </summary>
    public InfoType type;

    /// <summary>
    /// State.
    /// </summary>
    public bool set;

    /// <summary>
    /// Normal color.
    /// </summary>
    public Color defColor;

    /// <summary>
    /// Active color.
    /// </summary>
    public Color onColor;

    private void Awake()
    {
        // The image starts in the off colour even if set was true in the inspector.
        GetComponent<Image>().color = defColor;
    }

    /// <summary>
    /// Toggles the button's state and the associated taskbar filter.
    /// </summary>
    public void Toggle()
    {
        set = !set;
        // The button's state and the taskbar filter flip together; the filter is identified by the
        // InfoType's integer value.
        taskbar.ToggleFilter((int)type);

        if (set)
        {
            GetComponent<Image>().color = onColor;
        }
        else
        {
            GetComponent<Image>().color = defColor;
        }
    }

    /// <summary>
    /// Resets only the visual state and flag; it does not call the taskbar, so the caller must
    /// clear the filter itself.
    /// </summary>
    public void TurnOff()
    {
        set = false;
        GetComponent<Image>().color = defColor;
    }
}
