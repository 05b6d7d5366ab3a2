using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Core.Enrichers;
using Serilog.Events;

namespace PRIVONOR.Configuration.Serilog;

/// <summary>
/// Extension methods for configuring Serilog loggers.
/// </summary>
public static class SerilogExtensions
{
    public const string AppKey = "app";
    public const string UserIdKey = "userid";
    public const string EnvironmentKey = "env";
    public const string VersionKey = "ver";

    public static LoggerConfiguration WithFunc(this LoggerEnrichmentConfiguration configuration, string key, Func<object?> getValue)
    {
        return configuration.With(new FuncEnricher(key, getValue));
    }

    public static LoggerConfiguration WithEventType(this LoggerEnrichmentConfiguration configuration)
    {
        return configuration.With<EventTypeEnricher>();
    }

    /// <summary>
    /// The company and country are read once at configuration time, so changes made after
    /// InitLogging are not reflected.
    /// </summary>
    public static LoggerConfiguration WithCustomer(this LoggerEnrichmentConfiguration configuration)
    {
        var enrichers = new List<ILogEventEnricher>();

        if (AppConfiguration.Company != null)
        {
            enrichers.Add(new PropertyEnricher("company", AppConfiguration.Company));
        }
        if (AppConfiguration.Country != null)
        {
            enrichers.Add(new PropertyEnricher("country", AppConfiguration.Country));
        }
        return configuration.With(enrichers.ToArray());
    }

    /// <summary>
    /// The Caller attributes fill in the calling member, file and line; the file is reduced to its
    /// name without a path or extension.
    /// </summary>
    public static ILogger Here(this ILogger log, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
    {
        if (!string.IsNullOrEmpty(memberName))
        {
            log = log.ForContext("MemberName", memberName);
        }
        if (!string.IsNullOrEmpty(sourceFilePath))
        {
            log = log.ForContext("FilePath", Path.GetFileNameWithoutExtension(sourceFilePath));
        }
        if (sourceLineNumber != 0)
        {
            log = log.ForContext("LineNumber", sourceLineNumber);
        }
        return log;
    }

    /// <summary>
    /// Returns null for missing keys and for non-scalar values such as structures or sequences.
    /// </summary>
    public static string? GetValue(this LogEvent evt, string key)
    {
        if (evt.Properties.TryGetValue(key, out LogEventPropertyValue value) && value is ScalarValue scalar)
        {
            return scalar.Value?.ToString();
        }
        return null;
    }

    /// <summary>
    /// Returns the public instance properties of the type, including properties
    /// inherited from base types, with at most one <see cref="PropertyInfo"/> per
    /// property name (the most-derived declaration wins on a name collision), so a
    /// property that is both overridden and <see langword="new"/>-hidden is reported
    /// once instead of twice. Indexers are excluded.
    /// </summary>
    /// <param name="type">The type to inspect.</param>
    /// <returns>The public instance properties of <paramref name="type"/>.</returns>
    public static IEnumerable<PropertyInfo> GetPropertiesRecursive(this Type type)
    {
        // Track names already yielded so a property hidden via `new` in a derived type
        // does not appear twice when the base-type hierarchy is walked.
        var seenNames = new HashSet<string>();

        TypeInfo typeInfo = type.GetTypeInfo();

        // The walk stops at object, so members of object itself are never returned; interfaces are
        // never visited.
        while (typeInfo.AsType() != typeof(object))
        {
            // Declared-only, so each base type's members are returned by its own
            // iteration (the walk is this type plus BaseType, and `new` in a derived
            // type leaves the base member reachable on its own); GetProperties() would
            // duplicate inherited non-virtual members.
            IEnumerable<PropertyInfo> batch = typeInfo.DeclaredProperties.Where(p =>
                p.CanRead && p.GetMethod.IsPublic && !p.GetMethod.IsStatic &&
                (p.Name != "Item" || p.GetIndexParameters().Length == 0) &&
                !seenNames.Contains(p.Name));

            foreach (PropertyInfo propertyInfo in batch)
            {
                seenNames.Add(propertyInfo.Name);
                yield return propertyInfo;
            }

            Type? baseType = typeInfo.BaseType;
            if (baseType == null) break;
            typeInfo = baseType.GetTypeInfo();
        }
    }
}
