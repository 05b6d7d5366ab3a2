namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// What a file summary row totals; stored by name.
    /// </summary>
    public enum FileSummaryType
    {
        Sales,
        Stock,
        Discount,
    }
}
