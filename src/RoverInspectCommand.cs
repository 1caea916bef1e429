/*
 * Spends one hour examining the landmark on the rover's current tile, draining battery as it goes,
 * then reports the outcome. ExecuteLoopStart starts the inspect sound and spawns an effect.
 * ExecuteLoop advances a 0-to-1 timer and charges energy each frame. ExecuteLoopEnd looks up
 * landmarks at the rover's grid position and yields one of three results: no landmark, a rejected
 * passcode, or success. Both the passcode failure and the success record the landmark in the
 * InformationArchive, so a locked landmark still becomes known; only the first landmark at the
 * tile is considered.
 */
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;
using System.Collections.Generic;

public class RoverInspectCommand : RoverCommand
{
    private float loopTimer;

    private GameObject inspectFxObj;
    /// <summary>
    /// Passcode supplied for the landmark; it is compared with the landmark's password in
    /// ExecuteLoopEnd and stored with the archived record.
    /// </summary>
    public string inputPassword = "";
    public RoverInspectCommand() 
    {
        commandType = RoverCommandType.INSPECT;
        bandwidthNeeded = 4;
        hoursTaken = 1;
        // With one hour at 5 energy per hour, a complete run drains about 5 energy.
        batteryEnergyCostPerHour = 5.0f;
    }


    public override RoverEventResult ExecuteLoopEnd()
    {
        // The effect object exists only once ExecuteLoopStart has run, hence the null check before
        // destroying it.
        if (inspectFxObj != null)
        {
            inspectFxObj.GetComponent<InspectFX>().startDestroy();
        }
        SoundHandler.handler.setRoverInspectLoopState(false);

        List<Landmark> landmarksHere = LandmarkSystem.getLandmarksAtPos(RoverStateManager.getCurrentGridPosition());
        // No landmark here gives a failed result with blank landmark fields and a Reason naming
        // the coordinates; nothing is archived.
        if (landmarksHere.Count <= 0)
        {
            RoverEventResult res = new RoverEventResult();
            res.timestamp = TimeAndHistorySystem.currentTime;
            res.evtMsg.EventType = RoverEventMsgType.Inspect;
            res.evtMsg.parameters["EventType"] = "Command";
            res.evtMsg.parameters["CommandType"] = "Inspect";
            res.evtMsg.parameters["LandmarkName"] = "";
            res.evtMsg.parameters["LandmarkDescription"] = "";
            res.evtMsg.parameters["PosX"] = RoverStateManager.getCurrentGridPosition().x.ToString();
            res.evtMsg.parameters["PosY"] = RoverStateManager.getCurrentGridPosition().y.ToString();
            res.evtMsg.parameters["TargetTime"] = hoursTaken.ToString();
            res.evtMsg.parameters["TimeTaken"] = hoursTaken.ToString();
            res.evtMsg.parameters["SuccessState"] = "failed";
            res.evtMsg.parameters["Reason"] = "no landmark at (" + RoverStateManager.getCurrentGridPosition().x + ", " + RoverStateManager.getCurrentGridPosition().y + ").";
            return res;
        }
        // A passcode is demanded only when the landmark's password is non-empty; a matching input
        // or the rover-wide noPassword flag bypasses it. Example: password "abc", input "xyz" and
        // noPassword false lead into this branch.
        if (landmarksHere[0].password != "" && landmarksHere[0].password != inputPassword && !RoverStateManager.noPassword)
        {
            LandmarkInformationType landmarkInfoType = new LandmarkInformationType(landmarksHere[0], TimeAndHistorySystem.currentTime);
            landmarkInfoType.landmark = landmarksHere[0];
            landmarkInfoType.origCmd = RoverCommandType.INSPECT;
            landmarkInfoType.inputPassword = inputPassword;
            landmarkInfoType.assocMapCoords = landmarksHere[0].gridPosition;
            Debug.Log("GRID POS: " + landmarksHere[0].gridPosition);
            // The landmark is archived even though access failed, with the attempted passcode
            // attached.
            InformationArchive.inst.RecordInformation(landmarkInfoType);

            // Unlike the empty-tile failure, this report includes the landmark's name and text.
            RoverEventResult res = new RoverEventResult()
            {
                timestamp = TimeAndHistorySystem.currentTime,
                evtMsg = new RoverEventMessage()
                {
                    EventType = RoverEventMsgType.Inspect,
                    parameters = new SortedDictionary<string, string>()
                    {
                        {"EventType", "Command"},
                        {"CommandType", "Inspect" },
                        {"LandmarkName", landmarksHere[0].mapObjName },
                        {"LandmarkDescription", landmarksHere[0].landmarkText },
                        {"PosX", RoverStateManager.getCurrentGridPosition().x.ToString() },
                        {"PosY", RoverStateManager.getCurrentGridPosition().y.ToString() },
                        {"TargetTime", hoursTaken.ToString() },
                        {"TimeTaken", hoursTaken.ToString() },
                        {"SuccessState", "failed" },
                        {"Reason", "the passcode was invalid" }
                    }
                }
            };
            return res;
        }
        LandmarkInformationType accessedLandmarkInfo = new LandmarkInformationType(landmarksHere[0], TimeAndHistorySystem.currentTime);
        accessedLandmarkInfo.landmark = landmarksHere[0];
        accessedLandmarkInfo.origCmd = RoverCommandType.INSPECT;
        accessedLandmarkInfo.inputPassword = inputPassword;
        accessedLandmarkInfo.assocMapCoords = landmarksHere[0].gridPosition;
        InformationArchive.inst.RecordInformation(accessedLandmarkInfo);

        RoverEventResult result = new RoverEventResult();
        result.timestamp = TimeAndHistorySystem.currentTime;
        result.evtMsg.EventType = RoverEventMsgType.Inspect;
        // The SceneToLoad key is present only when the landmark's sceneToLoad is positive;
        // otherwise it is absent from the parameters.
        if (landmarksHere[0].sceneToLoad > 0)
        {
            result.evtMsg.parameters["SceneToLoad"] = landmarksHere[0].sceneToLoad.ToString();
        }
        result.evtMsg.parameters["EventType"] = "Command";
        result.evtMsg.parameters["CommandType"] = "Inspect";
        result.evtMsg.parameters["LandmarkName"] = landmarksHere[0].mapObjName;
        result.evtMsg.parameters["LandmarkDescription"] = landmarksHere[0].landmarkText;
        result.evtMsg.parameters["PosX"] = RoverStateManager.getCurrentGridPosition().x.ToString();
        result.evtMsg.parameters["PosY"] = RoverStateManager.getCurrentGridPosition().y.ToString();
        result.evtMsg.parameters["TargetTime"] = hoursTaken.ToString();
        result.evtMsg.parameters["TimeTaken"] = hoursTaken.ToString();
        result.evtMsg.parameters["SuccessState"] = "succeeded";
        return result;
    }
    /// <summary>
    /// No landmark lookup or archiving happens on interruption. TimeTaken scales the one-hour
    /// target by progress and truncates, so it reads 0 unless loopTimer had already reached 1.
    /// </summary>
    public override RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type)
    {
        if (inspectFxObj != null)
        {
            inspectFxObj.GetComponent<InspectFX>().startDestroy();
        }
        SoundHandler.handler.setRoverInspectLoopState(false);

        RoverEventResult res = new RoverEventResult();
        res.timestamp = TimeAndHistorySystem.currentTime;
        res.evtMsg.EventType = RoverEventMsgType.Inspect;
        res.evtMsg.parameters["EventType"] = "Command";
        res.evtMsg.parameters["CommandType"] = "Inspect";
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
        // Only a Destroyed interrupt additionally calls OnRoverDestroyed; for FailedCommand the
        // Reason repeats the interrupt's name.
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
        // Progress is reset here, so each start of this command begins from zero.
        loopTimer = 0;
        SoundHandler.handler.setRoverInspectLoopState(true);
        inspectFxObj = GameObject.Instantiate(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().InspectFX);
        inspectFxObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.getCurrentGridPosition());
        inspectFxObj.transform.SetParent(MapData.mapNavigator.transform);
    }

    /// <summary>
    /// Returns false while the inspection runs and true once progress has reached 1.
    /// </summary>
    public override bool ExecuteLoop(List<RoverEventResult> results, float timeMultiplier = 1f)
    {
        if (loopTimer < 1.0f)
        {
            // The step is frame time times loop speed and timeMultiplier divided by hoursTaken;
            // energy drained per frame is that step times cost times hours, e.g. a step of 0.01
            // drains 0.05.
            float deltaTimeMod = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * (1.0f / hoursTaken) * timeMultiplier;
            RoverStateManager.DecrementCurrBatteryEnergy(deltaTimeMod * batteryEnergyCostPerHour * hoursTaken);
            loopTimer += deltaTimeMod;
            return false;
        }
        else
        {
            return true;
        }
    }

}
