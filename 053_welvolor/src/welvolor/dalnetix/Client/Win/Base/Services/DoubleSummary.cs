/*
 * A grid summary that adds up a column's cells as doubles. It resets in BeginCustomSummary, gets
 * AggregateCustomSummary once per row, and EndCustomSummary returns the total.
 */
using Infragistics.Win.UltraWinGrid;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class DoubleSummary : ICustomSummaryCalculator
{
    private double totals = 0;

    public DoubleSummary()
    {
    }

    public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
    {
        totals = 0;
    }

    public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
    {
        return totals;
    }

    public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
    {
        object cellValue = row.GetCellValue(summarySettings.SourceColumn);
        // DBNull cells add nothing.
        if (cellValue is DBNull)
        {
            return;
        }

        try
        {
            var value = Convert.ToDouble(cellValue);
            totals += value;
        }
        catch
        {
        }
    }
}
