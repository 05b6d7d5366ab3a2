namespace dalnetix.Client.Presentation.SalesData;

using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.SalesData;

/// <summary>
/// Describes a selectable period configuration used by the sales data team selector.
/// </summary>
public sealed record SalesPeriod(
    Guid Id,
    string Name,
    SalesPeriodType Type,
    DateTime From,
    DateTime To);

/// <summary>
/// Represents a generic team entry (district or product family).
/// </summary>
public sealed record TeamItem(Guid Id, string Name);

/// <summary>
/// Represents a target group entry used for team generation.
/// </summary>
public sealed record TargetGroupItem(Guid Id, string Name);

/// <summary>
/// Represents a plan option that the user can switch to.
/// </summary>
public sealed record PlanOption(SalesDataPlanType Type, string Name);

/// <summary>
/// Identifies the districts and product families that make up the currently selected team.
/// </summary>
public sealed record TeamSelection(
    IReadOnlyList<Guid> Districts,
    IReadOnlyList<Guid> Products);

/// <summary>
/// Captures the user decision when they update the district and/or product selection.
/// </summary>
public sealed record TeamUpdateChoice(
    bool Districts,
    bool Products,
    bool DontAskAgain);

/// <summary>
/// Represents a persisted filter entry in the modern sales data UI.
/// </summary>
public sealed record SavedFilter(Guid Id, string Name, bool IsGeneral, SalesDataSearchDto Search)
{
    /// <summary>
    /// Optional and set only through an object initializer, so it stays null when only the
    /// positional values are given. Record equality still includes it, using the value's own
    /// Equals, so two filters with the same Id and Search but different Source objects compare
    /// unequal and hash differently.
    /// </summary>
    public object? Source { get; init; }
}
