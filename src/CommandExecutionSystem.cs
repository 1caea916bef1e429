/*
 * Runs the rover's queued day of commands as a per-frame state machine driven from Update. All
 * progress lives in static fields, so static entry points such as ExecuteCommands, AddInterrupt
 * and resetState reach the scene through the one instance stored in CommandExecutor.
 * ExecuteCommands arms a run. Update then draws the planned path, steps each command until it
 * completes, and switches to queued interrupts whenever any appear. It then fills the rest of the
 * day in a timed world loop, and finally clears the buffers and picks the next screen. Each
 * finished command or interrupt adds any result to eventResults and advances the game clock, and
 * the running total lets the day be topped up to hoursPerDay at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class CommandExecutionSystem : MonoBehaviour
{
    /// <summary>
    /// Set to this component's GameObject in Awake; every static method that touches scene objects
    /// goes through it, so they depend on Awake having run.
    /// </summary>
    public static GameObject CommandExecutor;

    //Any present, future and past classes that inherits RoverCommand will be added to this stack.
    public static List<RoverCommand> CommandBuffer = new List<RoverCommand>();

    // Any present, future and past classes that inherits RoverInterrupt will be added to this stack.
    static private List<RoverInterrupt> InterruptBuffer = new List<RoverInterrupt>();

    //Disallow inputs from player when this is true.
    public static bool isExecuting {get; private set;} = false;

    //Map to display path etc.
    public Map_Navigator mapNavigator;

    //Gameobject holding command screen to exec.
    public GameObject CommandScreen;
    public GameObject SocialMediaScreen;
    public GameObject EndOfWeekScreen;
    public GameObject GameOverScreen;
    public GameObject SummaryScreen;

    public UICommandList CommandList;

    public GameObject ScanFX;
    public GameObject InspectFX;
    public GameObject HibernateFX;
    public GameObject DrillFX;

    public StatusBoxHandler StatusBox;

    public ChronographHandler chronograph;

    public Camera SpecialFXCamera;
    public Image RoverDialogueBG;
    public Text RoverDialogueTxt;

    public GameObject PauseMenu;

    public GameObject BlackFade;

    /// <summary>
    /// Results gathered during one run; they are cleared only when the next run starts, so the
    /// end-of-run screens can still read this run's list after execution stops.
    /// </summary>
    private static List<RoverEventResult> eventResults = new List<RoverEventResult>();
    /// <summary>
    /// Game hours already charged to TimeAndHistorySystem this run; used to size the world loop and
    /// the final top-up to hoursPerDay.
    /// </summary>
    private static int hoursIncremented = 0;

    /// <summary>
    /// Index into CommandBuffer of the command being run; it may equal CommandBuffer.Count, meaning
    /// no command remains.
    /// </summary>
    private static int currentCommandIndex = 0;
    private static int currentInterruptIndex = 0;

    /// <summary>
    /// Progress of the world loop, measured against the number of hours left in the day.
    /// </summary>
    private static float worldLoopTimer = 0.0f;

    /// <summary>
    /// Selects which phase Update runs each frame; ExecuteCommands sets it to StartingCommands and
    /// the end of a run sets it to Idle.
    /// </summary>
    private static ExecutionLoopState currentLoopState = ExecutionLoopState.StartingCommands;

    /// <summary>
    /// Registers this instance for the static methods, unlocks and shows the cursor, and hands the
    /// social media screen's manager to its static field so it is ready before any run ends.
    /// </summary>
    public void Awake() {
        CommandExecutor = gameObject;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        SocialMediaResultsScreenManager.manager = SocialMediaScreen.GetComponent<SocialMediaResultsScreenManager>();
    }

    /// <summary>
    /// Starts a run only if no summary screen is up, at least one command is queued and no run is
    /// in progress; a call made during a run does nothing. It resets every run counter, begins the
    /// inbox report, and speeds particle effects to match the loop speed. Setting isExecuting lets
    /// Update start stepping on the next frame.
    /// </summary>
    public static void ExecuteCommands() {
        if(CommandExecutor.GetComponent<CommandExecutionSystem>().SummaryScreen.activeSelf) return;
        if (CommandBuffer.Count <= 0) return;
        if (!isExecuting) {
            
            Inbox.inst.BeginRecordingReport();

            Debug.Log("ExecuteCommands()");
            eventResults.Clear();
            hoursIncremented = 0;

            currentCommandIndex = 0;
            worldLoopTimer = 0.0f;
            currentInterruptIndex = 0;
            currentLoopState = ExecutionLoopState.StartingCommands;

            CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera.GetComponent<ParticlesTimeRateHandler>().setTimeRate(TimeAndHistorySystem.executionLoopSpeedMultiplier);


            isExecuting = true;
            RoverStateManager.GameState = GameState.ExecutingCommands;
            SoundHandler.handler.stopRoverVO();
            
        }
    }

    public static void showRoverDialogueText(string txt) {
        // Restarts the dialogue box's own timer before showing it, so a new line gets a full
        // display period even if an earlier line was still up.
        CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueBG.GetComponent<RoverDialogueHandler>().resetTimer();
        CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueTxt.gameObject.SetActive(true);
        CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueBG.gameObject.SetActive(true);
        CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueTxt.text = txt;
    }

    public static string getCurrRoverDialogueText() {
        // Text counts as shown only while it is not fully transparent; once its alpha reaches zero
        // this returns an empty string even though the old text is still stored.
        if (CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueTxt.color.a > 0.0) {
            return CommandExecutor.GetComponent<CommandExecutionSystem>().RoverDialogueTxt.text;
        } else {
            return "";
        }
    }

    /// <summary>
    /// Mutes all audio while the window is out of focus and, on return, restores the saved Volume
    /// preference, or full volume if none is saved.
    /// </summary>
    public void OnApplicationFocus(bool focus) {
        if (!focus)  {
            AudioListener.volume = 0.0f;
        } else {
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }

    /// <summary>
    /// The order of checks matters: the game over screen freezes everything, Escape opens the pause
    /// menu only between runs, and an open pause menu halts a run without losing its place.
    /// </summary>
    public void Update() {
        if (CommandExecutor.GetComponent<CommandExecutionSystem>().GameOverScreen.activeSelf) {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && !isExecuting && !SocialMediaScreen.activeSelf && !EndOfWeekScreen.activeSelf) {
            PauseMenu.SetActive(true);
        }
        if (!isExecuting) return;

        if(PauseMenu.activeSelf ) return;

        // Zooms out a little each frame and waits until the map scale is within 0.001 of its
        // minimum, then draws the whole plan once and starts the first command.
        if (currentLoopState == ExecutionLoopState.StartingCommands) {
            mapNavigator.zoomMap(-0.3f);
            mapNavigator.updateMap();

            // Tracks where the rover will be after each queued move, so icons for commands that
            // act in place are drawn at that future spot rather than the current one.
            Vector2 predictedPos = RoverStateManager.currentWorldPosition;

            MapData.mapNavigator.mapLineHandler.clearIcons();

            if (Mathf.Abs(mapNavigator.GetComponent<RectTransform>().localScale.x - mapNavigator.minScale) <= 0.001) {
                List<Vector3> pathList = new List<Vector3>();
                pathList.Add(MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.currentWorldPosition));
                foreach (RoverCommand command in CommandBuffer) {
                    if (command.commandType == RoverCommandType.MOVEMENT) {
                        pathList.Add(MapData.mapNavigator.MapPtToWorldPt(((RoverMovementCommand)command).dest));
                        predictedPos = ((RoverMovementCommand)command).dest;
                    } else if (command.commandType == RoverCommandType.DATA_CAPTURE) {
                        GameObject gObj = GameObject.Instantiate(MapData.mapNavigator.mapLineHandler.scanMapIcon);
                        gObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(((RoverCaptureCommand)command).scanLocation);
                        gObj.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform); 
                        gObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        MapData.mapNavigator.mapLineHandler.addIcon(gObj);
                    } else if (command.commandType == RoverCommandType.DRILL) {
                        GameObject gObj = GameObject.Instantiate(MapData.mapNavigator.mapLineHandler.drillMapIcon);
                        gObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
                        gObj.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
                        gObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        MapData.mapNavigator.mapLineHandler.addIcon(gObj);
                    } else if (command.commandType == RoverCommandType.ERR_REPORT) {
                        GameObject gObj = GameObject.Instantiate(MapData.mapNavigator.mapLineHandler.errCheckMapIcon);
                        gObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
                        gObj.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform); 
                        gObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        MapData.mapNavigator.mapLineHandler.addIcon(gObj);
                    } else if (command.commandType == RoverCommandType.HIBERNATE) {
                        GameObject gObj = GameObject.Instantiate(MapData.mapNavigator.mapLineHandler.hibernateMapIcon);
                        gObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
                        gObj.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
                        gObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        MapData.mapNavigator.mapLineHandler.addIcon(gObj);
                    } else if (command.commandType == RoverCommandType.INSPECT) {
                        GameObject gObj = GameObject.Instantiate(MapData.mapNavigator.mapLineHandler.inspectMapIcon);
                        gObj.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
                        gObj.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
                        gObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        MapData.mapNavigator.mapLineHandler.addIcon(gObj);
                    }
                }
                MapData.mapNavigator.mapLineHandler.drawPath(pathList);
                currentLoopState = ExecutionLoopState.LoopingCommands;

                // The first command's start hooks run here exactly once; later commands are
                // started when the previous one completes or when an interrupt phase ends.
                CommandBuffer[currentCommandIndex].ExecuteLoopStart();
                RoverStateManager.updateBuffsOnCommandExecuteStart(CommandBuffer[currentCommandIndex], eventResults);
            }
        } else if (currentLoopState == ExecutionLoopState.LoopingCommands) {
            bool completed = false;

            // A command that costs battery is not stepped while the battery is empty; a
            // NoBatteryEnergy interrupt is queued instead, and the check below picks it up in this
            // same frame.
            if (CommandBuffer[currentCommandIndex].batteryEnergyCostPerHour > 0.0f && RoverStateManager.currBatteryEnergy <= 0.0f) {
                AddInterrupt(new RoverInterrupt {
                    interruptType = InterruptType.NoBatteryEnergy, 
                    interruptName = "Insufficient Battery Energy",
                    interruptDescription = "Insufficient Battery Energy to execute command."
                });
            } else {
                completed = CommandBuffer[currentCommandIndex].ExecuteLoop(eventResults);
            }
            chronograph.incrementTime(TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime);
            RoverStateManager.updateBuffsOnCommandExecuteLoop(CommandBuffer[currentCommandIndex], eventResults);
            InformationArchive.inst.UpdateInformation();
            // Any queued interrupt, whether from the battery check or any other AddInterrupt call,
            // abandons the current command at once. The command reports through
            // ExecuteLoopInterrupted, its GetHoursSpent hours are charged, the index moves past
            // it, and the first interrupt starts.
            if (InterruptBuffer.Count > 0) {
                currentLoopState = ExecutionLoopState.LoopingInterrupts;
                SoundHandler.handler.setRoverInterruptLoopState(true);
                
                currentInterruptIndex = 0;
                RoverEventResult resultFromInterrupting = CommandBuffer[currentCommandIndex].ExecuteLoopInterrupted(InterruptBuffer[currentInterruptIndex]);
                RoverStateManager.updateBuffsOnCommandExecuteInterrupted(CommandBuffer[currentCommandIndex], eventResults);

                if (resultFromInterrupting != null)
                    eventResults.Add(resultFromInterrupting);
                TimeAndHistorySystem.logEvent(resultFromInterrupting, TimeAndHistorySystem.currentTime);
                TimeAndHistorySystem.incrementTime(CommandBuffer[currentCommandIndex].GetHoursSpent());
                hoursIncremented += CommandBuffer[currentCommandIndex].GetHoursSpent();
                
                currentCommandIndex++;
                // Clearing completed keeps the end-of-command branch below from running on the
                // abandoned command, or on the next one, which has not been started yet.
                completed = false;

                InterruptBuffer[currentInterruptIndex].ExecuteLoopStart();
                RoverStateManager.updateBuffsOnInterruptExecuteStart(InterruptBuffer[currentInterruptIndex], eventResults);
            }
            WeatherSystem.updateWeatherSystem(eventResults);
            RoverStateManager.UpdateBuffs();
            // On completion the command's result is logged and its hoursTaken charged. The run
            // then waits for a scene load named in the result, moves to the world loop if no
            // command remains, or starts the next command.
            if (completed)
            {
                RoverEventResult result = CommandBuffer[currentCommandIndex].ExecuteLoopEnd();
                RoverStateManager.updateBuffsOnCommandExecuteEnd(CommandBuffer[currentCommandIndex], eventResults);
                if (result != null)
                    eventResults.Add(result);
                TimeAndHistorySystem.logEvent(result, TimeAndHistorySystem.currentTime); 
                TimeAndHistorySystem.incrementTime(CommandBuffer[currentCommandIndex].hoursTaken);
                hoursIncremented += CommandBuffer[currentCommandIndex].hoursTaken;
                Inbox.inst.RecordCommandCompletion();
                currentCommandIndex++;

                // A SceneToLoad parameter holds a scene index as text; after that load starts, the
                // run sits in WaitingForTransition, where Update does nothing further.
                if (result.evtMsg.parameters.ContainsKey("SceneToLoad")) {
                    RoverStateManager.startLoadScene(int.Parse(result.evtMsg.parameters["SceneToLoad"]));
                    currentLoopState = ExecutionLoopState.WaitingForTransition;
                } else if (currentCommandIndex >= CommandBuffer.Count) {
                    currentLoopState = ExecutionLoopState.LoopingWorld;
                } else {
                    CommandBuffer[currentCommandIndex].ExecuteLoopStart();
                    RoverStateManager.updateBuffsOnCommandExecuteStart(CommandBuffer[currentCommandIndex], eventResults);
                }

                mapNavigator.updateMap();
            }
            mapNavigator.updateMap();

        } else if (currentLoopState == ExecutionLoopState.LoopingWorld) {
            // Plays out the hours left in the day. Each frame, weather and buffs advance by half
            // the remaining hours, and the timer grows by speed × deltaTime × half the remaining
            // hours until it reaches the remaining hours. The loop therefore lasts about 2 /
            // executionLoopSpeedMultiplier seconds however many hours remain: with 10 hours left
            // and a multiplier of 1, the timer gains 5 per second and ends after 2 seconds.
            if (TimeAndHistorySystem.hoursPerDay > hoursIncremented) {
                if (worldLoopTimer < TimeAndHistorySystem.hoursPerDay - hoursIncremented) {
                    float adaptTime = TimeAndHistorySystem.hoursPerDay - hoursIncremented;

                    WeatherSystem.updateWeatherSystem(eventResults, adaptTime / 2.0f);
                    RoverStateManager.UpdateBuffs(adaptTime / 2.0f);
                    mapNavigator.updateMap();
                    worldLoopTimer = worldLoopTimer + TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * adaptTime / 2.0f;
                    // The chronograph and particle effects run 3.3 times faster here than during
                    // commands.
                    chronograph.incrementTime(TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * 3.3f);

                    CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera.GetComponent<ParticlesTimeRateHandler>().setTimeRate(TimeAndHistorySystem.executionLoopSpeedMultiplier * 3.3f);
                }
                else {
                    currentLoopState = ExecutionLoopState.EndCommands;
                }
            } else {
                currentLoopState = ExecutionLoopState.EndCommands;
            }
        } else if (currentLoopState == ExecutionLoopState.EndCommands) {            
            // Removes the plan from the map, closes the inbox report and charges the clock for any
            // hours left in the day; for example, a 24-hour day that used 17 hours gets 7 more.
            MapData.mapNavigator.mapLineHandler.drawPath(null);
            MapData.mapNavigator.mapLineHandler.clearIcons();
            
            Inbox.inst.StopRecordingReport();
            if (TimeAndHistorySystem.hoursPerDay > hoursIncremented) {      
                TimeAndHistorySystem.incrementTime(TimeAndHistorySystem.hoursPerDay - hoursIncremented);
            }
            // Buffers and counters are cleared before isExecuting goes false, so the next
            // ExecuteCommands starts from empty state; eventResults is kept for the screens chosen
            // below.
            CommandBuffer.Clear();

            InterruptBuffer.Clear();
            SocialMediaResultsScreenManager.AddRoverEvents(eventResults);
            hoursIncremented = 0;
            currentCommandIndex = 0;
            currentInterruptIndex = 0;

            currentLoopState = ExecutionLoopState.Idle;
            isExecuting = false;

            chronograph.resetUV();
            CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera.GetComponent<ParticlesTimeRateHandler>().setTimeRate(1.0f);
            
            CommandList.ResetList();
            MapData.mapNavigator.mapLineHandler.drawPath(null);
            MapData.mapNavigator.mapLineHandler.clearIcons();
            RoverStateManager.GameState = GameState.EnteringCommands;
            mapNavigator.updateMap();   

            // A destroyed rover shows the game over screen; a day number divisible by daysPerWeek
            // shows the end-of-week screen; any other day opens the summary with this run's
            // results.
            if (RoverStateManager.currPhysicalHealth <= 0.0f) {
                OnRoverDestroyed();
            } else if (TimeAndHistorySystem.currentTime.day % TimeAndHistorySystem.daysPerWeek == 0) {
                RoverStateManager.GameState = GameState.SocialMediaScreen;
                EndOfWeekScreen.SetActive(true);
            } else {
                SummaryScreen.GetComponent<EndOfDaySummaryHandler>().Activate(eventResults);
            }
        } else if (currentLoopState == ExecutionLoopState.LoopingInterrupts) {
            bool completed = InterruptBuffer[currentInterruptIndex].ExecuteLoop();
            InformationArchive.inst.UpdateInformation();
            RoverStateManager.updateBuffsOnInterruptExecuteLoop(InterruptBuffer[currentInterruptIndex], eventResults);
            chronograph.incrementTime(TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime);
            WeatherSystem.updateWeatherSystem(eventResults);
            mapNavigator.updateMap();   
            if (completed)
            {
                
                RoverEventResult resultsFromInterrupt = InterruptBuffer[currentInterruptIndex].ExecuteLoopEnd();
                RoverStateManager.updateBuffsOnInterruptExecuteEnd(InterruptBuffer[currentInterruptIndex], eventResults);
                if (resultsFromInterrupt != null)
                    eventResults.Add(resultsFromInterrupt);
                TimeAndHistorySystem.logEvent(resultsFromInterrupt, TimeAndHistorySystem.currentTime);   
                TimeAndHistorySystem.incrementTime(InterruptBuffer[currentInterruptIndex].hoursWasted);
                hoursIncremented += InterruptBuffer[currentInterruptIndex].hoursWasted;
                
                currentInterruptIndex++;

                // The count is read each time an interrupt finishes, so interrupts added while
                // this phase runs are also reached.
                if (currentInterruptIndex >= InterruptBuffer.Count)
                {
                    if (currentCommandIndex >= CommandBuffer.Count) {
                        SoundHandler.handler.setRoverInterruptLoopState(false);

                        currentLoopState = ExecutionLoopState.LoopingWorld;
                    } else {
                        // Before resuming, the interrupt buffer is emptied and the path is redrawn
                        // from the rover's current position through only the moves still ahead;
                        // action icons are cleared and not redrawn.
                        currentInterruptIndex = 0;
                        InterruptBuffer.Clear();
                        List<Vector3> pathList = new List<Vector3>();
                        MapData.mapNavigator.mapLineHandler.clearIcons();
                        pathList.Add(MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.currentWorldPosition));
                        for (int i = currentCommandIndex; i < CommandBuffer.Count; i++) {
                            if (CommandBuffer[i].commandType == RoverCommandType.MOVEMENT) {
                                pathList.Add(MapData.mapNavigator.MapPtToWorldPt(((RoverMovementCommand)CommandBuffer[i]).dest));
                            }
                        }
                        
                        MapData.mapNavigator.mapLineHandler.drawPath(pathList);
                        CommandBuffer[currentCommandIndex].ExecuteLoopStart();
                        RoverStateManager.updateBuffsOnCommandExecuteStart(CommandBuffer[currentCommandIndex], eventResults);

                        currentLoopState = ExecutionLoopState.LoopingCommands;
                        SoundHandler.handler.setRoverInterruptLoopState(false);

                    }
                } else {
                    InterruptBuffer[currentInterruptIndex].ExecuteLoopStart();
                    RoverStateManager.updateBuffsOnInterruptExecuteStart(InterruptBuffer[currentInterruptIndex], eventResults);
                }
            } 
        } else if (currentLoopState == ExecutionLoopState.WaitingForTransition) {

        }
    }

    /// <summary>
    /// Normalizes the interrupt's multipliers, queues it and floats its name over the map; the
    /// command phase switches to interrupts the next time it checks the buffer count.
    /// </summary>
    public static void AddInterrupt(RoverInterrupt interr) {
        Debug.Log("Interrupted");
        interr.initInterrupt();
        InterruptBuffer.Add(interr);
        MapData.mapNavigator.spawnHoveringText().setBuffOrInterrupt(interr.interruptName);
    }

    public static int GetInterruptCount() {
        return InterruptBuffer.Count;
    }

    /// <summary>
    /// Matches by interruptName only, so different interrupts that share a name both count.
    /// </summary>
    public static bool hasInterrupt(string interrName) {
        foreach(RoverInterrupt interr in InterruptBuffer) {
            if (interr.interruptName == interrName) return true;
        }
        return false;
    }

    /// <summary>
    /// Compares exact runtime types, so a subclass of the given type does not match.
    /// </summary>
    public static bool hasInterrupt(System.Type type) {
        foreach(RoverInterrupt interr in InterruptBuffer) {
            if (interr.GetType() == type) return true;
        }
        return false;
    }

    /// <summary>
    /// Relies on RoverInterrupt's equality, which it does not override, so this is reference
    /// identity and a MakeCopy clone is not found.
    /// </summary>
    public static bool hasInterrupt(RoverInterrupt interr)
    {
        return InterruptBuffer.Contains(interr);
    }

    public static void OnRoverDestroyed() {
        CommandExecutor.GetComponent<CommandExecutionSystem>().GameOverScreen.SetActive(true);
    }

    /// <summary>
    /// Clears buffers and counters for a fresh game; the CommandExecutor checks let it run before
    /// any instance registers, in which case only the static data is reset.
    /// </summary>
    public static void resetState() {
        if (CommandExecutor != null) {
            CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera.GetComponent<ParticlesTimeRateHandler>().setTimeRate(1.0f);
        }
        CommandBuffer.Clear();
        eventResults.Clear();
        InterruptBuffer.Clear();
        isExecuting = false;
        if (CommandExecutor != null) CommandExecutor.GetComponent<CommandExecutionSystem>().chronograph.resetUV();

        hoursIncremented = 0;

        currentCommandIndex = 0;
        worldLoopTimer = 0.0f;
        currentInterruptIndex = 0;

    }

    /// <summary>
    /// Returns null when the buffer is empty, and also once every command has been passed, as in
    /// the world loop or after the last command was interrupted.
    /// </summary>
    public static RoverCommand GetCurrentRoverCommand() {
        if (CommandBuffer.Count <= 0) {
            return null;
        }
        if (currentCommandIndex < CommandBuffer.Count) {
            return CommandBuffer[currentCommandIndex];
        } else {
            return null;
        }
    }
}
