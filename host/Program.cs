using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: registers the scenes, loads the first one, then runs frames and reads commands
/// (from the script file, or from standard input) until the script ends or the game quits.
/// </summary>
public static class Program
{
    /// <summary>Number of clients to run (--clients N).</summary>
    public static int Clients = 1;

    /// <summary>Whether the in-process cloud is up (off with --no-cloud).</summary>
    public static bool Cloud = true;

    public static int Main(string[] args)
    {
        string scene = "MainMenu";
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--clients":
                    Clients = int.Parse(args[++i]);
                    break;
                case "--scene":
                    scene = args[++i];
                    break;
                case "--no-cloud":
                    Cloud = false;
                    break;
                default:
                    script = args[i];
                    break;
            }
        }

        Scenes.Register();
        EngineHost.LoadScene(scene);

        Commands commands = new Commands();
        TextReader input = script == null ? Console.In : File.OpenText(script);
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            commands.Execute(line);
        }
        return 0;
    }
}
