/*
 * Lets the base export and package preparation run only when the period's sales data is complete.
 * Otherwise ExportSales returns a result with only Skipped set, and PreparePackages returns
 * without doing anything. Each override runs the completeness check again on its own.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using NHibernate.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.SalesDataProcessor.Service
{
    public class SdpCompleteExporter : SdpBaseExporter
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SdpCompleteExporter>();

        public SdpCompleteExporter(CommonDao commonDao, ReportFileDao reportFileDao)
            : base(commonDao, reportFileDao)
        {
        }

        public override async Task<ExportResult> ExportSales(Period period = null, bool keepCurrentData = false, CancellationToken cancellationToken = default)
        {
            if (!await IsPeriodComplete(period, cancellationToken))
            {
                return new ExportResult { Skipped = true };
            }
            return await base.ExportSales(period, keepCurrentData, cancellationToken);
        }

        /// <summary>
        /// Prepares packages only if all sales files of the period were successfully processed
        /// </summary>
        public override async Task PreparePackages(Period period, ExportResult result, bool sendEmailNotifications, string changeUser, CancellationToken cancellationToken)
        {
            if (!await IsPeriodComplete(period, cancellationToken))
            {
                return;
            }
            await base.PreparePackages(period, result, sendEmailNotifications, changeUser, cancellationToken);
        }

        private async Task<bool> IsPeriodComplete(Period period, CancellationToken cancellationToken)
        {
            // A period with any sales file that did not succeed is incomplete, whatever the day
            // coverage is.
            if ((await ReportFileDao.ListNotSuccessFilesAsync(period, TypeOfFile.Sales, cancellationToken)).Any())
            {
                return false;
            }

            // Only branches with both EmailSubject and SalesFile set must deliver files. If no
            // branch qualifies, the day loop finds nothing missing.
            var branches = await CommonDao.ListBranches().Where(b => b.EmailSubject != null && b.SalesFile != null).Select(b => b.Id).ToListAsync(cancellationToken);
            var doneFiles = await ReportFileDao.List(period.DateFrom, period.DateTo).Where(f => f.FileType == TypeOfFile.Sales && branches.Contains(f.DistributorBranch.Id)).Select(f => new { f.DateOfSale, f.LastDateOfSale, Id = f.DistributorBranch.Id }).ToListAsync(cancellationToken);

            // Each day from DateFrom to DateTo, both included, needs one file per branch whose
            // DateOfSale–LastDateOfSale range covers it. For example, for days 1–3, files covering
            // 1–2 and 3 pass. Files covering only 1–2 fail on day 3, and that first gap is logged.
            for (var date = period.DateFrom; date <= period.DateTo; date = date.AddDays(1))
            {
                foreach (var branch in branches)
                {
                    if (!doneFiles.Any(f => f.Id == branch && f.DateOfSale <= date && f.LastDateOfSale >= date))
                    {
                        Log.Information("Missing file for {Date} and {BranchId}", date, branch);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
