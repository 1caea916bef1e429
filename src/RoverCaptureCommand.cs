/*
 * Drives the rover's scan command through a timed loop and, when it completes, reveals and
 * archives what lies at the target map tile. ExecuteLoopStart must run first: it resets the
 * progress timer, starts the scan sound and spawns the effect that ExecuteLoopEnd and
 * ExecuteLoopInterrupted later destroy through scanFXObj. ExecuteLoop is then called once per
 * frame, charging battery energy as progress advances, until it returns true. Completion records
 * map, weather, landmark and wall information in InformationArchive and builds a success event. An
 * interruption archives nothing and reports how far the scan got.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoverCaptureCommand : RoverCommand
{
    public DataCaptureType type;
    /// <summary>
    /// Progress from 0 to 1 across hoursTaken; ExecuteLoop adds to it each frame, and the
    /// interrupted report scales hoursTaken by it.
    /// </summary>
    private float loopTimer;

    /// <summary>
    /// Sets the command type, bandwidth and hourly battery cost; hoursTaken and scanLocation are
    /// not set here.
    /// </summary>
    public RoverCaptureCommand()
    {
        this.commandType = RoverCommandType.DATA_CAPTURE;

        this.bandwidthNeeded = 3;
        this.batteryEnergyCostPerHour = 10;
    }

    /// <summary>
    /// Map tile to scan; it positions the effect and is the base point for the capture offsets.
    /// </summary>
    public Vector2Int scanLocation;
    GameObject scanFXObj;
    /// <summary>
    /// Stops the effect and looping sound, then archives everything at the scan tile before
    /// returning a success event.
    /// </summary>
    public override RoverEventResult ExecuteLoopEnd()
    {
        scanFXObj.GetComponent<ScanFX>().startDestroy();
        SoundHandler.handler.setRoverScanLoopState(false);

        // Both corners are (0,0), so the nested loops run once with offset (0,0) and only
        // scanLocation itself is captured; corners of (-1,-1) and (1,1) would instead visit nine
        // tiles.
        Vector2Int startLoc = new Vector2Int(0, 0);
        Vector2Int endLoc = new Vector2Int(0, 0);

        for (int x = startLoc.x; x <= endLoc.x; ++x)
        {
            for (int y = startLoc.y; y <= endLoc.y; ++y)
            {
                Vector2Int finalPos = scanLocation;
                finalPos.x += x;
                finalPos.y += y;

                Debug.Log("CAPTURE POS: " + finalPos.x + " " + finalPos.y);
                // Tiles outside the map are skipped without recording anything, yet the returned
                // event still says succeeded.
                if (finalPos.x >= 0 && finalPos.y >= 0 && finalPos.x < MapData.dimensions.x && finalPos.y < MapData.dimensions.y)
                {
                    // Snapshot of the tile at the current game time, tagged with the capture
                    // command and the tile coordinates.
                    MapInformationType newInformationType = new MapInformationType(MapData.map[finalPos.x, finalPos.y], finalPos, TimeAndHistorySystem.currentTime);
                    newInformationType.origCmd = RoverCommandType.DATA_CAPTURE;
                    newInformationType.assocMapCoords = finalPos;
                    InformationArchive.inst.RecordInformation(newInformationType);

                    // Weather events and landmarks are made visible and recorded on every capture,
                    // whether or not they were visible already.
                    List<WeatherEvent> weatherList = WeatherSystem.getEventsAtPosition(finalPos);
                    foreach (WeatherEvent i in weatherList)
                    {
                        i.makeVisible();
                        WeatherInformationType newWeatherInformationType = new WeatherInformationType(i, TimeAndHistorySystem.currentTime);
                        newWeatherInformationType.origCmd = RoverCommandType.DATA_CAPTURE;
                        newWeatherInformationType.assocMapCoords = finalPos; 
                        InformationArchive.inst.RecordInformation(newWeatherInformationType);
                    }

                    List<Landmark> landmarkList = LandmarkSystem.getLandmarksAtPos(finalPos);
                    foreach (Landmark i in landmarkList)
                    {
                        i.makeVisible();
                        LandmarkInformationType newLandmarkInformationType = new LandmarkInformationType(i, TimeAndHistorySystem.currentTime);
                        newLandmarkInformationType.origCmd = RoverCommandType.DATA_CAPTURE;
                        newLandmarkInformationType.assocMapCoords = finalPos;
                        InformationArchive.inst.RecordInformation(newLandmarkInformationType);
                    }

                    // Walls are recorded only when first revealed, so rescanning a tile adds no
                    // duplicate wall entries.
                    List<Wall> wallsList = WallHandler.getWallsAtTile(finalPos);
                    foreach (Wall w in wallsList)
                    {

                        if (!w.isVisible)
                        {
                            w.makeVisible();
                            WallInformationType newWallInformationType = new WallInformationType(w, TimeAndHistorySystem.currentTime);
                            newWallInformationType.origCmd = RoverCommandType.DATA_CAPTURE;
                            newWallInformationType.assocMapCoords = finalPos;
                            InformationArchive.inst.RecordInformation(newWallInformationType);
                        }
                        // Neighbours of each wall are revealed too and recorded at their own
                        // gridPosition rather than at the scanned tile.
                        foreach (Wall neighbourWall in w.neighbours)
                        {
                            if (!neighbourWall.isVisible)
                            {
                                neighbourWall.makeVisible();
                                WallInformationType neighbourWallInformationType = new WallInformationType(neighbourWall, TimeAndHistorySystem.currentTime);
                                neighbourWallInformationType.origCmd = RoverCommandType.DATA_CAPTURE;
                                neighbourWallInformationType.assocMapCoords = neighbourWall.gridPosition;
                                InformationArchive.inst.RecordInformation(neighbourWallInformationType);
                            }
                        }
                    }
                }

            }
        }

        // The nested initializers fill the evtMsg and parameters instances that the new
        // RoverEventResult already holds instead of creating new ones, so those must not be null.
        // On success TimeTaken is the full hoursTaken.
        return new RoverEventResult()
        {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg =
            {
                EventType = RoverEventMsgType.Capture,
                parameters =
                {
                    ["EventType"] = "Command",
                    ["CommandType"] = "Scan",
                    ["TargetX"] = scanLocation.x.ToString(),
                    ["TargetY"] = scanLocation.y.ToString(),
                    ["TimeTaken"] = hoursTaken.ToString(),
                    ["SuccessState"] = "succeeded"
                }
            }
        };
    }

    /// <summary>
    /// Stops the effect and sound like ExecuteLoopEnd but archives nothing, and reports partial
    /// progress plus the interrupt details.
    /// </summary>
    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        scanFXObj.GetComponent<ScanFX>().startDestroy();
        SoundHandler.handler.setRoverScanLoopState(false);

        RoverEventResult eventResult = new RoverEventResult();
        eventResult.timestamp = TimeAndHistorySystem.currentTime;
        eventResult.evtMsg.EventType = RoverEventMsgType.Capture;
        eventResult.evtMsg.parameters["EventType"] = "Command";
        eventResult.evtMsg.parameters["CommandType"] = "Scan";
        eventResult.evtMsg.parameters["TargetX"] = scanLocation.x.ToString();
        eventResult.evtMsg.parameters["TargetY"] = scanLocation.y.ToString();
        // Elapsed hours truncated to an integer: with hoursTaken 5 and loopTimer 0.47 this is
        // (int)2.35, reported as 2.
        eventResult.evtMsg.parameters["TimeTaken"] = ((int)(hoursTaken * loopTimer)).ToString();
        eventResult.evtMsg.parameters["SuccessState"] = "interrupted";
        eventResult.evtMsg.parameters["InterruptName"] = type.interruptName;
        eventResult.evtMsg.parameters["InterruptDescription"] = type.interruptDescription;

        // Interrupt types not listed in these switches leave the InterruptType and Reason keys
        // unset.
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

        // Only Destroyed has an effect beyond the message, calling
        // CommandExecutionSystem.OnRoverDestroyed; a FailedCommand reason repeats the interrupt's
        // name.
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

        SoundHandler.handler.setRoverScanLoopState(true);
        // The prefab comes from the CommandExecutionSystem component on the shared executor
        // object; the copy is placed at the world point of scanLocation and parented to the map
        // navigator.
        scanFXObj = Object.Instantiate(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().ScanFX);
        scanFXObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(scanLocation);
        scanFXObj.transform.SetParent(MapData.mapNavigator.transform);
    }

    /// <summary>
    /// Returns false while running; once loopTimer reaches 1 the next call returns true without
    /// charging energy.
    /// </summary>
    public override bool ExecuteLoop(List<RoverEventResult> results, float timeMultiplier = 1)
    {
        if(loopTimer < 1)
        {
            // Each frame adds its share of the whole command, so the run lasts hoursTaken game
            // hours at the current speed. With hoursTaken 0, 1f/0 is float infinity rather than an
            // exception, and the override below finishes in one call.
            float offset = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * (1f / hoursTaken) * timeMultiplier;
            if(hoursTaken == 0)
            {
                offset = 1;
            }

            // Summed over the run this is about batteryEnergyCostPerHour * hoursTaken (4 hours at
            // 10 per hour costs 40), slightly more if the last frame pushes loopTimer past 1; with
            // hoursTaken 0 nothing is charged.
            RoverStateManager.DecrementCurrBatteryEnergy(offset * batteryEnergyCostPerHour * hoursTaken);

            loopTimer += offset;

            // Runs the IdleLoop of the tile the rover stands on, not the scan tile, passing the
            // shared results list.
            MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].IdleLoop(results, timeMultiplier);
            return false;
        }
        else
        {
            return true;
        }
    }
}
