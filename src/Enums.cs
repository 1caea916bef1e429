/// <summary>
/// Declares the enumerations that other files use, among them TileButton, which picks
/// RoverCommandType values for its menu options and TaskbarPanel values for the taskbar. The rest
/// name buff kinds, content layout and kind, capture modes, execution loop phases, game screens,
/// info kinds, interrupt causes and animations, and rover event messages.
/// </summary>
public enum BuffType {
    Buff,
    Debuff
}

public enum ContentOrientation {
    DEFAULT,
    VERTICAL,
    HORIZONTAL
}

public enum ContentType {
    TEXT,
    IMAGE,
    MIXED
}

public enum DataCaptureType {
    PHOTO,
    AUDIO
}

public enum ExecutionLoopState {
    Idle,
    StartingCommands,
    LoopingCommands,
    LoopingWorld,
    EndCommands,
    LoopingInterrupts,
    EndInterrupts,
    WaitingForTransition
}

public enum GameState {
    EnteringCommands,
    ExecutingCommands,
    AfterActionReport,
    SocialMediaScreen,
    GameOverScreen
}

public enum InfoType {
    Wall,
    Landmark,
    Weather,
    Map
}

public enum InterruptAnimation {
    none,
    shake
}

public enum InterruptType {
    NoInterrupt,
    NoBatteryEnergy,
    Destroyed,
    Blocked,
    FailedCommand
}

/// <summary>
/// TileButton's context menu turns its scan choice into DATA_CAPTURE and its move choice into
/// MOVEMENT.
/// </summary>
public enum RoverCommandType {
    MOVEMENT,
    HIBERNATE,
    DATA_CAPTURE,
    DRILL,
    ERR_REPORT,
    INSPECT,
    NONE
}

public enum RoverEventMsgType {
    NoEvent,
    Movement,
    Hibernate,
    Capture,
    Drill,
    Inspect,
    Report,
    ReceivedBuff,
    EncounteredWeatherEvent
}

public enum TaskbarPanel {
    NONE,
    COMMAND,
    INBOX
}

public enum WindowContentType {
    UNDETEREMINED,
    IMAGE,
    TEXT,
    PREFAB_CONTAINER
}
