using System.ComponentModel;
using System.Reflection;

namespace Dalnetix.Core.Server;

/// <summary>
/// Maps the members of an enum to the texts of their [Description] attributes and back (the
/// codes stored in the database, e.g. ObjectState.Active is "A"). The member marked
/// [DefaultValue(true)] is the default.
/// </summary>
public static class DescribedEnumHelper<T> where T : struct
{
    private static readonly Dictionary<T, string> Descriptions = new();
    private static readonly Dictionary<string, T> Values = new();

    public static readonly T defaultValue;
    public static readonly string defaultDescription;

    static DescribedEnumHelper()
    {
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var value = (T)field.GetValue(null)!;
            var description = field.GetCustomAttribute<DescriptionAttribute>()?.Description;
            if (description != null)
            {
                Descriptions[value] = description;
                Values.TryAdd(description, value);
            }
            if (field.GetCustomAttribute<DefaultValueAttribute>()?.Value is true)
            {
                defaultValue = value;
                defaultDescription = description;
            }
        }
    }

    /// <summary>
    /// The member with this description; an unknown or null one throws ArgumentOutOfRangeException.
    /// </summary>
    public static T From(string description)
    {
        if (description != null && Values.TryGetValue(description, out var value))
            return value;
        throw new ArgumentOutOfRangeException(nameof(description), description, $"No {typeof(T).Name} member has this description.");
    }

    /// <summary>
    /// The description of a member; a member without one throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescriptionOf(T value)
    {
        if (Descriptions.TryGetValue(value, out var description))
            return description;
        throw new ArgumentOutOfRangeException(nameof(value), value, $"{typeof(T).Name}.{value} has no description.");
    }
}
