using System;
using Serilog.Core;
using Serilog.Events;

namespace PRIVONOR.Configuration.Serilog;

/// <summary>
/// Adds an <c>EventType</c> property holding a 32-bit Murmur hash of the message template.
/// </summary>
public class EventTypeEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        // Seed 0 and a fixed template text make the same template produce the same EventType in
        // every process and run.
        var murmur = Murmur.MurmurHash.Create32(0, true);
        // The hash covers the template text, not the rendered message, so every event from one
        // template shares an EventType.
        var dump = System.Text.Encoding.UTF8.GetBytes(logEvent.MessageTemplate.Text);
        var hash = murmur.ComputeHash(dump);
        var eventType = BitConverter.ToUInt32(hash, 0);
        var property = propertyFactory.CreateProperty("EventType", eventType);
        // An EventType already present on the event is kept.
        logEvent.AddPropertyIfAbsent(property);
    }
}
