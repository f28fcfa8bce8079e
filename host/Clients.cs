using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

/// <summary>
/// One client of several: the game, the stand-ins and the host loaded into an AssemblyLoadContext
/// of its own (PhotonServer comes from the default context, so every client talks to the one
/// cloud). Its copy of this class runs the client inside that context; its logs carry "[K] ".
/// </summary>
public sealed class Client : AssemblyLoadContext
{
    // This context's commands, set by Begin in the client's own copy of this class.
    private static Commands _commands;

    private readonly Action<string> _execute;
    private readonly Action _step;
    private readonly Func<bool> _quit;

    public Client(int number, string[] args) : base("Client " + number)
    {
        Type type = LoadFromAssemblyPath(typeof(Client).Assembly.Location).GetType(nameof(Client));
        _execute = type.GetMethod(nameof(Execute)).CreateDelegate<Action<string>>();
        _step = type.GetMethod(nameof(Step)).CreateDelegate<Action>();
        _quit = type.GetMethod(nameof(Quit)).CreateDelegate<Func<bool>>();
        Action<string, string[]> begin = type.GetMethod(nameof(Begin)).CreateDelegate<Action<string, string[]>>();
        using (EnterContextualReflection())
        {
            begin("[" + number + "] ", args);
        }
    }

    public bool HasQuit => _quit();

    protected override Assembly Load(AssemblyName assemblyName)
    {
        string path = Path.Combine(AppContext.BaseDirectory, assemblyName.Name + ".dll");
        return assemblyName.Name != "PhotonServer" && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
    }

    /// <summary>
    /// Runs the clients: "@K command" goes to client K (client 1 without it), and "wait" steps
    /// every client in turn each frame, then moves the cloud's clock on. Stops when the script
    /// ends or every client has quit.
    /// </summary>
    public static void Run(int count, string[] args, TextReader input)
    {
        List<Client> clients = Enumerable.Range(1, count).Select(number => new Client(number, args)).ToList();
        string line;
        while (clients.Any(client => !client.HasQuit) && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            int target = 1;
            if (words.Length > 0 && words[0].StartsWith("@") && int.TryParse(words[0].Substring(1), out target))
            {
                words = words.Length > 1 ? words[1].Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            }
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait" && words.Length > 1)
            {
                int frames = Commands.Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                for (int i = 0; i < frames && clients.Any(client => !client.HasQuit); i++)
                {
                    foreach (Client client in clients.Where(client => !client.HasQuit))
                    {
                        client.Call(client._step);
                    }
                    PhotonServer.Cloud.Advance(Commands.FrameTime);
                }
            }
            else if (target >= 1 && target <= count)
            {
                Client client = clients[target - 1];
                client.Call(() => client._execute(string.Join(" ", words)));
            }
            else
            {
                Console.WriteLine("No client " + target);
            }
        }
    }

    private void Call(Action action)
    {
        using (EnterContextualReflection())
        {
            action();
        }
    }

    // -- Inside the client's context --

    public static void Begin(string logPrefix, string[] args)
    {
        EngineHost.LogPrefix = logPrefix;
        Scenes.Register();
        EngineHost.LoadScene(Program.Configure(args).Scene);
        _commands = new Commands();
    }

    public static void Execute(string line)
    {
        _commands.Execute(line);
    }

    public static void Step()
    {
        EngineHost.Step(Commands.FrameTime);
    }

    public static bool Quit()
    {
        return EngineHost.QuitRequested;
    }
}
