// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the column filter conditions the screens add
// (FilterPredicate with its comparison, value typing and join) and their evaluation against a cell value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Syncfusion.Data;

public enum FilterType
{
    Equals,
    NotEquals,
    LessThan,
    LessThanOrEqual,
    GreaterThan,
    GreaterThanOrEqual,
    StartsWith,
    NotStartsWith,
    EndsWith,
    NotEndsWith,
    Contains,
    NotContains
}

/// <summary>How a predicate joins the conditions before it on the same column.</summary>
public enum PredicateType
{
    And,
    Or,
    AndAlso,
    OrElse
}

/// <summary>StringTyped compares the text of the values, StronglyTyped the values themselves.</summary>
public enum FilterBehavior
{
    StringTyped,
    StronglyTyped
}

public class FilterPredicate
{
    public FilterType FilterType { get; set; }

    public object FilterValue { get; set; }

    public FilterBehavior FilterBehavior { get; set; }

    public PredicateType PredicateType { get; set; }

    /// <summary>Whether a cell value meets this condition.</summary>
    public bool Matches(object value)
    {
        if (value is DBNull)
        {
            value = null;
        }
        var filter = FilterValue is DBNull ? null : FilterValue;
        if (FilterBehavior == FilterBehavior.StringTyped || filter is string || IsText(FilterType))
        {
            return MatchesText(Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty,
                Convert.ToString(filter, CultureInfo.CurrentCulture) ?? string.Empty, value == null, filter == null);
        }
        if (value == null || filter == null)
        {
            var same = value == null && filter == null;
            return FilterType switch
            {
                FilterType.Equals => same,
                FilterType.NotEquals => !same,
                _ => false
            };
        }
        int order;
        try
        {
            order = Comparer.DefaultInvariant.Compare(value, ChangeType(filter, value.GetType()));
        }
        catch (Exception)
        {
            // values of unlike kinds that cannot be brought to one type are compared as text
            return MatchesText(Convert.ToString(value, CultureInfo.CurrentCulture), Convert.ToString(filter, CultureInfo.CurrentCulture), false, false);
        }
        return FilterType switch
        {
            FilterType.Equals => order == 0,
            FilterType.NotEquals => order != 0,
            FilterType.LessThan => order < 0,
            FilterType.LessThanOrEqual => order <= 0,
            FilterType.GreaterThan => order > 0,
            FilterType.GreaterThanOrEqual => order >= 0,
            _ => false
        };
    }

    private static bool IsText(FilterType type)
    {
        return type is FilterType.StartsWith or FilterType.NotStartsWith or FilterType.EndsWith or FilterType.NotEndsWith
            or FilterType.Contains or FilterType.NotContains;
    }

    private bool MatchesText(string value, string filter, bool valueNull, bool filterNull)
    {
        // Text conditions always compare in the current culture and ignore case: this stub has no
        // IsCaseSensitive setting, unlike Syncfusion's FilterPredicate, which has one that makes
        // these comparisons match case.
        var comparison = StringComparison.CurrentCultureIgnoreCase;
        switch (FilterType)
        {
            case FilterType.Equals:
                return valueNull || filterNull ? valueNull && filterNull : string.Equals(value, filter, comparison);
            case FilterType.NotEquals:
                return valueNull || filterNull ? !(valueNull && filterNull) : !string.Equals(value, filter, comparison);
            case FilterType.StartsWith:
                return value.StartsWith(filter, comparison);
            case FilterType.NotStartsWith:
                return !value.StartsWith(filter, comparison);
            case FilterType.EndsWith:
                return value.EndsWith(filter, comparison);
            case FilterType.NotEndsWith:
                return !value.EndsWith(filter, comparison);
            case FilterType.Contains:
                return value.IndexOf(filter, comparison) >= 0;
            case FilterType.NotContains:
                return value.IndexOf(filter, comparison) < 0;
        }
        var order = string.Compare(value, filter, comparison);
        return FilterType switch
        {
            FilterType.LessThan => order < 0,
            FilterType.LessThanOrEqual => order <= 0,
            FilterType.GreaterThan => order > 0,
            FilterType.GreaterThanOrEqual => order >= 0,
            _ => false
        };
    }

    private static object ChangeType(object value, Type type)
    {
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type == typeof(Guid))
        {
            return Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        if (type.IsEnum)
        {
            return value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
        }
        return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Folds the conditions of one column from left to right, each joined to those before it by its
    /// own PredicateType. No conditions pass every value.
    /// </summary>
    internal static bool MatchesAll(IList<FilterPredicate> predicates, object value)
    {
        if (predicates == null || predicates.Count == 0)
        {
            return true;
        }
        var result = predicates[0].Matches(value);
        for (var i = 1; i < predicates.Count; i++)
        {
            var predicate = predicates[i];
            result = predicate.PredicateType is PredicateType.Or or PredicateType.OrElse
                ? result || predicate.Matches(value)
                : result && predicate.Matches(value);
        }
        return result;
    }
}
