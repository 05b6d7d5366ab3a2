/*
 * Immutable records carry home page data: user details, messages, links, activities, notifications
 * and key/value system messages, each built through its positional constructor.
 */
using System;

namespace dalnetix.Client.Presentation.HomePage;

public sealed record HomeUser(
    string GreetingName,
    string PrintName,
    string ImpersonatedName,
    string OrgUnits,
    bool IsTestServer,
    string? Territory = null);

public sealed record HomeMessage(
    Guid Id,
    string? LocationKey,
    string Title,
    string Description,
    string Author,
    DateTime Date,
    bool MustNotify,
    bool Confirmed)
{
    /// <summary>
    /// Source can be set only in an object initializer and, like the positional fields, takes part
    /// in the generated record equality.
    /// </summary>
    public object? Source { get; init; }
}

public sealed record HomeLink(
    Guid Id,
    string Name,
    byte[]? Icon,
    int Order)
{
    public object? Source { get; init; }
}

public sealed record HomeActivity(
    DateTime Date,
    TimeSpan? Start,
    TimeSpan? End,
    string TypeKey,
    string Title,
    string Detail)
{
    public object? Source { get; init; }
}

public sealed record HomeNotification(
    string Text,
    byte[]? Icon,
    DateTime Date,
    Action Open);

public sealed record HomeSystemMessage(
    string Key,
    string Value);
