// Stand-in for Syncfusion.Windows.Shared (Syncfusion.Shared.WPF): the date patterns a date column shows
// its values in.
namespace Syncfusion.Windows.Shared;

public enum DateTimePattern
{
    ShortDate,
    LongDate,
    ShortTime,
    LongTime,
    FullDateTime,
    MonthDay,
    YearMonth,
    SortableDateTime,
    UniversalSortableDateTime
}

internal static class DateTimePatterns
{
    /// <summary>The .NET format string of a pattern.</summary>
    public static string Format(DateTimePattern pattern)
    {
        return pattern switch
        {
            DateTimePattern.LongDate => "D",
            DateTimePattern.ShortTime => "t",
            DateTimePattern.LongTime => "T",
            DateTimePattern.FullDateTime => "F",
            DateTimePattern.MonthDay => "M",
            DateTimePattern.YearMonth => "Y",
            DateTimePattern.SortableDateTime => "s",
            DateTimePattern.UniversalSortableDateTime => "u",
            _ => "d"
        };
    }
}
