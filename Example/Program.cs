using System;
using UnityEngine;

/// <summary>
/// The example host's start: `game` builds the game scene, `editor` the level editor scene; then
/// typed commands are read from standard input (see Host).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "game";
        if (mode != "game" && mode != "editor")
        {
            Console.Error.WriteLine("usage: Example game|editor < commands");
            return 2;
        }
        Simulation.Reset();
        ExampleScene scene = mode == "game" ? (ExampleScene)GameScene.Build() : EditorScene.Build();
        // The first frames run Awake, Start and the first Updates before any command.
        Simulation.Step(2);
        new Host(scene, Console.Out).RunAll(Console.In);
        return 0;
    }
}
