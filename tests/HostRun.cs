using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

/// <summary>
/// Runs the host as a player starts it, in a process of its own (the stand-ins hold static state):
/// the script goes to its standard input, and what it prints comes back with its exit code.
/// </summary>
public static class HostRun
{
    public static (int ExitCode, string Output) Run(string script, params string[] args)
    {
        return Run(script, null, args);
    }

    /// <summary>
    /// The `show` blocks of the output, one string each.
    /// </summary>
    public static string[] Shows(string output)
    {
        return output.Split("  scene: ").Skip(1).ToArray();
    }

    /// <summary>
    /// Asserts that the output holds every expected part.
    /// </summary>
    public static void AssertSeen(string output, params string[] expected)
    {
        foreach (string seen in expected)
        {
            Xunit.Assert.Contains(seen, output);
        }
    }

    /// <summary>
    /// As Run, but standard input stays open: each printed line goes to answer, and the first
    /// answer that is not null is sent as the rest of the script (the game's random room codes).
    /// </summary>
    public static (int ExitCode, string Output) Run(string script, Func<string, string> answer, params string[] args)
    {
        string dir = Path.GetDirectoryName(typeof(HostRun).Assembly.Location);
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(Path.Combine(dir, "Host.dll"));
        foreach (string arg in args)
        {
            info.ArgumentList.Add(arg);
        }
        using Process process = Process.Start(info);
        using var timeout = new Timer(_ => process.Kill(true), null, 120000, Timeout.Infinite);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(script.Replace("\r", ""));
        var output = new StringBuilder();
        string line;
        while (answer != null && (line = process.StandardOutput.ReadLine()) != null)
        {
            output.AppendLine(line);
            string rest = answer(line);
            if (rest != null)
            {
                process.StandardInput.Write(rest.Replace("\r", ""));
                answer = null;
            }
        }
        process.StandardInput.Close();
        output.Append(process.StandardOutput.ReadToEnd());
        process.WaitForExit();
        return (process.ExitCode, output + error.Result);
    }
}
