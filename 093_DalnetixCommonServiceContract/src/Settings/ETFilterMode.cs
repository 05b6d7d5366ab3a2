namespace Dalnetix.Common.Service.Contract.Settings;

/// <summary>
/// Nastaveni jakym zpusobem se bude filtrovat klice.
/// </summary>
public enum ETFilterMode
{
    /// <summary>
    /// Automaticky - default
    /// </summary>
    Default = 0,
    /// <summary>
    /// Filtrujou se pouze klice, ktery nejsou obsazeny v allowedkeys.
    /// </summary>
    AllowedKeys = 1,
    /// <summary>
    /// Filtruje se pouze obsah deniedkeys. Vyse mmari preferenci
    /// </summary>
    DeniedKeys = 2,
    /// <summary>
    /// Nefiltruje se. Vraci vsechny. Dava smysl hlavne u nadefinovanych tacku.
    /// </summary>
    NoFilter = 3
}
