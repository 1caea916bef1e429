/*
 * Runs the rover's drill command: over hoursTaken game hours it spends battery energy and converts
 * minerals from the tile under the rover into physical health. ExecuteLoopStart resets progress,
 * starts the drill sound and spawns the particle effect that ExecuteLoopEnd and
 * ExecuteLoopInterrupted both destroy, so it must run before either. ExecuteLoop is called each
 * frame until it returns true. Both endings then archive the tile's current state and report the
 * health restored and the minerals left.
 */
using UnityEngine;

public class RoverDrillCommand : RoverCommand
{
    public int depth;
    private float loopTimer;
    private float batteryEnergyHealed;
    /// <summary>
    /// Running total of health restored during this command; both result messages report it.
    /// </summary>
    private float physicalHealthHealed;
    private float mineralsLeft;
    private GameObject drillFX;
    /// <summary>
    /// Sets the command type, bandwidth and hourly battery cost; hoursTaken is not set here.
    /// </summary>
    public RoverDrillCommand()
    {
        this.commandType = RoverCommandType.DRILL;

        this.bandwidthNeeded = 4;
        this.batteryEnergyCostPerHour = 3;
    }

    public override RoverEventResult ExecuteLoopEnd()
    {
        drillFX.GetComponent<ParticleFXHandler>().startDestroy();
        SoundHandler.handler.setRoverDrillLoopState(false);

        // The snapshot is taken after drilling, so the archive holds the tile's reduced mineral
        // count.
        MapInformationType newInformationType = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y], RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
        newInformationType.origCmd = RoverCommandType.DRILL;
        newInformationType.assocMapCoords = RoverStateManager.getCurrentGridPosition();
        InformationArchive.inst.RecordInformation(newInformationType);

        // Minerals remaining on the tile, read back from the map after drilling.
        mineralsLeft = MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].minerals;
        // On success TargetTime and TimeTaken are both the full hoursTaken.
        return new RoverEventResult()
        {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg =
            {
                EventType = RoverEventMsgType.Drill,
                parameters =
                {
                    ["EventType"] = "Command",
                    ["CommandType"] = "Drill",
                    ["TargetTime"] = hoursTaken.ToString(),
                    ["TimeTaken"] = hoursTaken.ToString(),
                    ["SuccessState"] = "succeeded",
                    ["PhysicalHealthHealed"] = physicalHealthHealed.ToString(),
                    ["MineralsLeft"] = mineralsLeft.ToString(),
                    ["TileX"] = RoverStateManager.getCurrentGridPosition().x.ToString(),
                    ["TileY"] = RoverStateManager.getCurrentGridPosition().y.ToString()
                }
            }
        };
    }

    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        drillFX.GetComponent<ParticleFXHandler>().startDestroy();
        SoundHandler.handler.setRoverDrillLoopState(false);

        // An interrupted drill still archives the tile, since minerals may already have been
        // removed.
        MapInformationType newInformationType = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y], RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
        newInformationType.origCmd = RoverCommandType.DRILL;
        newInformationType.assocMapCoords = RoverStateManager.getCurrentGridPosition();
        InformationArchive.inst.RecordInformation(newInformationType);

        mineralsLeft = MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].minerals;
        RoverEventResult eventResult = new RoverEventResult();
        eventResult.timestamp = TimeAndHistorySystem.currentTime;
        eventResult.evtMsg.EventType = RoverEventMsgType.Drill;
        eventResult.evtMsg.parameters["EventType"] = "Command";
        eventResult.evtMsg.parameters["CommandType"] = "Drill";
        eventResult.evtMsg.parameters["TargetTime"] = hoursTaken.ToString();
        // Elapsed hours truncated: hoursTaken 6 with loopTimer 0.5 reports 3.
        eventResult.evtMsg.parameters["TimeTaken"] = ((int)(hoursTaken * loopTimer)).ToString();
        eventResult.evtMsg.parameters["SuccessState"] = "interrupted";
        eventResult.evtMsg.parameters["MineralsLeft"] = mineralsLeft.ToString();
        eventResult.evtMsg.parameters["PhysicalHealthHealed"] = physicalHealthHealed.ToString();
        eventResult.evtMsg.parameters["TileX"] = RoverStateManager.getCurrentGridPosition().x.ToString();
        eventResult.evtMsg.parameters["TileY"] = RoverStateManager.getCurrentGridPosition().y.ToString();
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

    public override void ExecuteLoopStart()
    {
        loopTimer = 0;

        SoundHandler.handler.setRoverDrillLoopState(true);
        drillFX = Object.Instantiate(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().DrillFX);
        Camera specialFX = CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera;
        // The rover's world position is shifted by half a unit on each axis and mapped into the
        // special-effects camera's particle space.
        drillFX.transform.position = specialFX.GetComponent<ParticleFXCameraHandler>().MapPosToParticlePos(RoverStateManager.currentWorldPosition + new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Returns false while loopTimer is below 1, and true on the first call after it reaches 1.
    /// </summary>
    public override bool ExecuteLoop(System.Collections.Generic.List<RoverEventResult> results, float timeMultiplier = 1)
    {
        if(loopTimer < 1)
        {
            // Each frame adds its share of the whole command; with hoursTaken 0 the override
            // finishes in one call, and the energy and health changes are both zero.
            float offset = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * (1f / hoursTaken) * timeMultiplier;
            if (hoursTaken == 0)
            {
                offset = 1;
            }

            float energyChange = offset * batteryEnergyCostPerHour * hoursTaken;
            // Health drawn from minerals scales like energy, totalling about drillRatePerHour *
            // hoursTaken over the run.
            float healthChange = offset * RoverStateManager.drillRatePerHour * hoursTaken;
            RoverStateManager.DecrementCurrBatteryEnergy(energyChange);
            // A ref to the tile's mineral field, so the subtraction and clamp below write straight
            // into the map.
            ref float tileMinerals = ref MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].minerals;
            // Once the tile is empty no health is gained, but energy is still spent and the timer
            // still runs to the end.
            if(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].minerals > 0)
            {
                tileMinerals -= healthChange;
                // The overshoot is taken off the heal: with 2 minerals left and healthChange 3,
                // tileMinerals becomes -1, the rover heals 3 - 1 = 2 and the tile is clamped to 0.
                if(tileMinerals <= 0)
                {
                    RoverStateManager.IncrementCurrPhysicalHealth(healthChange - Mathf.Abs(tileMinerals));
                    physicalHealthHealed += healthChange - Mathf.Abs(tileMinerals);
                    tileMinerals = 0;
                }
                else
                {                    
                    physicalHealthHealed += healthChange;
                    RoverStateManager.IncrementCurrPhysicalHealth(healthChange);
                }
            }
            loopTimer += offset;

            // Runs the current tile's IdleLoop each frame with the shared results list.
            MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].IdleLoop(results, timeMultiplier);
            return false;
        }
        else
        {
            return true;
        }
    }
}
