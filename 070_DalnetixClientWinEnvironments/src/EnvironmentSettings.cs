using System.Text.Json;
using System.Text.Json.Serialization;
using Dalnetix.Client.Win.Environments.Tunnel;
using Seltevan.Common.Utils;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// The environments' settings of this user on this machine, kept in one JSON file under the
/// application data folder: where new databases go, the remote environments, and per database
/// when it was last opened.
/// </summary>
public sealed class EnvironmentSettings
{
    private static readonly ILogger Log = Serilog.Log.ForContext<EnvironmentSettings>();

    private static readonly JsonSerializerOptions Json = new() { WriteIndented = true };

    private Dictionary<string, EnvironmentState> _environments = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The file the settings are kept in ("environments.json" under <see cref="PackageInfo.LocalDataRoot"/>).
    /// </summary>
    public static string DefaultFile => Path.Combine(PackageInfo.LocalDataRoot, "environments.json");

    /// <summary>
    /// The folder the databases of new environments are put in; null for the default one.
    /// </summary>
    public string? DbFolder { get; set; }

    /// <summary>
    /// The folder the databases go to: the chosen one, otherwise one under the machine's common
    /// application data, which the SQL Server service is given access to when it is set up.
    /// </summary>
    [JsonIgnore]
    public string EffectiveDbFolder => string.IsNullOrWhiteSpace(DbFolder)
        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PRIVONOR", "InceptionCRM", "Databases")
        : DbFolder;

    /// <summary>
    /// The environments reached through a tunnel.
    /// </summary>
    public List<RemoteEnvironment> RemoteEnvironments { get; set; } = [];

    /// <summary>
    /// The state of each environment by its database name, compared without case.
    /// </summary>
    public Dictionary<string, EnvironmentState> Environments
    {
        get => _environments;
        set => _environments = new Dictionary<string, EnvironmentState>(value ?? [], StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The file these settings were read from and are saved to.
    /// </summary>
    [JsonIgnore]
    public string File { get; private set; } = DefaultFile;

    /// <summary>
    /// The state of the database, added when it has none yet.
    /// </summary>
    public EnvironmentState GetState(string dbName)
    {
        if (!Environments.TryGetValue(dbName, out EnvironmentState? state))
            Environments[dbName] = state = new EnvironmentState();
        return state;
    }

    /// <summary>
    /// Drops the state of the database.
    /// </summary>
    public bool RemoveState(string dbName) => Environments.Remove(dbName);

    public static EnvironmentSettings Load() => Load(DefaultFile);

    /// <summary>
    /// Reads the settings from the file; a missing or unreadable file gives empty settings, which
    /// are saved to the same file.
    /// </summary>
    public static EnvironmentSettings Load(string file)
    {
        EnvironmentSettings? settings = null;
        try
        {
            if (System.IO.File.Exists(file))
                settings = JsonSerializer.Deserialize<EnvironmentSettings>(System.IO.File.ReadAllText(file), Json);
        }
        catch (Exception e)
        {
            Log.Warning(e, "Unable to read the environment settings {File}", file);
        }

        settings ??= new EnvironmentSettings();
        settings.File = file;
        settings.RemoteEnvironments ??= [];
        return settings;
    }

    /// <summary>
    /// Writes the settings to a temporary file first and then replaces the file, so a failure
    /// never leaves half a file behind.
    /// </summary>
    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File))!);
        string temporary = File + ".tmp";
        System.IO.File.WriteAllText(temporary, JsonSerializer.Serialize(this, Json));
        System.IO.File.Move(temporary, File, true);
    }

    /// <summary>
    /// What the client remembers of one environment.
    /// </summary>
    public sealed class EnvironmentState
    {
        /// <summary>
        /// When the environment was last opened; null when never.
        /// </summary>
        public DateTime? LastUsed { get; set; }
    }
}
