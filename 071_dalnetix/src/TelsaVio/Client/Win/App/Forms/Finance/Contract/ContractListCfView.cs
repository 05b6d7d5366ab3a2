/*
 * Wraps one custom-field filter condition so a view can bind to it. The field's type string
 * selects which editor flag is set: text, value list, multivalue or date. Edits to Relation, Value
 * and DateValue are written straight into the wrapped condition and raise change notifications.
 * For multivalue fields, each option becomes a TextChoiceItem. Toggling any item rebuilds the
 * condition's semicolon-joined value from the checked items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using ReactiveUI;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

public sealed record CustomFieldOption(string Value, string Label);

public sealed class CustomFieldCondition : ReactiveUI.ReactiveObject
{
    public static IReadOnlyList<string> Relations { get; } = [">", "<", "=", ">=", "<=", "!="];

    public IReadOnlyList<TextChoiceItem> Choices { get; } = [];

    public CoFieldValueCondition Condition { get; }

    public string Name => Condition.CFName;
    /// <summary>
    /// Any type other than the three named ones is treated as free text.
    /// </summary>
    public bool IsText => !IsList && !IsMultiValue && !IsDate;
    public bool IsList => Condition.CFValue.COField.Type == "valuelist";
    public bool IsMultiValue => Condition.CFValue.COField.Type == "multivalue";
    public bool IsDate => Condition.CFValue.COField.Type == "date";
    public IReadOnlyList<CustomFieldOption> Options { get; }

    public string Relation
    {
        get => Condition.Relation;
        set { Condition.Relation = value; this.RaisePropertyChanged(nameof(Relation)); }
    }

    public string Value
    {
        get => Condition.Value;
        set { Condition.Value = value ?? ""; this.RaisePropertyChanged(nameof(Value)); }
    }

    public DateTime? DateValue
    {
        get
        {
            // An empty or unparseable stored value reads as null rather than throwing.
            return DateTime.TryParse(Condition.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dt)
                ? dt
                : null;
        }
        set
        {
            // The value is stored in invariant "yyyy-MM-dd HH:mm" form so the getter can parse it
            // back. Setting null stores an empty string.
            Condition.Value = value?.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture) ?? "";
            this.RaisePropertyChanged(nameof(DateValue));
        }
    }

    public CustomFieldCondition(CoFieldValueCondition condition)
    {
        Condition = condition;
        var field = condition.CFValue.COField;
        Options = field.Type is "valuelist" or "multivalue"
            ? (field.ValueListItems ?? [])
                .Select(i => new CustomFieldOption(field.Type == "multivalue" ? i.Label : i.Value, i.Label))
                .ToList()
            : [];

        if (field.Type == "multivalue")
        {
            // A stored value of "A;B" splits into A and B, so only options with those labels start
            // checked.
            var chosen = (condition.Value ?? "").Split(';');
            Choices = Options.Select(o => new TextChoiceItem(o.Label, chosen.Contains(o.Label), UpdateMultiValue)).ToList();
        }
    }

    /// <summary>
    /// Checked names are joined in option order. With A and C checked the value becomes "A;C", and
    /// with none checked it becomes "".
    /// </summary>
    void UpdateMultiValue() => Value = string.Join(";", Choices.Where(c => c.IsChecked).Select(c => c.Name));
}

public sealed record BumOption(PersonVO? Person, string Name);

public sealed class TextChoiceItem(string name, bool isChecked, Action changed) : ReactiveUI.ReactiveObject
{
    public string Name { get; } = name;
    bool _isChecked = isChecked;

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            this.RaiseAndSetIfChanged(ref _isChecked, value);
            // This callback runs on every set, even when the value did not change.
            changed();
        }
    }
}
