/*
 * Keeps the rover idle for a chosen number of hours while it recovers battery energy and, if set,
 * physical health. ExecuteLoopStart starts the hibernate loop sound and spawns an effect object on
 * the rover's tile. ExecuteLoop then advances a 0-to-1 progress timer each frame. ExecuteLoopEnd
 * or ExecuteLoopInterrupted destroys that effect, stops the sound and builds the event report, so
 * one of them must follow a start.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoverHibernateCommand : RoverCommand
{
    private int _time;

    /// <summary>
    /// Setting time clamps it to 0..24 and copies it into hoursTaken, which drives both loop speed
    /// and the reported durations; e.g. 30 becomes 24 and -3 becomes 0.
    /// </summary>
    public int time
    {
        get
        {
            return _time;
        }
        set
        {
            if (value > 24) { value = 24; }
            if (value < 0) { value = 0; }
            _time = value;
            hoursTaken = value;
        }
    }

    private float loopTimer;
    /// <summary>
    /// A complete run adds roughly this value times hoursTaken, spread over frames in proportion to
    /// each frame's progress step.
    /// </summary>
    public float batteryEnergyRecoveredPerHour = 10f;
    public float physicalHealthRecoveredPerHour;

    private GameObject hibFXObj;

    public RoverHibernateCommand() 
    {
        commandType = RoverCommandType.HIBERNATE;
        // Hibernating costs nothing, so the per-frame decrement in ExecuteLoop subtracts zero.
        batteryEnergyCostPerHour = 0.0f;
        bandwidthNeeded = 1;
    }

    /// <summary>
    /// On a full run both TargetTime and TimeTaken report the requested hours.
    /// </summary>
    public override RoverEventResult ExecuteLoopEnd()
    {
        hibFXObj.GetComponent<HibernateFX>().startDestroy();
        SoundHandler.handler.setRoverHibernateLoopState(false);

        RoverEventResult res = new RoverEventResult()
        {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg = new RoverEventMessage()
            {
                EventType = RoverEventMsgType.Hibernate,
                parameters = new SortedDictionary<string, string>()
                {
                    {"EventType", "Command"},
                    {"CommandType", "Hibernate" },
                    {"TargetTime", hoursTaken.ToString() },
                    {"TimeTaken", hoursTaken.ToString() },
                    {"SuccessState", "succeeded" }
                }
            }
        };
        return res;
    }
    /// <summary>
    /// TimeTaken scales the hours by progress and truncates; e.g. 8 hours interrupted at loopTimer
    /// 0.4 reports 3.
    /// </summary>
    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        hibFXObj.GetComponent<HibernateFX>().startDestroy();
        SoundHandler.handler.setRoverHibernateLoopState(false);

        RoverEventResult res = new RoverEventResult();
        res.timestamp = TimeAndHistorySystem.currentTime;
        res.evtMsg.EventType = RoverEventMsgType.Hibernate;
        res.evtMsg.parameters["EventType"] = "Command";
        res.evtMsg.parameters["CommandType"] = "Hibernate";
        res.evtMsg.parameters["TargetTime"] = hoursTaken.ToString();
        res.evtMsg.parameters["TimeTaken"] = ((int)(hoursTaken * loopTimer)).ToString();
        res.evtMsg.parameters["SuccessState"] = "interrupted";
        res.evtMsg.parameters["InterruptName"] = type.interruptName;
        res.evtMsg.parameters["InterruptDescription"] = type.interruptDescription;
        switch (type.interruptType)
        {
            case InterruptType.Destroyed:
                res.evtMsg.parameters["InterruptType"] = "Rover Destroyed"; break;
            case InterruptType.NoBatteryEnergy:
                res.evtMsg.parameters["InterruptType"] = "Insuffient Battery Energy"; break;
            case InterruptType.Blocked:
                res.evtMsg.parameters["InterruptType"] = "Blocked by Obstruction"; break;
            case InterruptType.FailedCommand:
                res.evtMsg.parameters["InterruptType"] = "Command Execution Failed"; break;
        }
        // Only a Destroyed interrupt also notifies CommandExecutionSystem; for FailedCommand the
        // Reason is the interrupt's own name.
        switch (type.interruptType)
        {
            case InterruptType.Destroyed: 
                res.evtMsg.parameters["Reason"] = "Destroyed";
                CommandExecutionSystem.OnRoverDestroyed();
                break;
            case InterruptType.NoBatteryEnergy:
                res.evtMsg.parameters["Reason"] = "Out of Battery Energy"; break;
            case InterruptType.Blocked:
                res.evtMsg.parameters["Reason"] = "Blocked By Obstruction"; break;
            case InterruptType.FailedCommand:
                res.evtMsg.parameters["Reason"] = type.interruptName; break;
        }
        return res;
    }

    public override void ExecuteLoopStart()
    {
        SoundHandler.handler.setRoverHibernateLoopState(true);
        loopTimer = 0;
        hibFXObj = GameObject.Instantiate(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().HibernateFX);
        hibFXObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.getCurrentGridPosition());
        hibFXObj.transform.SetParent(MapData.mapNavigator.transform);
    }

    /// <summary>
    /// Returns false while running and true once progress has reached 1.
    /// </summary>
    public override bool ExecuteLoop(List<RoverEventResult> results, float timeMultiplier = 1f)
    {
        if (loopTimer < 1.0f)
        {
            // Progress per frame is frame time scaled by loop speed and timeMultiplier and divided
            // by the hours; e.g. 8 hours at speed 1 with 0.02 s frames adds 0.0025 per frame.
            float deltaTimeMod = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * (1.0f / hoursTaken) * timeMultiplier;
            // With zero hours the division yields infinity, so the step is forced to 1 and the
            // loop ends on the next call; the energy and health changes are then zero because they
            // are multiplied by hoursTaken.
            if (hoursTaken == 0)
            {
                deltaTimeMod = 1.0f;
            }
            RoverStateManager.DecrementCurrBatteryEnergy(deltaTimeMod * batteryEnergyCostPerHour * hoursTaken);
            RoverStateManager.IncrementCurrBatteryEnergy(deltaTimeMod * batteryEnergyRecoveredPerHour * hoursTaken);
            RoverStateManager.IncrementCurrPhysicalHealth(deltaTimeMod * physicalHealthRecoveredPerHour * hoursTaken);

            loopTimer += deltaTimeMod;
            // The tile under the rover runs its idle hook each frame and may append results to the
            // shared list.
            MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].IdleLoop(results, timeMultiplier);
            return false;
        }
        return true;
    }
}   
