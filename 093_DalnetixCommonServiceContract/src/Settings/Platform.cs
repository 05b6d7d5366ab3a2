namespace Dalnetix.Common.Service.Contract.Settings;

/// <summary>
/// Represents OS Platform discirminator
/// </summary>
public enum Platform : byte
{
    /// <summary>
    /// Stored as a byte; explicit values must not be renumbered.
    /// </summary>
    iOS = 0,
    Android = 1
}
