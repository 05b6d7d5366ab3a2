namespace Dalnetix.ModuleSettings;

/// <summary>
/// Module settings handed out as one exported object.
/// </summary>
public class Settings<T> where T : class
{
    public Settings(T value)
    {
        Value = value;
    }

    public T Value { get; }
}
