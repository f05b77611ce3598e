using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Starts the host in its own process with a PlayerPrefs file of its own, types the commands and
/// collects what it prints.
/// </summary>
public sealed class HostRun
{
    public string Out, Err;

    public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid() + ".prefs"); }

    /// <summary>A PlayerPrefs file that already holds these lines ("type TAB key TAB value", separated by "; ").</summary>
    public static string Prefs(string lines)
    {
        string prefs = NewPrefs();
        File.WriteAllText(prefs, lines.Replace("; ", "\n") + "\n");
        return prefs;
    }

    /// <summary>Every level unlocked.</summary>
    public static string Unlocked() { return Prefs("i\tCurrentLevel\t50"); }

    public static HostRun Play(string commands, string prefs = null)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        psi.Environment["PLAYERPREFS_PATH"] = prefs ?? NewPrefs();
        psi.Environment["UNITY_RANDOM_SEED"] = "7";
        using (Process p = Process.Start(psi))
        {
            Task<string> o = p.StandardOutput.ReadToEndAsync(), e = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException("host did not end"); }
            return new HostRun { Out = o.Result, Err = e.Result };
        }
    }

    /// <summary>The commands that open level 1 and close its briefing.</summary>
    public const string StartLevel1 = "click PlayBtn; click Level1; click PlayBtn; wait 1; click okBtn";
}
