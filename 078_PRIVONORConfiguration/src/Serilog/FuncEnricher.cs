using System;
using Serilog.Core;
using Serilog.Events;

namespace PRIVONOR.Configuration.Serilog;

/// <summary>
/// Adds a property to each Serilog log event using a delegate.
/// </summary>
public class FuncEnricher : ILogEventEnricher
{
    readonly string _key;
    readonly Func<object?> _getValue;

    /// <summary>
    /// Initializes a property enricher that reads its value from the supplied function.
    /// </summary>
    public FuncEnricher(string key, Func<object?> getValue)
    {
        _key = key;
        _getValue = getValue;
    }

    /// <inheritdoc />
    ///<summary>
    /// Enrich the log event.
    ///</summary>
    ///<param name="logEvent">The log event to enrich.</param>
    ///<param name="propertyFactory">Factory for creating new properties to add to the event.</param>
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        // The delegate is not called when the event already has the key, so it is never evaluated
        // for nothing.
        if (logEvent.Properties.ContainsKey(_key))
            return;

        // The delegate runs once per event on the logging thread; an exception it throws
        // propagates out of Enrich.
        var property = propertyFactory.CreateProperty(_key, _getValue());
        logEvent.AddPropertyIfAbsent(property);
    }
}
