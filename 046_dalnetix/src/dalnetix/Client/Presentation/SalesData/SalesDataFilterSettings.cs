using System;
using System.Collections.Generic;

namespace dalnetix.Client.Presentation.SalesData;

/// <summary>
/// Immutable set of options for one sales statistics screen: which period types and discount period
/// types are offered, which filter controls are shown, and the initial values for them. Empty lists
/// and false flags are the defaults, so only the differing values need setting.
/// DefaultSelectedPeriodCount starts at 1, meaning the newest period is pre-checked.
/// </summary>
public sealed record SalesDataFilterSettings
{
    /// <summary>
    /// Obecné typy období pro kontext statistiky
    /// </summary>
    public IReadOnlyList<string> PeriodTypes { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Typy období pro kontext slev
    /// </summary>
    public IReadOnlyList<string> DiscountPeriodTypes { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Zda předvybrat rozsah období
    /// </summary>
    public bool PreselectDateRange { get; init; }

    /// <summary>
    /// Výchozí počet vybraných období.
    /// </summary>
    public int DefaultSelectedPeriodCount { get; init; } = 1;

    /// <summary>
    /// Zobrazovat filtr typů institucí
    /// </summary>
    public bool FilterInstitutionTypes { get; init; }

    /// <summary>
    /// Zobrazovat filtr stavů TO
    /// </summary>
    public bool ShowTOStates { get; init; }

    /// <summary>
    /// Zobrazovat filtr navazujících institucí
    /// </summary>
    public bool ShowInstitutionRelated { get; init; }

    /// <summary>
    /// Zobrazovat přepínač zobrazení 0 prodejů
    /// </summary>
    public bool ShowZeroSales { get; init; }

    /// <summary>
    /// Zobrazovat přepínač sloučení nahrazených lékáren
    /// </summary>
    public bool ShowMergeReplacedPharmacies { get; init; }

    /// <summary>
    /// Zobrazovat přepínač zobrazení slev
    /// </summary>
    public bool ShowDiscountOption { get; init; }

    /// <summary>
    /// Předvolba přepínače zobrazení slev
    /// </summary>
    public bool DiscountByDefault { get; init; }

    /// <summary>
    /// Předvybraní distributoři
    /// </summary>
    public IReadOnlyList<Guid> PreselectedDistributors { get; init; } = Array.Empty<Guid>();
}
