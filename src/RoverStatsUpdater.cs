/*
 * Redraws the rover status panel every frame from RoverStateManager and the time and command
 * systems. It writes the day, hour and current command name, the grid position, health and battery
 * as rounded numbers and as bar widths, and one line per active buff. It also sets the status
 * scroller's line offset and resets the scroller when the number of buffs changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoverStatsUpdater : MonoBehaviour
{
    // Start is called before the first frame update
    public Text text1;
    /// <summary>
    /// Shows the day, hour and current command.
    /// </summary>
    public Text text2;
    /// <summary>
    /// Scroller for the status list in text3; its offset is set from the buff count.
    /// </summary>
    public TextOverflowScroller stats3Overflow;
    public Text text3;
    public Text hpText;
    public Text energyText;
    public GameObject energyBar;
    public GameObject hpBar;
    /// <summary>
    /// Buff count seen on the previous frame, used to spot a change.
    /// </summary>
    private int prevBuffCount;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Text is rebuilt from scratch each frame, so nothing carries over between frames.
        string cCommand = "DAY "+TimeAndHistorySystem.currentTime.day+" HOUR "+TimeAndHistorySystem.currentTime.hour+"\nCurrent Command:\n";
        if(CommandExecutionSystem.isExecuting)
        {
            // While executing with no current command, or with a type not listed below, nothing
            // follows the "Current Command:" line.
            if(CommandExecutionSystem.GetCurrentRoverCommand() != null)
            {
                switch(CommandExecutionSystem.GetCurrentRoverCommand().commandType)
                {
                    case RoverCommandType.DATA_CAPTURE:
                        cCommand += "SCAN";
                        break;
                    case RoverCommandType.DRILL:
                        cCommand += "DRILL";
                        break;
                    case RoverCommandType.ERR_REPORT:
                        cCommand += "ERR CHECK";
                        break;
                    case RoverCommandType.HIBERNATE:
                        cCommand += "HIBERNATE";
                        break;
                    case RoverCommandType.MOVEMENT:
                        cCommand += "MOVE";
                        break;
                    case RoverCommandType.INSPECT:
                        cCommand += "INSPECT";
                        break;
                }
            }
        }
        else
        {
            cCommand+="IDLE";
        }
        text2.text = cCommand;
        

        // The labels have no values; the numbers are shown in hpText and energyText.
        text1.text = "HEALTH: \nENERGY: \nPOSITION: ("+RoverStateManager.getCurrentGridPosition().x+", "+RoverStateManager.getCurrentGridPosition().y+")";

        hpText.text = Mathf.RoundToInt(RoverStateManager.currPhysicalHealth).ToString() + "/" + Mathf.RoundToInt(RoverStateManager.maxPhysicalHealth).ToString();
        energyText.text = Mathf.RoundToInt(RoverStateManager.GetCurrBatteryEnergy()).ToString() + "/" + Mathf.RoundToInt(RoverStateManager.maxBatteryEnergy).ToString();
        Vector3 newHPscale = hpBar.transform.localScale;
        // The bar scale is the health ratio clamped to 0..1, so a 999 reading under infHealth
        // still shows a full bar.
        newHPscale.x = Mathf.Clamp(RoverStateManager.currPhysicalHealth / RoverStateManager.maxPhysicalHealth, 0f, 1f);
        hpBar.transform.localScale = newHPscale;
        Vector3 newEnergyscale = energyBar.transform.localScale;
        newEnergyscale.x = Mathf.Clamp(RoverStateManager.currBatteryEnergy / RoverStateManager.maxBatteryEnergy, 0f, 1f);
        energyBar.transform.localScale = newEnergyscale;
        string buffstor = "STATUSES:\n";
        if(RoverStateManager.BuffList.Count <= 0)
        {   
            buffstor += "NONE";
        }
        foreach(Buff b in RoverStateManager.BuffList)
        {
            // Remaining life is cast to int, so 2.9 hours shows as 2.
            buffstor+= b.buffName+" ("+((int)b.remainingLifeSpan)+" hours left): "+b.buffDescription+"\n";
        }
        
        // Two extra lines of scroll offset for each buff past the first: three buffs give an
        // offset of 4.
        if(RoverStateManager.BuffList.Count > 1)
        {
            stats3Overflow.noOfLinesOffset = 2 * (RoverStateManager.BuffList.Count-1);
        }
        else
        {
            stats3Overflow.noOfLinesOffset = 0;
        }
        // Resetting only when the count changes keeps the scroll position steady while the list
        // length stays the same.
        if(prevBuffCount != RoverStateManager.BuffList.Count)
        {
            stats3Overflow.ResetPos();
        }
        prevBuffCount = RoverStateManager.BuffList.Count;
        
        text3.text = buffstor;
    }
}
