using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its Main does, on a preferences file of the test's own, and plays typed
/// lines. The game's state is static, so tests run one at a time; each starts from a reset state.
/// </summary>
public class Game
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "rover-test-prefs-" + Environment.ProcessId + ".txt");
    public readonly StringWriter Output = new StringWriter();
    readonly TypedInput input;

    public Game(int scene = 0, string prefs = "", bool keepPrefs = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        if (!keepPrefs) File.WriteAllText(PrefsFile, prefs);
        Player.Reset();
        RoverStateManager.resetState();
        RoverStateManager.infHealth = RoverStateManager.infBatt = RoverStateManager.noPassword = false;
        TimeAndHistorySystem.executionLoopSpeedMultiplier = 1.5f;
        SoundHandler.VOEnabled = true;
        AudioListener.volume = 1;
        Screen.fullScreen = true;
        UnityEngine.Random.InitState(7);
        Program.RegisterScenes();
        Player.LoadScene(scene);
        input = new TypedInput(Output);
        if (scene == 5) Play("wait 0.1");
    }

    public Game Play(params string[] lines)
    {
        foreach (string line in lines) input.Execute(line);
        return this;
    }

    /// <summary>
    /// Plays until the day's run is over and the command screen takes input again.
    /// </summary>
    public Game RunDay(float seconds = 30)
    {
        Play("click SendButton");
        for (int i = 0; i < seconds * 10 && CommandExecutionSystem.isExecuting; i++) Play("wait 0.1");
        Assert.False(CommandExecutionSystem.isExecuting, "the day did not end");
        return this;
    }

    public static CommandExecutionSystem Exec => CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>();

    public static GameObject Named(string name) => GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");

    public string Text(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;

    public static void NoErrors() => Assert.Empty(Player.Exceptions);
}
