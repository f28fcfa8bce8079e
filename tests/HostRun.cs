using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the host as a player starts it, in a process of its own (the stand-ins hold static state):
/// the script goes to its standard input, and what it prints comes back with its exit code.
/// </summary>
public static class HostRun
{
    public static (int ExitCode, string Output) Run(string script, params string[] args)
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
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(script.Replace("\r", ""));
        process.StandardInput.Close();
        if (!process.WaitForExit(120000))
        {
            process.Kill(true);
        }
        return (process.ExitCode, output.Result + error.Result);
    }
}
