// The start: does Unity's part (loads the first scene, runs the frame loop) and reads the typed commands.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Game.Register();
        EngineHost.Boot(Game.FirstScene);
        string line;
        while ((line = Console.ReadLine()) != null && Player.Run(line)) { }
        Application.Quit();
    }
}
