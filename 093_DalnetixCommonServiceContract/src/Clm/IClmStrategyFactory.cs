namespace Dalnetix.Common.Service.Contract.Clm;

/// <summary>
/// Strategy lookup by configuration key.
/// </summary>
public interface IClmStrategyFactory
{
    /// <summary>
    /// Resolves a strategy by config key; falls back to the default key if the config value is empty.
    /// </summary>
    T Get<T>(string key, string defaultKey) where T : class;
}
