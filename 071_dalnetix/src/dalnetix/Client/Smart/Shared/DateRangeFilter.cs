using System;
using System.Reactive;
using ReactiveUI;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// View-model for one date range filter: an optional from and to date and, where the page offers
/// it, whether the date is shown as an extra column. An open end reads as DateTime.MinValue (from)
/// or DateTime.MaxValue.Date (to) through From and To, and as null through DateFrom and DateTo.
/// </summary>
public sealed class DateRangeFilter : ReactiveObject
{
    private DateTime? _dateFrom;
    private DateTime? _dateTo;
    private bool _showColumn;

    public DateRangeFilter(string label, string showColumnText = null)
    {
        Label = label;
        ShowColumnText = showColumnText;
        ClearCommand = ReactiveCommand.Create(Reset);
        CurrentYearCommand = ReactiveCommand.Create(SetCurrentYear);
    }

    public string Label { get; }

    public string ShowColumnText { get; }

    public bool HasShowColumn => ShowColumnText != null;

    public ReactiveCommand<Unit, Unit> ClearCommand { get; }

    public ReactiveCommand<Unit, Unit> CurrentYearCommand { get; }

    /// <summary>The start date, or null for an open start.</summary>
    public DateTime? DateFrom
    {
        get => _dateFrom;
        set
        {
            this.RaiseAndSetIfChanged(ref _dateFrom, Normalize(value));
            RaiseRange();
        }
    }

    /// <summary>The end date, or null for an open end.</summary>
    public DateTime? DateTo
    {
        get => _dateTo;
        set
        {
            this.RaiseAndSetIfChanged(ref _dateTo, Normalize(value));
            RaiseRange();
        }
    }

    /// <summary>The start date, DateTime.MinValue when open.</summary>
    public DateTime From => DateFrom ?? DateTime.MinValue;

    /// <summary>The end date, DateTime.MaxValue.Date when open.</summary>
    public DateTime To => DateTo ?? DateTime.MaxValue.Date;

    public bool ShowColumn
    {
        get => _showColumn;
        set
        {
            this.RaiseAndSetIfChanged(ref _showColumn, value);
            this.RaisePropertyChanged(nameof(IsDefault));
        }
    }

    /// <summary>Neither end is set.</summary>
    public bool IsEmpty => DateFrom == null && DateTo == null;

    public bool IsDefault => IsEmpty && !ShowColumn;

    /// <summary>"from - to" with an empty side for an open end; null when both are open.</summary>
    public string Summary => IsEmpty ? null : $"{DateFrom?.ToShortDateString()} - {DateTo?.ToShortDateString()}";

    /// <summary>
    /// Sets both ends; DateTime.MinValue and DateTime.MaxValue (with or without time) count as
    /// open ends, so values read back from From and To round-trip.
    /// </summary>
    public void Set(DateTime? from, DateTime? to)
    {
        DateFrom = from;
        DateTo = to;
    }

    public void Reset()
    {
        Set(null, null);
        ShowColumn = false;
    }

    /// <summary>The default range: from the first day of the current year to today.</summary>
    public void SetDefault() => Set(new DateTime(DateTime.Today.Year, 1, 1), DateTime.Today);

    /// <summary>Sets the default range only while no date is set, so a range the user chose
    /// stays.</summary>
    public void SetDefaultConditional()
    {
        if (IsEmpty)
            SetDefault();
    }

    /// <summary>The whole current year, 1 January to 31 December.</summary>
    public void SetCurrentYear() =>
        Set(new DateTime(DateTime.Today.Year, 1, 1), new DateTime(DateTime.Today.Year, 12, 31));

    private static DateTime? Normalize(DateTime? value) =>
        value == null || value.Value.Date == DateTime.MinValue.Date || value.Value.Date == DateTime.MaxValue.Date
            ? null
            : value.Value.Date;

    private void RaiseRange()
    {
        this.RaisePropertyChanged(nameof(From));
        this.RaisePropertyChanged(nameof(To));
        this.RaisePropertyChanged(nameof(IsEmpty));
        this.RaisePropertyChanged(nameof(IsDefault));
        this.RaisePropertyChanged(nameof(Summary));
    }
}
