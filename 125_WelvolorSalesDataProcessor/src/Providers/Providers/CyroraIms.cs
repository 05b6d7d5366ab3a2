/*
 * Runs the sales pre-processing step only when the report file is a sales file, and for every
 * other file type PreProcess does nothing.
 */
using System.Data.Common;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers;

public partial class CyroraIms : InputFileConverterProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CyroraIms));

    public override void PreProcess(InputFileInfo fileInfo)
    {
        if (fileInfo.ReportFile.FileType == TypeOfFile.Sales)
        {
            PreProcessSales(fileInfo);
        }
    }
}
