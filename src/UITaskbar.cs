/*
 * Switches the taskbar between a command panel and an inbox panel, keeping at most one open, and
 * filters inbox report listings by information kind. activePanel records which panel is open, and
 * EnablePanel always closes it before opening another. filters holds one flag per InfoType;
 * ApplyFilter shows every listing when none is set and otherwise only listings holding a selected
 * kind. Start must run before ToggleFilter or ApplyFilter, since it creates the filters array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITaskbar : MonoBehaviour
{
    public static UITaskbar inst;
    public GameObject commandPanel;
    public GameObject inboxPanel;

    public GameObject reportContentPanel;

    public List<UIFilterButton> uiFilterButtons;

    public bool[] filters;

    private TaskbarPanel activePanel;

    private void Awake()
    {
        inst = this;
    }

    private void OnDestroy()
    {
        inst = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Sized by the count of InfoType names; ApplyFilter casts index i back to InfoType, so
        // index i stands for the enum value i.
        filters = new bool[System.Enum.GetNames(typeof(InfoType)).Length];
        for (int i = 0; i < filters.Length; i++)
        {
            filters[i] = false;
        }

        // If both panels start active, the command panel wins and the inbox is hidden.
        if (commandPanel.activeSelf)
        {
            activePanel = TaskbarPanel.COMMAND;
            inboxPanel.SetActive(false);
        }
        else if (inboxPanel.activeSelf)
        {
            activePanel = TaskbarPanel.INBOX;
            commandPanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void DisableActivePanel()
    {
        switch (activePanel)
        {
            case TaskbarPanel.COMMAND:
                commandPanel.SetActive(false);
                break;

            case TaskbarPanel.INBOX:
                inboxPanel.SetActive(false);
                break;

            case TaskbarPanel.NONE:
                break;
        }
        // Cleared after hiding, so the toggles and DisablePanel see no panel open.
        activePanel = TaskbarPanel.NONE;
    }

    private void EnablePanel(TaskbarPanel toActivate)
    {
        DisableActivePanel();

        switch (toActivate)
        {
            case TaskbarPanel.COMMAND:
                commandPanel.SetActive(true);
                break;
            
            case TaskbarPanel.INBOX:
                inboxPanel.SetActive(true);
                // Opening the inbox reapplies filters so its listings match the current flags.
                ApplyFilter();
                break;
        }
        activePanel = toActivate;
    }

    private void DisablePanel(TaskbarPanel panel)
    {
        if (panel == activePanel)
        {
            DisableActivePanel();
        }
    }

    /// <summary>
    /// Also works for the panel already open, since EnablePanel hides and re-shows it; passing NONE
    /// closes whatever is open.
    /// </summary>
    public void SetActivePanel(TaskbarPanel panel)
    {
        if (panel != activePanel)
        {
            DisableActivePanel();
        }
        EnablePanel(panel);
        
        ApplyFilter();
    }

    public void ToggleCommandPanel()
    {
        if (activePanel == TaskbarPanel.COMMAND)
        {
            DisableActivePanel();
        }
        else
        {
            EnablePanel(TaskbarPanel.COMMAND);
        }
    }

    public void ToggleInboxPanel()
    {
        if (activePanel == TaskbarPanel.INBOX)
        {
            DisableActivePanel();
        }
        else
        {
            EnablePanel(TaskbarPanel.INBOX);
            ApplyFilter();
        }
    }

    ///<param name="it"> the number of the filter to toggle</param>
    public void ToggleFilter(int it)
    {
        // it must be a valid index into filters. Only the flag flips here; button visuals are not
        // changed, unlike in DisableAllFilters.
        filters[it] = !filters[it];
        ApplyFilter();
    }

    public void DisableAllFilters()
    {
        for (int i = 0; i < filters.Length; i++)
        {
            filters[i] = false;
        }
        foreach (UIFilterButton button in uiFilterButtons)
        {
            button.TurnOff();
        }
        ApplyFilter();
    }

    public void ApplyFilter()
    {
        List<InfoType> filterList = new List<InfoType>();

        for (int i = 0; i < filters.Length; i++)
        {
            if (filters[i])
            {
                print("Filtered: "+((InfoType)i).ToString());
                filterList.Add((InfoType)i);
            }
        }

        // No selected kind means no filtering: every child with a UIReportListing is shown.
        if (filterList.Count == 0)
        {
            print("No filters active, setting all children active");
            foreach (Transform child in reportContentPanel.transform)
            {
                if (child.gameObject.GetComponent<UIReportListing>() != null)
                {
                    child.gameObject.SetActive(true);
                }
            }
            return;
        }

        foreach (Transform child in reportContentPanel.transform)
        {
            UIReportListing report = child.gameObject.GetComponent<UIReportListing>();
            // Children without a UIReportListing are logged and left as they are.
            if (report == null)
            {
                print("Object "+child.name+" has no UIReportListing component");
                continue;
            }

            if (report.ContainsInfoType(filterList))
            {
                print("Activating object "+report.gameObject.name+" which contains filtered types");
                report.gameObject.SetActive(true);
            }
            else
            {
                report.gameObject.SetActive(false);
            }
        }
    }
}
