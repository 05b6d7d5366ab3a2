using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ReactiveUI;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

/// <summary>
/// A day of the contact hours filter and the window chosen for it.
/// </summary>
public sealed class ContactHoursDay : ReactiveUI.ReactiveObject
{
    private ContactHoursChoice _choice;

    public ContactHoursDay(int dayNo, string name, bool isWorkingDay)
    {
        DayNo = dayNo;
        Name = name;
        IsWorkingDay = isWorkingDay;
    }

    public int DayNo { get; }
    public string Name { get; }
    public bool IsWorkingDay { get; }

    public ContactHoursChoice Choice
    {
        get => _choice;
        set => this.RaiseAndSetIfChanged(ref _choice, value);
    }
}

/// <summary>The frequency comparison: an operator and a value, sqlized for the HAVING count(*) clause.</summary>
public sealed class FrequencyCondition : ReactiveUI.ReactiveObject
{
    /// <summary>The operator choices.</summary>
    public static IReadOnlyList<string> Operators { get; } = new[] { "=", "<", ">", "<=", ">=" };

    private string _operator;
    private string _value;

    public string Operator
    {
        get => _operator;
        set => this.RaiseAndSetIfChanged(ref _operator, value);
    }

    /// <summary>Typing a value picks the default operator.</summary>
    public string Value
    {
        get => _value;
        set
        {
            this.RaiseAndSetIfChanged(ref _value, value);
            // A value that is not blank picks "=" only while no operator is set, so a chosen
            // operator is kept.
            if (!string.IsNullOrWhiteSpace(value) && Operator == null)
            {
                Operator = "=";
            }
        }
    }

    /// <summary>
    /// The filter counts only with a listed operator and an integer value, so "abc" or "1.5" drops
    /// the filter instead of producing bad SQL.
    /// </summary>
    public bool IsSet =>
        Operator != null && Operators.Contains(Operator) &&
        int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);

    /// <returns>The HAVING clause of the grouped query, or null to drop the filter.</returns>
    public string Condition => IsSet ? " count(*) " + Operator + " " + Value.Trim() + " " : null;

    /// <summary>Sets the filter from a saved parameter row.</summary>
    public void Set(string op, string value)
    {
        // The operator is set before the value, so the value setter sees the saved operator and
        // does not default it; a saved null operator with a value still becomes "=".
        Operator = op;
        Value = value;
    }

    public void Reset() => Set(null, null);
}

/// <summary>A named choice that can be checked.</summary>
public sealed class TextChoice : ReactiveUI.ReactiveObject
{
    private bool _isChecked;

    public TextChoice(string name) => Name = name;

    public string Name { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set => this.RaiseAndSetIfChanged(ref _isChecked, value);
    }
}
