/*
 * Slides the rover in a straight line from its current position to a target tile, charging
 * battery, checking for walls and revealing map information along the way. Before execution dir
 * holds the absolute target tile; ExecuteLoopStart saves start and end positions and rewrites _dir
 * as the relative offset, after which dir means distance rather than destination. ExecuteLoop
 * interpolates position with a 0-to-1 moveTimer, records each newly entered tile, reveals nearby
 * walls and landmarks, and queues a Blocked interrupt on wall contact. ExecuteLoopEnd or
 * ExecuteLoopInterrupted records the final tile and builds the report. The static
 * calculateHoursNeeded estimates duration from straight-line distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoverMovementCommand : RoverCommand
{
    private Vector2Int _dir;

    /// <summary>
    /// The setter clamps each axis independently to 0..dimensions-1; e.g. (-2, 50) on a 20x20 map
    /// becomes (0, 19).
    /// </summary>
    public Vector2Int dir
    {
        get
        {
            return _dir;
        }
        set
        {
            // Before the move starts this holds the absolute target tile, so it is clamped to the
            // map; ExecuteLoopStart later stores the signed relative offset in _dir directly.
            _dir = value;
            if (_dir.x < 0) { _dir.x = 0; }
            else if (_dir.x >= MapData.dimensions.x) { _dir.x = MapData.dimensions.x - 1; }
            if (_dir.y < 0) { _dir.y = 0; }
            else if (_dir.y >= MapData.dimensions.y) { _dir.y = MapData.dimensions.y - 1; }
        }
    }

    /// <summary>
    /// While moveTimer is at or below 0 the target is still held in dir; after progress starts dir
    /// is an offset, so the saved roverEndPos is returned instead.
    /// </summary>
    public Vector2 dest
    {
        get
        {
            if (moveTimer <= 0)
            {
                return dir;
            }
            else 
            {
                return roverEndPos;
            }
        }
        private set { }
    }

    /// <summary>
    /// Together with roverEndPos this defines the straight line interpolated by moveTimer and the
    /// facing angle.
    /// </summary>
    private Vector2 roverStartPos;
    /// <summary>
    /// Last tile seen during the move; comparing it with the current tile each frame detects entry
    /// into a new tile.
    /// </summary>
    private Vector2Int roverCurrGridPos;
    /// <summary>
    /// Target tile copied from dir at start; used for interpolation, reports and the arrival
    /// checks.
    /// </summary>
    private Vector2 roverEndPos;
    private float moveTimer;
    private float roverSpeed = 0.3f;

    public RoverMovementCommand()
    {
        commandType = RoverCommandType.MOVEMENT;
        batteryEnergyCostPerHour = 5.0f;
    }

    /// <summary>
    /// Partial hours are the planned hours times progress, truncated; e.g. 6 hours at moveTimer 0.5
    /// gives 3.
    /// </summary>
    public override int GetHoursSpent()
    {
        return (int)(hoursTaken * moveTimer);
    }

    public override RoverEventResult ExecuteLoopEnd()
    {
        // Places the rover exactly on the target rather than relying on the last interpolated or
        // pushed-back position.
        RoverStateManager.currentWorldPosition = roverEndPos;

        //observe walls
        List<Wall> wall = WallHandler.getWallsAtTile(RoverStateManager.getCurrentGridPosition());
        // Walls on the arrival tile and their neighbours are revealed and archived once each, only
        // if still hidden; neighbour records use the neighbour's own grid position and all are
        // tagged DATA_CAPTURE rather than MOVEMENT.
        foreach (Wall w in wall)
        {
            if (!w.isVisible)
            {
                w.makeVisible();
                WallInformationType wallInfo = new WallInformationType(w, TimeAndHistorySystem.currentTime);
                wallInfo.origCmd = RoverCommandType.DATA_CAPTURE;
                wallInfo.assocMapCoords = roverCurrGridPos;
                InformationArchive.inst.RecordInformation(wallInfo);
            }

            foreach (Wall w2 in w.neighbours)
            {
                if (!w2.isVisible)
                {
                    w2.makeVisible();
                    WallInformationType wallInfo = new WallInformationType(w2, TimeAndHistorySystem.currentTime);
                    wallInfo.origCmd = RoverCommandType.DATA_CAPTURE;
                    wallInfo.assocMapCoords = w2.gridPosition;
                    InformationArchive.inst.RecordInformation(wallInfo);
                }
            }
        }


        // The arrival tile is archived here unconditionally, because ExecuteLoop skips the
        // destination tile when recording tiles it passes.
        MapInformationType mapInfo = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y],
            RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
        mapInfo.origCmd = RoverCommandType.MOVEMENT;
        mapInfo.assocMapCoords = RoverStateManager.getCurrentGridPosition();
        InformationArchive.inst.RecordInformation(mapInfo);

        SoundHandler.handler.setRoverMoveLoopState(false);

        RoverEventResult res = new RoverEventResult()
        {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg = new RoverEventMessage()
            {
                EventType = RoverEventMsgType.Movement,
                parameters = new SortedDictionary<string, string>()
                    {
                        {"EventType", "Command"},
                        {"CommandType", "Move" },
                        {"TargetX", roverEndPos.x.ToString() },
                        {"TargetY", roverEndPos.y.ToString() }
                    }
            }
        };
        // After a completed move dir is the full signed offset, so DistX and DistY report the
        // whole journey.
        res.evtMsg.parameters["DistX"] = dir.x.ToString();
        res.evtMsg.parameters["DistY"] = dir.y.ToString();
        // Dist is the rounded straight-line length of the offset plus one; e.g. offset (3,4) gives
        // 5 + 1 = 6.
        res.evtMsg.parameters["Dist"] = (Mathf.RoundToInt(dir.magnitude) + 1).ToString();
        res.evtMsg.parameters["TimeTaken"] = hoursTaken.ToString();
        res.evtMsg.parameters["SuccessState"] = "succeeded";
        MapData.mapNavigator.updateMap();
        return res;

    }
    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        // The destination tile is archived only if the rover already stands on it when
        // interrupted; tiles passed earlier were recorded by ExecuteLoop.
        if (RoverStateManager.getCurrentGridPosition() == roverEndPos)
        {
            MapInformationType mapInfo = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y],
                   RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
            mapInfo.origCmd = RoverCommandType.MOVEMENT;
            mapInfo.assocMapCoords = RoverStateManager.getCurrentGridPosition();
            InformationArchive.inst.RecordInformation(mapInfo);
        }
        SoundHandler.handler.setRoverMoveLoopState(false);


        RoverEventResult res = new RoverEventResult();
        res.timestamp = TimeAndHistorySystem.currentTime;
        res.evtMsg.EventType = RoverEventMsgType.Movement;
        // Distance covered is the offset scaled by progress and truncated toward zero per axis;
        // e.g. offset (5,-3) at 0.5 gives (2,-1).
        Vector2Int snapMoveDistance = new Vector2Int((int)(dir.x * moveTimer), (int)(dir.y * moveTimer));
        res.evtMsg.parameters["EventType"] = "Command";
        res.evtMsg.parameters["CommandType"] = "Move";
        res.evtMsg.parameters["TargetX"] = roverEndPos.x.ToString();
        res.evtMsg.parameters["TargetY"] = roverEndPos.y.ToString();
        res.evtMsg.parameters["DistX"] = snapMoveDistance.x.ToString();
        res.evtMsg.parameters["DistY"] = snapMoveDistance.y.ToString();
        res.evtMsg.parameters["Dist"] = (Mathf.RoundToInt(snapMoveDistance.magnitude) + 1).ToString();
        // TimeTaken uses the partial hours from GetHoursSpent rather than the planned hours.
        res.evtMsg.parameters["TimeTaken"] = GetHoursSpent().ToString();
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
        MapData.mapNavigator.updateMap();
        return res;
    }

    /// <summary>
    /// Clamps the requested target in place, so the caller sees the clamped value through ref, then
    /// returns twice the straight-line distance times speedMult divided by the rover's movement
    /// speed multiplier, truncated; e.g. from (0,0) to (3,4) with both multipliers 1 gives 10
    /// hours.
    /// </summary>
    public static int calculateHoursNeeded(Vector2Int currPosition, ref Vector2Int dir, MapDataTile[,] map, float speedMult = 1.0f)
    {
        if (dir.x < 0) { dir.x = 0; }
        if (dir.x >= MapData.dimensions.x) { dir.x = MapData.dimensions.x - 1; }
        if (dir.y < 0) { dir.y = 0; }
        if (dir.y >= MapData.dimensions.y) { dir.y = MapData.dimensions.y - 1; }
        
        return (int)(((dir - currPosition).magnitude * speedMult * 2.0f) / RoverStateManager.movementSpeedMultiplier);
    }

    public override void ExecuteLoopStart()
    {
        base.ExecuteLoopStart();
        SoundHandler.handler.setRoverMoveLoopState(true);
        roverStartPos = RoverStateManager.currentWorldPosition;
        roverCurrGridPos = RoverStateManager.getCurrentGridPosition();
        // dir still holds the clamped absolute target here; it is saved as the end position before
        // _dir is overwritten directly, bypassing the clamping setter, which would force negative
        // offsets to 0.
        roverEndPos = dir;
        _dir = new Vector2Int((int)(roverEndPos.x - roverStartPos.x),
            (int)(roverEndPos.y - roverStartPos.y));

        roverSpeed /= hoursTaken;
    }

    /// <summary>
    /// Returns false while the move is in progress and true once moveTimer reaches 1.
    /// </summary>
    public override bool ExecuteLoop(List<RoverEventResult> results, float timeMultiplier = 1f)
    {
        if (moveTimer < 1.0f)
        {
            Debug.Log("Move Speed: " + RoverStateManager.movementSpeedMultiplier);
            // With zero planned hours the step is forced to 1, so the move completes in one call
            // and the energy charge, multiplied by hoursTaken, is zero.
            float deltaTimeMod = (TimeAndHistorySystem.executionLoopSpeedMultiplier * (1.0f / hoursTaken)) * Time.deltaTime * timeMultiplier;
            if (hoursTaken == 0)
            {
                deltaTimeMod = 1.0f;
            }

            RoverStateManager.DecrementCurrBatteryEnergy(deltaTimeMod * batteryEnergyCostPerHour * hoursTaken);

            //Rotate rover to face forward
            float zangle = Mathf.Rad2Deg * -Mathf.Atan2(roverEndPos.x - roverStartPos.x, roverEndPos.y - roverStartPos.y);
            // Rotates the icon's first child to face the travel direction; the angle is the
            // negated atan2 of x over y, so a move toward +y gives 0 and toward +x gives -90
            // degrees.
            Quaternion q = MapData.mapNavigator.RoverLocationIcon.transform.GetChild(0).localRotation;
            Vector3 qEuler = q.eulerAngles;
            qEuler.z = zangle;
            q.eulerAngles = qEuler;
            MapData.mapNavigator.RoverLocationIcon.transform.GetChild(0).localRotation = q;

            moveTimer += deltaTimeMod;
            // Lerp clamps progress at 1, so a last step that pushes moveTimer past 1 still leaves
            // the rover on the target.
            RoverStateManager.currentWorldPosition = Vector2.Lerp(roverStartPos, roverEndPos, moveTimer);
            // The tile under the rover runs its movement hook each frame and may append results to
            // the shared list.
            MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].MovementLoop(results, timeMultiplier);

            //For issue involving rover occasionaly passing through walls, performs 2nd check for wall collision
            Wall collidedWith = WallHandler.hasCollidedWithWall(MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.currentWorldPosition));
            // On wall contact the wall is revealed, the rover loses 5 health, is pushed back along
            // the travel line by five times this frame's step, and a Blocked interrupt named after
            // the wall is queued. The pushback lasts only until the next frame's interpolation
            // overwrites the position.
            if (collidedWith != null)
            {
                collidedWith.makeVisible();

                //Rover gets battered by virtual wall
                RoverStateManager.DecrementCurrPhysicalHealth(5f);
                RoverStateManager.currentWorldPosition -= (roverEndPos - roverStartPos) * deltaTimeMod * 5.0f;
                CommandExecutionSystem.AddInterrupt(new RoverInterrupt() { interruptName = collidedWith.mapObjName, interruptType = InterruptType.Blocked });
            }

            // Everything below runs once per newly entered tile rather than every frame.
            if (roverCurrGridPos != RoverStateManager.getCurrentGridPosition())
            {
                roverCurrGridPos = RoverStateManager.getCurrentGridPosition();
                //Check if map info is already recorded so that it doesn't keep resetting
                bool mapAlreadyRecorded = false;
                // A tile counts as known if any MapInformationType record exists for it; that
                // prevents both a duplicate map record and repeated dialogue.
                foreach (var i in InformationArchive.inst.RetrieveAllInfoForMapCoordinates(RoverStateManager.getCurrentGridPosition()))
                {
                    if (i.GetType() == typeof(MapInformationType))
                    { mapAlreadyRecorded = true; }
                }

                // The destination tile is skipped here; ExecuteLoopEnd or ExecuteLoopInterrupted
                // records it on arrival.
                if (RoverStateManager.getCurrentGridPosition() != roverEndPos)
                {
                    MapInformationType mapInfo = new MapInformationType(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y],
                        RoverStateManager.getCurrentGridPosition(), TimeAndHistorySystem.currentTime);
                    mapInfo.origCmd = RoverCommandType.MOVEMENT;
                    mapInfo.assocMapCoords = RoverStateManager.getCurrentGridPosition();
                    if (!mapAlreadyRecorded)
                    {
                        InformationArchive.inst.RecordInformation(mapInfo);
                    }

                    //observe walls
                    List<Wall> wall = WallHandler.getWallsAtTile(roverCurrGridPos);
                    foreach (Wall w in wall)
                    {
                        if (!w.isVisible)
                        {
                            w.makeVisible();
                            WallInformationType wallInfo = new WallInformationType(w, TimeAndHistorySystem.currentTime);
                            wallInfo.origCmd = RoverCommandType.DATA_CAPTURE;
                            wallInfo.assocMapCoords = roverCurrGridPos;
                            InformationArchive.inst.RecordInformation(wallInfo);
                        }

                        foreach (Wall w2 in w.neighbours)
                        {
                            if (!w2.isVisible)
                            {
                                w2.makeVisible();
                                WallInformationType wallInfo = new WallInformationType(w2, TimeAndHistorySystem.currentTime);
                                wallInfo.origCmd = RoverCommandType.DATA_CAPTURE;
                                wallInfo.assocMapCoords = w2.gridPosition;
                                InformationArchive.inst.RecordInformation(wallInfo);
                            }
                        }
                    }
                    
                }
                
                // Dialogue is rolled once per newly entered, previously unrecorded tile: a uniform
                // value at or below the tile's roverDialogueChance picks a random line and plays
                // the voice clip at the same index.
                float probability = UnityEngine.Random.Range(0f, 1f);
                if (!mapAlreadyRecorded)
                {
                    if (probability <= MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].roverDialogueChance)
                    {
                        if (MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].roverDialogue.Count > 0)
                        {
                            Debug.Log("SHOW DIALOGUe");
                            int randomIndex = UnityEngine.Random.Range(0, MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].roverDialogue.Count);
                            CommandExecutionSystem.showRoverDialogueText(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].roverDialogue[randomIndex]);
                            SoundHandler.handler.playRoverVO(MapData.map[RoverStateManager.getCurrentGridPosition().x, RoverStateManager.getCurrentGridPosition().y].roverDialogueVO[randomIndex]);
                        }
                    }
                }

            }

            /////DETERMIN IF LANDMARK MAP ICON TO BE REVEALED
            
            foreach (Landmark l in LandmarkSystem.getLandmarks())
            {
                // Every landmark is tested against the rover's world position each frame; one that
                // is touched while still hidden is revealed and archived once, tagged as found by
                // movement.
                if (l.hasCollidedWithPos(MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.currentWorldPosition)) && !l.isVisible)
                {
                    l.makeVisible();

                    LandmarkInformationType landmarkInfoType = new LandmarkInformationType(l, TimeAndHistorySystem.currentTime);
                    landmarkInfoType.origCmd = RoverCommandType.MOVEMENT;
                    landmarkInfoType.assocMapCoords = l.gridPosition;
                    InformationArchive.inst.RecordInformation(landmarkInfoType);
                }
            }

            return false;
        }
        else
        {
            return true;
        }
    }
}
