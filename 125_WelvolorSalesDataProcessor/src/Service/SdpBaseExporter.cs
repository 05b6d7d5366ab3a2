/*
 * Runs a sales export for a period and reports on it, and then prepares packages from the exported
 * data. ExportSales first builds the report and then runs CommonDao.DalnetixExportAsync, so the
 * report describes the data as it stood before the export. PreparePackages uploads the sales and,
 * only if asked, sends notifications after the upload has finished. Subclasses override both
 * virtual steps and use the protected DAOs.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.SalesDataProcessor.Service
{
    public class SdpBaseExporter
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SdpBaseExporter>();
        protected readonly CommonDao CommonDao;
        protected readonly ReportFileDao ReportFileDao;

        public SdpBaseExporter(CommonDao commonDao, ReportFileDao reportFileDao)
        {
            CommonDao = commonDao;
            ReportFileDao = reportFileDao;
        }

        /// <summary>
        /// Creates report about the export that is returned in ExportResult
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        protected virtual async Task<ExportResult> PrepareExportReportAsync(Period period, CancellationToken cancellationToken)
        {
            var result = new ExportResult();
            // Fills the report from three separate DAO calls: the mapping-change check, the
            // per-period maximum lengths and the sales files that did not succeed.
            result.DistributorMapChange = CommonDao.CheckMappingChanges();
            var periodLengths = await ReportFileDao.GetMaxPeriodLengthsAsync(period, cancellationToken);
            result.PeriodLengths = periodLengths.ToList();
            var notSucceededFiles = await ReportFileDao.ListNotSuccessFilesAsync(period, TypeOfFile.Sales, cancellationToken);
            result.NotSucceededFiles = notSucceededFiles;
            return result;
        }

        public virtual async Task<ExportResult> ExportSales(Period period = null, bool keepCurrentData = false, CancellationToken cancellationToken = default)
        {
            var result = await PrepareExportReportAsync(period, cancellationToken);
            result.RowsExported = await CommonDao.DalnetixExportAsync(period, keepCurrentData, cancellationToken);
            // The numeric placeholders bind by position, so {3} receives RowsExported even though
            // it comes first in the text.
            Log.Information("{3} rows exported from {0:d} to {1:d} and keep data: {2}", period.DateFrom, period.DateTo, keepCurrentData, result.RowsExported);
            return result;
        }

        public virtual async Task PreparePackages(Period period, ExportResult result, bool sendEmailNotifications, string changeUser, CancellationToken cancellationToken)
        {
            await CommonDao.SalesUpload(period, changeUser, cancellationToken);
            if (sendEmailNotifications)
            {
                await CommonDao.NotifyAsync(period, cancellationToken);
            }
        }
    }
}
