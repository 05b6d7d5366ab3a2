namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// The period a distributor branch reports for; sale dates of a file must fall within it.
    /// </summary>
    public enum PeriodType
    {
        Daily,
        Weekly,
        TwoWeeks,
        TenDays,
        HalfMonthly,
        Monthly,
    }
}
