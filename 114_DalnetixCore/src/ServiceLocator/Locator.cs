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

    /// <summary>
    /// Text of a message key from the registered resource manager, in the current UI culture;
    /// a key with no text comes back as itself.
    /// </summary>
    public static string GetMessage(string name)
    {
        var text = Get<IResourceManager>().Localize(name, System.Globalization.CultureInfo.CurrentUICulture);
        return string.IsNullOrEmpty(text) ? name : text;
    }

    public static bool ContainsObject(string name)
    {
        return Current.ContainsObject(name);
    }
}
