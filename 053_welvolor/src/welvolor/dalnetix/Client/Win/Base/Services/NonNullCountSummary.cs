/*
 * A grid summary that counts a column's cells whose value is not DBNull. It resets in
 * BeginCustomSummary, counts once per row, and EndCustomSummary returns the count as a decimal.
 */
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class NonNullCountSummary : ICustomSummaryCalculator
{
    private decimal cntValues = 0;

    public NonNullCountSummary()
    {
    }

    public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
    {
        cntValues = 0;
    }

    public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
    {
        // Only DBNull is skipped. Any other value, including an empty string, is counted.
        if (row.GetCellValue(summarySettings.SourceColumn) is System.DBNull)
        {
            return;
        }

        try
        {
            cntValues++;
        }
        catch (System.Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
    {
        return (cntValues);
    }
}
