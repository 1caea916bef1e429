/*
 * Shows an end-of-day summary panel that fades in, tells the story of the rover's day and shows
 * its net health, battery and command numbers. Activate turns the panel on, which runs OnEnable to
 * hide every Image and Text by zeroing alpha. It then fills the fields from the given event
 * results and the latest inbox report. Update raises those alphas each frame until they reach
 * about 0.8. FormatSummaryText builds the narrative, and it also sends that text to the rover
 * dialogue and plays a matching voice clip. OpenReportForDay and ClickAnywhereElse both hide the
 * panel; the first also opens the latest report.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndOfDaySummaryHandler : MonoBehaviour
{
    // text components
    public Text titleText;
    public Text summaryText;
    public Text healthChangeText;
    public Image healthChangeImg;
    public Text batteryChangeText;
    public Image batteryChangeImg;
    public Text commandsCompletedText;
    public Button openReportButton;
    /// <summary>
    /// Voice clips that FormatSummaryText picks from, using the rover's current health and battery
    /// thresholds.
    /// </summary>
    public AudioClip VO_Status_Good;
    public AudioClip VO_Status_MedHP;
    public AudioClip VO_Status_MedBatt;
    public AudioClip VO_Status_MedBattHP;
    public AudioClip VO_Status_LowHP;


    private void Start()
    {
    }

    /// <summary>
    /// GetComponentsInChildren also returns components on this object itself, but skips inactive
    /// children, which keep their own alpha.
    /// </summary>
    private void OnEnable()
    {
        // set sprites and text to invisible when activated
        Image[] uiImageArray = this.transform.GetComponentsInChildren<Image>();
        foreach(Image image in uiImageArray)
        {
            Color currColor = image.color;
            currColor.a = 0;
            image.color = currColor;
        }
        Text[] uiTextArray = this.transform.GetComponentsInChildren<Text>();
        foreach (Text text in uiTextArray)
        {
            Color currColor = text.color;
            currColor.a = 0;
            text.color = currColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fades in at 1.5 alpha per second, so going from 0 takes about 0.53 seconds. The check
        // runs before the add, so alpha can end slightly above 0.8. For example, 0.79 plus 1.5 ×
        // 0.016 gives 0.814, and it stays there after that.
        Image[] uiImageArray = this.transform.GetComponentsInChildren<Image>();
        foreach (Image image in uiImageArray)
        {
            Color currColor = image.color;
            if (currColor.a < 0.8)
                currColor.a += Time.deltaTime * 1.5f;
            image.color = currColor;
        }
        Text[] uiTextArray = this.transform.GetComponentsInChildren<Text>();
        foreach (Text text in uiTextArray)
        {
            Color currColor = text.color;
            if (currColor.a < 0.8)
                currColor.a += Time.deltaTime * 1.5f;
            text.color = currColor;
        }
    }

    public void Activate(List<RoverEventResult> results)
    {
        // The object is activated first so OnEnable resets the alphas before the new text is
        // written and the fade starts from zero.
        this.gameObject.SetActive(true);
        string summaryStr = FormatSummaryText(results);
        summaryText.text = summaryStr;

        // Takes the title, net changes and command counts from the inbox's latest report, so a
        // report must already be stored before this is called.
        InboxReport previousDayReport = Inbox.inst.RetrieveLatestReport();
        titleText.text = "DAY #" + previousDayReport.GetDate().day + " SUMMARY";

        // The sign test uses the float, but the shown value is truncated toward zero. A change of
        // -0.7 shows "0" in red, 2.9 shows "+2" in green, and exactly 0 shows "+0" in green.
        if (previousDayReport.netHealthChange < 0)
        {
            healthChangeText.text = ((int)previousDayReport.netHealthChange).ToString();
            healthChangeImg.color = Color.red;
        }
        else
        {
            healthChangeText.text = "+" + ((int)previousDayReport.netHealthChange).ToString();
            healthChangeImg.color = Color.green;
        }
        if (previousDayReport.netBatteryChange < 0)
        {
            batteryChangeText.text = ((int)previousDayReport.netBatteryChange).ToString();
            batteryChangeImg.color = Color.red;
        }
        else
        {
            batteryChangeText.text = "+" + ((int)previousDayReport.netBatteryChange).ToString();
            batteryChangeImg.color = Color.green;
        }
        commandsCompletedText.text = previousDayReport.commandsExecuted.ToString() + "/" + previousDayReport.commandsAssigned.ToString() + " COMMANDS EXECUTED";
    }

    /// <summary>
    /// Hiding the object means the next Activate runs OnEnable again and restarts the fade from
    /// zero.
    /// </summary>
    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the text in this order: a greeting with a status sentence, then the anomaly messages
    /// joined with spaces, then one line per non-zero total. It also shows the text as rover
    /// dialogue and plays the chosen voice clip each time it runs.
    /// </summary>
    private string FormatSummaryText(List<RoverEventResult> results)
    {
        string summaryStr = "";
        List<string> anomaliesLog = new List<string>();

        // variables to store day summary numbers
        Vector2 netDist = Vector2.zero;
        // Stays on the good-status clip unless one of the health or battery thresholds below
        // applies.
        AudioClip voiceLine = VO_Status_Good;
        int hibernateTime = 0;
        int inspectionCount = 0;
        float drillTime = 0;
        int statusEffectsReceived = 0; // # statuses possibly due to weather
        int weatherEffects = 0; // # weather events

        // health/battery status intro
        summaryStr = "Good morning Captain. ";
        string statusStr = "I'm feeling good today.";
        // Health below 30 wins whatever the battery is. Health from 30 to 49 splits on battery
        // below 50. Health of 50 or more only changes the message when battery is below 50. For
        // example, health 40 and battery 60 gives "somewhat injured" with the MedHP clip.
        if (RoverStateManager.currPhysicalHealth < 50)
        {
            if (RoverStateManager.currPhysicalHealth < 30)
            {
                statusStr = "I'm very badly injured. I'm not sure I can survive much longer.";
                voiceLine = VO_Status_LowHP;
            }
            else
            {
                if (RoverStateManager.currBatteryEnergy < 50)
                {
                    statusStr = "I'm injured and low on energy. I don't think I can perform at peak potential without recovery.";
                    voiceLine = VO_Status_MedBattHP;
                }
                else
                {
                    statusStr = "I'm somewhat injured. Self-repair might be advisable.";
                    voiceLine = VO_Status_MedHP;
                }
            }
        }
        else
        {
            if (RoverStateManager.currBatteryEnergy < 50)
            {
                statusStr = "I'm low on energy today. I may not be able to perform as many tasks without hibernating.";
                voiceLine = VO_Status_MedBatt;
            }
        }

        summaryStr += statusStr + "\n";

        // command execution result logs
        foreach (RoverEventResult currResult in results)
        {
            // Null results, or results without a message, are skipped. Event types with no case
            // below add nothing.
            if (currResult != null && currResult.evtMsg != null)
            {
                switch (currResult.evtMsg.EventType)
                {
                    // add to total distance
                    case RoverEventMsgType.Movement:
                        // Parameters are read with the dictionary indexer, so a missing key throws
                        // KeyNotFoundException. Interrupted moves are logged, and their partial
                        // distance is still added.
                        if (currResult.evtMsg.parameters["SuccessState"] == "interrupted")
                        {
                            anomaliesLog.Add("Move (" + currResult.evtMsg.parameters["TargetX"] + ", " + currResult.evtMsg.parameters["TargetY"] + ") interrupted by " + currResult.evtMsg.parameters["InterruptName"] + ".");
                        }
                        // Distances add up as a vector, so opposite moves cancel out. For example,
                        // (3,0) then (-3,0) gives magnitude 0, and no travel line is written.
                        netDist.x += float.Parse(currResult.evtMsg.parameters["DistX"]);
                        netDist.y += float.Parse(currResult.evtMsg.parameters["DistY"]);
                        break;

                    // add to total hibernate time
                    case RoverEventMsgType.Hibernate:
                        if (currResult.evtMsg.parameters["SuccessState"] == "interrupted")
                        {
                            anomaliesLog.Add("Hibernate " + currResult.evtMsg.parameters["TargetTime"] + " hours interrupted by " + currResult.evtMsg.parameters["InterruptName"] + ".");
                        }
                        // The interrupt is logged, but the hours actually taken are still added to
                        // the total.
                        hibernateTime += int.Parse(currResult.evtMsg.parameters["TimeTaken"]);
                        break;

                    // add to total scan count
                    case RoverEventMsgType.Capture:
                        if (currResult.evtMsg.parameters["SuccessState"] == "interrupted")
                        {
                            anomaliesLog.Add("Scan (" + currResult.evtMsg.parameters["TargetX"] + ", " + currResult.evtMsg.parameters["TargetY"] + ") interrupted by " + currResult.evtMsg.parameters["InterruptName"] + ".");
                        }
                        inspectionCount++;
                        break;

                    // add to total drill time
                    case RoverEventMsgType.Drill:
                        if (currResult.evtMsg.parameters["SuccessState"] == "interrupted")
                        {
                            anomaliesLog.Add("Drill " + currResult.evtMsg.parameters["TargetTime"] + " hours interrupted by " + currResult.evtMsg.parameters["InterruptName"] + ".");
                        }
                        // Drill hours add up as a float and are only truncated when printed.
                        drillTime += float.Parse(currResult.evtMsg.parameters["TimeTaken"]);
                        break;

                    // add to total status effect count
                    case RoverEventMsgType.ReceivedBuff:
                        // The "Source" key is optional for status effects, so the message includes
                        // "from ..." only when it is there.
                        if (currResult.evtMsg.parameters.ContainsKey("Source"))
                        {
                            anomaliesLog.Add("I Received Status: " + currResult.evtMsg.parameters["Name"] + " from " + currResult.evtMsg.parameters["Source"] + " at (" + currResult.evtMsg.parameters["LocationX"] + ", " + currResult.evtMsg.parameters["LocationY"] + ").");
                        }
                        else
                        {
                            anomaliesLog.Add("I Received Status: " + currResult.evtMsg.parameters["Name"] + " at (" + currResult.evtMsg.parameters["LocationX"] + ", " + currResult.evtMsg.parameters["LocationY"] + ").");
                        }
                        
                        statusEffectsReceived++;
                        break;

                    // add to total weather event count
                    case RoverEventMsgType.EncounteredWeatherEvent:
                        anomaliesLog.Add("I Encountered weather: " + currResult.evtMsg.parameters["Name"] + " at (" + currResult.evtMsg.parameters["LocationX"] + ", " + currResult.evtMsg.parameters["LocationY"] + ").");
                        weatherEffects++;
                        break;

                    // log the inspection result
                    case RoverEventMsgType.Inspect:
                        // SuccessState values other than succeeded, failed or interrupted add no
                        // message.
                        if (currResult.evtMsg.parameters["SuccessState"] == "succeeded")
                        {
                            anomaliesLog.Add("I inspected: " + currResult.evtMsg.parameters["LandmarkName"] + ". Recovered data can be found in your inbox!");
                        }
                        else if (currResult.evtMsg.parameters["SuccessState"] == "failed")
                        {
                            // An empty landmark name means no landmark was at the inspected
                            // position, so the message uses the coordinates instead of a reason.
                            if (currResult.evtMsg.parameters["LandmarkName"] == "")
                            {
                                anomaliesLog.Add("I inspected location (" + currResult.evtMsg.parameters["PosX"] + ", " + currResult.evtMsg.parameters["PosY"] + ") but there is no landmark here. ");
                            }
                            else
                            {
                                anomaliesLog.Add("I attempted to inspect " + currResult.evtMsg.parameters["LandmarkName"] + " but " + currResult.evtMsg.parameters["Reason"] + ". ");
                            }
                        }
                        else if (currResult.evtMsg.parameters["SuccessState"] == "interrupted")
                        {
                            anomaliesLog.Add("Inspect Location interrupted by " + currResult.evtMsg.parameters["InterruptName"] + ".");
                        }
                        break;

                }
                
            }
        }

        // add formatted log into summary string
        foreach(string currLog in anomaliesLog)
        {
            // Anomaly messages sit on the same line, after the status sentence's newline, each
            // followed by a space.
            summaryStr += currLog + " ";
        }
        
        // event count summary
        if (netDist.magnitude > 0)
        {
            summaryStr += "I travelled " + netDist.magnitude + " KM.\n";
        }
        if (hibernateTime > 0)
        {
            summaryStr += "I hibernated " + hibernateTime + " hours.\n";
        }
        if (inspectionCount > 0)
        {
            summaryStr += "I performed " + inspectionCount + " environmental scans.\n";
        }
        if (drillTime > 0)
        {
            // Truncation means a drill total of 2.9 prints as 2 hours. A total between 0 and 1
            // still passes the check and prints "0 hours".
            summaryStr += "I drilled for " + ((int)drillTime) + " hours.\n";
        }
        if (weatherEffects > 0)
        {
            summaryStr += "I encountered " + weatherEffects + " weather events.\n";
        }

        // These calls make formatting a side effect as well: each call shows the dialogue and
        // plays the voice line.
        CommandExecutionSystem.showRoverDialogueText(summaryStr);
        SoundHandler.handler.playRoverVO(voiceLine);
        return summaryStr;
    }

    /// <summary>
    /// Closes the summary first, then opens the report under the inbox's latest key.
    /// </summary>
    public void OpenReportForDay()
    {
        this.Deactivate();
        Inbox.inst.OpenReport(Inbox.inst.GetLatestReportKey());
    }
    /// <summary>
    /// Dismisses the summary without opening a report.
    /// </summary>
    public void ClickAnywhereElse()
    {
        this.Deactivate();

    }
}
