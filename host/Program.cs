using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: registers the scenes, loads the first one, then runs frames and reads commands
/// (from the script file, or from standard input) until the script ends or the game quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        (int clients, string scene, string script) = Configure(args);
        TextReader input = script == null ? Console.In : File.OpenText(script);
        if (clients > 1)
        {
            Client.Run(clients, args, input);
            return 0;
        }
        Scenes.Register();
        EngineHost.LoadScene(scene);

        Commands commands = new Commands();
        // The first frame runs before any command, as a player sees the scene before giving input.
        commands.Wait(0f);
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            commands.Execute(line);
        }
        return 0;
    }

    /// <summary>
    /// Applies the options (each client does it in its own context) and returns the number of
    /// clients, the first scene and the script file.
    /// </summary>
    public static (int Clients, string Scene, string Script) Configure(string[] args)
    {
        int clients = 1;
        string scene = "MainMenu";
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--clients":
                    clients = int.Parse(args[++i]);
                    break;
                case "--scene":
                    scene = args[++i];
                    break;
                case "--no-cloud":
                    PhotonServer.Cloud.Available = false;
                    break;
                case "--lineup":
                    Scenes.FillOfflineLobby(args[++i]);
                    break;
                case "--any-teams":
                    Scenes.RequireWellFormedTeams = false;
                    break;
                case "--points":
                    Scenes.PointsToWin = int.Parse(args[++i]);
                    break;
                case "--time-limit":
                    Scenes.MatchTimeLimit = float.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                default:
                    script = args[i];
                    break;
            }
        }
        return (clients, scene, script);
    }
}
