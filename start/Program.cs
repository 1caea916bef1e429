using System;
using StandIn;

/// <summary>
/// Plays the part of the Unity player: registers a builder for each scene the code loads by build
/// index, loads the main menu and plays typed lines from standard input (see README).
/// </summary>
public static class Program
{
    public static void RegisterScenes()
    {
        Player.RegisterScene(0, MenuScenes.MainMenu);
        Player.RegisterScene(5, MapScene.Build);
        Player.RegisterScene(6, MenuScenes.Transition);
        Player.RegisterScene(7, MenuScenes.Ending);
        Player.RegisterScene(8, MenuScenes.Credits);
    }

    public static void Main()
    {
        RegisterScenes();
        Player.LoadScene(0);
        Player.Run(Console.In, Console.Out);
    }
}
