/*
 * Reuses the MedArtBase reading but negates each quantity, and stamps every row with the report's
 * DateOfSale before the base checks run.
 */
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class MedArtRabat_v1 : MedArtBase
{
    public override InputRow ReadNextLine(DbDataReader reader)
    {
        var result = (SalesInputRow)base.ReadNextLine(reader);


        // A null from the base means a required pharmacy column was empty, and it is passed on
        // unchanged.
        if (result == null)
        {
            return null;
        }

        result.Quantity = -result.Quantity;
        return result;
    }

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        row.Date = fileInfo.ReportFile.DateOfSale;
        base.CheckLine(fileInfo, row);
    }
}
