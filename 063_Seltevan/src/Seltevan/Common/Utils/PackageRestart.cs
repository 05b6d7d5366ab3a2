using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Seltevan.Common.Utils;

/// <summary>
/// A restart that waits for the running process to be gone: a copy of the same executable is started with
/// <see cref="AfterExitVerb"/> and this process's ID, and it waits for this one to exit before going on.
/// </summary>
public static class PackageRestart
{
    public const string AfterExitVerb = "--after-exit";

    public static IReadOnlyList<string> NextStartArguments { get; set; }

    /// <summary>
    /// The arguments this process is running with, without the verb and process ID it was given only to wait for
    /// another copy.
    /// </summary>
    public static IReadOnlyList<string> ArgumentsOfThisInstance()
    {
        // The executable path is skipped; the verb and the process ID after it are removed, fewer
        // if the verb is last.
        var lAll = new List<string>(System.Environment.GetCommandLineArgs().Skip(1));
        var lVerb = lAll.FindIndex(a => string.Equals(a, AfterExitVerb, System.StringComparison.OrdinalIgnoreCase));
        if (lVerb >= 0)
        {
            lAll.RemoveRange(lVerb, System.Math.Min(2, lAll.Count - lVerb));
        }
        return lAll;
    }

    /// <summary>
    /// When started with <see cref="AfterExitVerb"/>, waits (at most <see cref="MaxWait"/>) for the process whose ID
    /// follows it to exit, and returns the arguments without the verb and the ID; otherwise returns them unchanged.
    /// </summary>
    public static string[] WaitForPreviousInstance(string[] args)
    {
        var lVerb = System.Array.FindIndex(args, a => string.Equals(a, AfterExitVerb, System.StringComparison.OrdinalIgnoreCase));
        if (lVerb >= 0)
        {
            // When the ID is missing or not a number, nothing is waited for, yet the next argument
            // is dropped anyway.
            if (lVerb + 1 < args.Length && int.TryParse(args[lVerb + 1], out int lPreviousInstance))
            {
                try
                {
                    // Waits at most one minute; after that the startup goes on even if the
                    // previous instance still runs.
                    using (var lProcess = Process.GetProcessById(lPreviousInstance))
                        lProcess.WaitForExit((int)MaxWait.TotalMilliseconds);
                }
                catch (System.ArgumentException) { /* Already gone — which is what waiting is for. */ }
                catch (System.InvalidOperationException) { /* No longer a process to wait for. */ }
            }

            // Removes the verb and the argument right after it by position, whether or not that
            // argument was an ID.
            return args.Where((_, i) => i != lVerb && i != lVerb + 1).ToArray();
        }

        return args;
    }

    /// <remarks>
    /// An argument that is empty or contains a space, tab or quote is quoted, with its quotes escaped by a backslash.
    /// </remarks>
    public static string Join(IEnumerable<string> args)
    {
        // Quoting applies only to empty arguments or ones with a space, tab or quote; a backslash
        // before a quote is not doubled.
        return string.Join(" ", args.Select(a => a.Length > 0 && a.IndexOfAny(new[] { ' ', '\t', '"' }) < 0 ? a : "\"" + a.Replace("\"", "\\\"") + "\""));
    }

    /// <summary>
    /// Starts a copy of this executable with the given arguments that waits for this process to exit, as
    /// described on the <see cref="PackageRestart">class</see>.
    /// </summary>
    public static void StartAfterExit(IEnumerable<string> args)
    {
        // TrimEnd removes the trailing space when no arguments follow.
        var lArguments = $"{AfterExitVerb} {Environment.ProcessId} {Join(args)}".TrimEnd();
        // Starts the same executable directly without the shell, so the new copy keeps this
        // process's executable path.
        Process.Start(new ProcessStartInfo(Environment.ProcessPath, lArguments) { UseShellExecute = false });
    }

    /// <summary>
    /// How long a copy waits for the previous instance to exit.
    /// </summary>
    static readonly System.TimeSpan MaxWait = System.TimeSpan.FromMinutes(1);
}
