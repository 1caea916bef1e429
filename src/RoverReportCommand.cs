/*
 * Runs the error-report command as a fixed two-hour timed loop that only spends battery energy,
 * touching no map data and spawning no effects. ExecuteLoopStart resets progress, ExecuteLoop is
 * called each frame until it returns true, and ExecuteLoopEnd or ExecuteLoopInterrupted then
 * builds the event message with the elapsed time and, on interruption, its cause.
 */
using UnityEngine;

public class RoverReportCommand : RoverCommand
{
    private float loopTimer;
    /// <summary>
    /// hoursTaken is fixed at 2, so at 5 energy per hour a full run costs about 10 energy.
    /// </summary>
    public RoverReportCommand()
    {
        this.commandType = RoverCommandType.ERR_REPORT;

        this.bandwidthNeeded = 1;
        this.batteryEnergyCostPerHour = 5;
        this.hoursTaken = 2;
    }

    /// <summary>
    /// TimeTaken comes from loopTimer even on success; the last frame can overshoot, so loopTimer
    /// 1.03 gives (int)2.06, reported as 2.
    /// </summary>
    public override RoverEventResult ExecuteLoopEnd()
    {
        return new RoverEventResult()
        {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg =
            {
                EventType = RoverEventMsgType.Report,
                parameters =
                {
                    ["EventType"] = "Command",
                    ["CommandType"] = "ErrorCheck",
                    ["TimeTaken"] = ((int)(hoursTaken * loopTimer)).ToString(),
                    ["SuccessState"] = "succeeded"
                }
            }
        };
    }

    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        RoverEventResult eventResult = new RoverEventResult();
        eventResult.timestamp = TimeAndHistorySystem.currentTime;
        eventResult.evtMsg.EventType = RoverEventMsgType.Report;
        eventResult.evtMsg.parameters["EventType"] = "Command";
        eventResult.evtMsg.parameters["CommandType"] = "ErrorCheck";
        eventResult.evtMsg.parameters["TimeTaken"] = ((int)(hoursTaken * loopTimer)).ToString();
        eventResult.evtMsg.parameters["SuccessState"] = "interrupted";
        eventResult.evtMsg.parameters["InterruptName"] = type.interruptName;
        eventResult.evtMsg.parameters["InterruptDescription"] = type.interruptDescription;

        switch (type.interruptType)
        {
            case InterruptType.Destroyed:
                eventResult.evtMsg.parameters["InterruptType"] = "Rover Destroyed";
                break;
            case InterruptType.NoBatteryEnergy:
                eventResult.evtMsg.parameters["InterruptType"] = "Insuffient Battery Energy";
                break;
            case InterruptType.Blocked:
                eventResult.evtMsg.parameters["InterruptType"] = "Blocked by Obstruction";
                break;
            case InterruptType.FailedCommand:
                eventResult.evtMsg.parameters["InterruptType"] = "Command Execution Failed";
                break;
        }

        // A Destroyed interrupt also calls CommandExecutionSystem.OnRoverDestroyed; FailedCommand
        // uses the interrupt name as its reason.
        switch (type.interruptType)
        {
            case InterruptType.Destroyed:
                eventResult.evtMsg.parameters["Reason"] = "Destroyed";
                CommandExecutionSystem.OnRoverDestroyed();
                break;
            case InterruptType.NoBatteryEnergy:
                eventResult.evtMsg.parameters["Reason"] = "Out of Battery Energy";
                break;
            case InterruptType.Blocked:
                eventResult.evtMsg.parameters["Reason"] = "Blocked By Obstruction";
                break;
            case InterruptType.FailedCommand:
                eventResult.evtMsg.parameters["Reason"] = type.interruptName;
                break;
        }
        return eventResult;
    }

    /// <summary>
    /// Only the timer is reset, as this command has no sound or effect to start.
    /// </summary>
    public override void ExecuteLoopStart()
    {
        loopTimer = 0;
    }

    public override bool ExecuteLoop(System.Collections.Generic.List<RoverEventResult> results, float timeMultiplier = 1)
    {
        if (loopTimer < 1)
        {
            // Each frame adds its share of the whole command; the zero-hours override applies only
            // if hoursTaken is changed from 2 after construction.
            float offset = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * (1f / hoursTaken) * timeMultiplier;
            if (hoursTaken == 0)
            {
                offset = 1;
            }

            float energyChange = offset * batteryEnergyCostPerHour * hoursTaken;
            Debug.Log(offset + " " + energyChange);
            RoverStateManager.DecrementCurrBatteryEnergy(energyChange);
            loopTimer += offset;

            // Runs the current tile's IdleLoop with the shared results list, as the other timed
            // commands do.
            MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].IdleLoop(results, timeMultiplier);
            return false;
        }
        else
        {
            return true;
        }
    }

}
