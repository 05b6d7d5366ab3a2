/*
 * Keeps four nullable last-success times, one per synchronization kind, loaded from the user's
 * local settings under the current database when constructed. Setters only notify bindings;
 * nothing persists until Save writes all four back, so a changed time is lost on restart without
 * that call. A null time means never run, which the scheduler's IsDue treats as due.
 */
using System;
using System.Globalization;
using ReactiveUI;
using Seltevan.Common.Utils;
using TelsaVio.Config;

namespace dalnetix.Client.Presentation.Synchronization;

/// <summary>
/// When each kind of synchronization last finished successfully. The times are kept among the
/// user's local settings of the current environment: read when the history is made, written by
/// <see cref="Save"/>.
/// </summary>
public class SyncHistory : ReactiveObject
{
    private const string KeyLastDataSync = "sync.lastDataSync";
    private const string KeyLastVersionCheck = "sync.lastVersionCheck";
    private const string KeyLastMaintenance = "sync.lastMaintenance";
    private const string KeyLastDataCheck = "sync.lastDataCheck";

    /// <summary>
    /// Null when the stored key is missing or unparsable; changed only through the properties
    /// below.
    /// </summary>
    private DateTime? _lastDataSync;
    private DateTime? _lastVersionCheck;
    private DateTime? _lastMaintenance;
    private DateTime? _lastDataCheck;

    public SyncHistory()
    {
        _lastDataSync = Load(KeyLastDataSync);
        _lastVersionCheck = Load(KeyLastVersionCheck);
        _lastMaintenance = Load(KeyLastMaintenance);
        _lastDataCheck = Load(KeyLastDataCheck);
    }

    public DateTime? LastDataSync
    {
        get => _lastDataSync;
        set => this.RaiseAndSetIfChanged(ref _lastDataSync, value);
    }

    public DateTime? LastVersionCheck
    {
        get => _lastVersionCheck;
        set => this.RaiseAndSetIfChanged(ref _lastVersionCheck, value);
    }

    public DateTime? LastMaintenance
    {
        get => _lastMaintenance;
        set => this.RaiseAndSetIfChanged(ref _lastMaintenance, value);
    }

    public DateTime? LastDataCheck
    {
        get => _lastDataCheck;
        set => this.RaiseAndSetIfChanged(ref _lastDataCheck, value);
    }

    /// <summary>Writes the four times to the local settings of the current environment.</summary>
    public void Save()
    {
        Store(KeyLastDataSync, _lastDataSync);
        Store(KeyLastVersionCheck, _lastVersionCheck);
        Store(KeyLastMaintenance, _lastMaintenance);
        Store(KeyLastDataCheck, _lastDataCheck);
    }

    private static DateTime? Load(string key)
    {
        string text = LocalUserSettings.Get(DataCFG.SqlDatabase, key);
        // RoundtripKind reads back the "o" text that Store writes and keeps its Kind. Missing or
        // malformed text gives null, so that task becomes due at once.
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime value)
            ? value
            : null;
    }

    private static void Store(string key, DateTime? value)
    {
        // The "o" round-trip format keeps full precision and the Kind, which Load relies on.
        LocalUserSettings.Set(DataCFG.SqlDatabase, key, value?.ToString("o", CultureInfo.InvariantCulture));
    }
}
