/*
 * Drives a sales-period filter where the user picks either a date range or a set of checked
 * periods of one period type. Load stores the available periods and builds the type options, then
 * Reset applies the default type, checked periods and dates. Picking a type rebuilds the Periods
 * tree from the stored periods of that type. Each change to the type, the dates or the tree's
 * selection refreshes Summary and IsDefault and emits on SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using ReactiveUI;

namespace dalnetix.Client.Presentation.SalesData;

public sealed class PeriodFilterViewModel : ReactiveObject
{
    private readonly Func<DateTime> _today;
    private readonly System.Reactive.Subjects.Subject<Unit> _changed = new();

    private IReadOnlyList<SalesPeriod> _periods = [];
    private SalesPeriodType _defaultType;
    private int _defaultCount = 1;

    public IReadOnlyList<PeriodTypeOption> Types { get; private set; } = [];
    public CheckTreeViewModel Periods { get; } = new(false);

    public PeriodFilterViewModel(Func<DateTime>? today = null)
    {
        // The supplied clock sets the default range, which runs from the first of the current
        // month to today.
        _today = today ?? (() => DateTime.Today);

        Periods.SelectionChanged.Subscribe(_ => OnChanged());
        ResetCommand = ReactiveCommand.Create(Reset);
    }

    private PeriodTypeOption? _selectedType;
    public PeriodTypeOption? SelectedType
    {
        get => _selectedType;
        set
        {
            // Null is ignored, so a binding cannot clear the selected type.
            if (value is null || Equals(_selectedType, value))
                return;

            this.RaiseAndSetIfChanged(ref _selectedType, value);
            this.RaisePropertyChanged(nameof(IsRange));
            LoadPeriods();

            // Switching to Range keeps existing dates and fills in defaults only when either date
            // is missing.
            if (IsRange && (DateFrom is null || DateTo is null))
                SetDefaultDates();

            OnChanged();
        }
    }

    public SalesPeriodType PeriodType
    {
        get => _selectedType?.Type ?? _defaultType;
        // An unknown type falls back to the current option, which the setter then ignores as
        // equal, so nothing changes.
        set => SelectedType = Types.FirstOrDefault(t => t.Type == value) ?? SelectedType;
    }

    public bool IsRange => PeriodType == SalesPeriodType.Range;

    private DateTime? _dateFrom;
    public DateTime? DateFrom
    {
        get => _dateFrom;
        set
        {
            if (_dateFrom == value)
                return;

            this.RaiseAndSetIfChanged(ref _dateFrom, value);
            OnChanged();
        }
    }

    private DateTime? _dateTo;
    public DateTime? DateTo
    {
        get => _dateTo;
        set
        {
            if (_dateTo == value)
                return;

            this.RaiseAndSetIfChanged(ref _dateTo, value);
            OnChanged();
        }
    }

    /// <summary>
    /// Výběr zobrazovaný v liště — datum pro rozsah, název období pro výběr.
    /// </summary>
    public string? Summary
    {
        get
        {
            if (IsRange)
                return string.Format(
                    CultureInfo.CurrentCulture,
                    "{0:d} – {1:d}",
                    DateFrom,
                    DateTo);

            var ids = Periods.GetCheckedIds();
            // With exactly one checked period, its name is shown, or null if the id is not among
            // the loaded periods; otherwise the tree builds the summary.
            return ids.Count == 1 ? _periods.FirstOrDefault(p => p.Id == ids[0])?.Name : Periods.Summary;
        }
    }

    public bool IsDefault => PeriodType == _defaultType && (IsRange
        ? DateFrom == DefaultFrom && DateTo == DefaultTo
        : Periods.IsDefault);

    public IObservable<Unit> SelectionChanged => _changed;

    public ReactiveCommand<Unit, Unit> ResetCommand { get; }

    private DateTime DefaultFrom => new(_today().Year, _today().Month, 1);
    private DateTime DefaultTo => _today().Date;

    public void Load(
        IReadOnlyList<SalesPeriod> periods,
        IReadOnlyList<SalesPeriodType> types,
        bool preselectRange,
        int defaultCount)
    {
        _periods = periods;
        // A negative count becomes 0, so no periods are checked by default.
        _defaultCount = Math.Max(defaultCount, 0);

        SetTypes(types, preselectRange);
        SetDefaultDates();
        Reset();
    }

    public void SetTypes(IReadOnlyList<SalesPeriodType> types, bool preselectRange = false)
    {
        var current = _selectedType?.Type;
        Types = types.Select(t => new PeriodTypeOption(t, TypeName(t))).ToList();
        this.RaisePropertyChanged(nameof(Types));

        // The first type is the default, except when it is Range, a second type exists and the
        // range is not preselected. For example, types [Range, Month] give Month, or Range if
        // preselectRange is true.
        _defaultType = preselectRange || Types.Count <= 1 || Types[0].Type != SalesPeriodType.Range
            ? Types.FirstOrDefault()?.Type ?? SalesPeriodType.Month
            : Types[1].Type;

        // Clearing the field first stops the setter's Equals check from skipping a value-equal new
        // option, so the periods are always reloaded.
        _selectedType = null;
        SelectedType = Types.FirstOrDefault(t => t.Type == current) ??
                       Types.FirstOrDefault(t => t.Type == _defaultType);
    }

    public void Reset()
    {
        PeriodType = _defaultType;
        // Called even when the type did not change, because the PeriodType setter then does
        // nothing, and this reload restores the default checked periods.
        LoadPeriods();
        DateFrom = DefaultFrom;
        DateTo = DefaultTo;
        OnChanged();
    }

    public void SetSelectedPeriods(IEnumerable<Guid> ids) => Periods.SetCheckedIds(ids);

    public List<Guid> GetSelectedPeriods() => Periods.GetCheckedIds();

    /// <summary>
    /// Writes the fields directly, so no SelectionChanged emission happens here.
    /// </summary>
    private void SetDefaultDates()
    {
        _dateFrom = DefaultFrom;
        _dateTo = DefaultTo;
        this.RaisePropertyChanged(nameof(DateFrom));
        this.RaisePropertyChanged(nameof(DateTo));
    }

    private void LoadPeriods()
    {
        // Newest first, so Take(_defaultCount) checks the most recent periods.
        var sorted = _periods.Where(p => p.Type == PeriodType).OrderByDescending(p => p.From).ToList();
        Periods.Load(
            sorted.Select(p => new FilterNodeData(p.Id, p.Name, true)),
            sorted.Take(_defaultCount).Select(p => p.Id));
    }

    private void OnChanged()
    {
        this.RaisePropertyChanged(nameof(Summary));
        this.RaisePropertyChanged(nameof(IsDefault));
        _changed.OnNext(Unit.Default);
    }

    private static string TypeName(SalesPeriodType type) => type switch
    {
        SalesPeriodType.Range => Strings.txtFromTo,
        SalesPeriodType.Week => Strings.optWeek,
        SalesPeriodType.HalfMonth => Strings.optHalfMonth,
        SalesPeriodType.Month => Strings.optMonth,
        SalesPeriodType.Quarter => Strings.optQuarter,
        SalesPeriodType.Cycle => Strings.txtCycle,
        SalesPeriodType.Year => Strings.txtYear,
        _ => type.ToString()
    };
}

/// <summary>
/// Value equality lets the SelectedType setter treat an option rebuilt with the same type and name
/// as unchanged.
/// </summary>
public sealed record PeriodTypeOption(SalesPeriodType Type, string Name);
