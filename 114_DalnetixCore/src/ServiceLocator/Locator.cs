namespace Dalnetix.Core.ServiceLocator;

/// <summary>
/// Static access to the application's registered objects; the host sets Resolver at start-up
/// (e.g. to the Spring-backed resolver), like the other process-wide factories in this part.
/// </summary>
public static class Locator
{
    public static IResolver? Resolver { get; set; }

    private static IResolver Current =>
        Resolver ?? throw new InvalidOperationException("Locator.Resolver is not set");

    public static T Get<T>()
    {
        return Current.Resolve<T>();
    }

    public static T Get<T>(string name)
    {
        return Current.Resolve<T>(name);
    }

    public static bool ContainsObject(string name)
    {
        return Current.ContainsObject(name);
    }
}
