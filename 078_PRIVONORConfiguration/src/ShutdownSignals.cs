using System;
using System.Collections.Generic;
using System.Threading;
using Serilog;

namespace PRIVONOR.Configuration;

using System.Runtime.InteropServices;

/// <summary>
/// Maps SIGTERM and SIGINT (Ctrl+C/SIGBREAK) to the graceful <see cref="AppConfiguration.RequestExit"/>,
/// for the lifetime of the work delegate passed to <see cref="AppConfiguration.StartApp(Action, Func{global::Serilog.LoggerConfiguration, global::Serilog.LoggerConfiguration})"/>.
/// The second signal while the work is still running lets the process terminate immediately.
/// </summary>
sealed class ShutdownSignals : IDisposable
{
    static readonly ILogger Log = global::Serilog.Log.ForContext<ShutdownSignals>();
    readonly List<PosixSignalRegistration> _registrations = [];
    int _received;
    int _exitCode;

    ShutdownSignals() { }

    /// <summary>
    /// SIGINT also covers Ctrl+C and Ctrl+Break on Windows.
    /// </summary>
    public static ShutdownSignals Register()
    {
        var signals = new ShutdownSignals();
        signals._registrations.Add(PosixSignalRegistration.Create(PosixSignal.SIGTERM, signals.Handle));
        signals._registrations.Add(PosixSignalRegistration.Create(PosixSignal.SIGINT, signals.Handle));
        return signals;
    }

    void Handle(PosixSignalContext context)
    {
        // A second signal, which also covers a SIGTERM that follows a SIGINT, leaves Cancel false,
        // so the runtime's default termination proceeds.
        if (Interlocked.Increment(ref _received) > 1)
        {
            Log.Warning("{Signal} received again, terminating without waiting for the work to finish", context.Signal);
            return; // the default signal handling stays in place for the repeated signal
        }

        // Exit codes follow the 128 + signal convention: 130 for SIGINT (2), 143 for SIGTERM (15).
        _exitCode = context.Signal == PosixSignal.SIGINT ? 130 : 143;
        context.Cancel = true; // suppress the immediate termination so ShutdownTimeout applies
        Log.Information("{Signal} received, stopping; finishing in-flight work (timeout {Timeout})", context.Signal, AppConfiguration.ShutdownTimeout);
        AppConfiguration.RequestExit();
    }

    /// <summary>
    /// Makes the process exit code reflect the signal (143/130) instead of a clean 0 once the work unwinds.
    /// An exit code the callback set explicitly wins; only the "not set" default is overridden.
    /// </summary>
    public void SetExitCode()
    {
        // A signal exit code is applied only when no signal code was recorded elsewhere and the
        // work left ExitCode at 0.
        if (_exitCode != 0 && Environment.ExitCode == 0)
            Environment.ExitCode = _exitCode;
    }

    public void Dispose()
    {
        foreach (PosixSignalRegistration registration in _registrations)
            registration.Dispose();
        _registrations.Clear();
    }
}
