/*
 * One NHibernate session is opened for each batch of messages and shared by the three DAOs and
 * every state change, so all steps of a run read and write through it. The messages carry nothing
 * that is read here; a batch of any size starts one full run. RunAsync works in three passes in
 * order: downloads per branch, then the available files one at a time while their sale periods are
 * collected, then one export per distinct period. SetState flushes on every call, so each state is
 * written before the next step starts.
 */
using NHibernate;
using PRIVONOR.Core.Messaging;
using Serilog;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Factory;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Worker
{
    /// <summary>
    /// Runs the processor on each sdp.processFiles message: the branches' converters download new
    /// files, each uploaded file is parsed and saved, and a period whose files all succeeded is
    /// exported.
    /// </summary>
    public class SdpProcessConsumer : BaseMessageLoopConsumer<SdpProcessRequestMessage>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SdpProcessConsumer>();
        private const string ChangeActor = "SDP";

        protected override void DoWork(List<SdpProcessRequestMessage> messages, CancellationToken cancellationToken)
        {
            // The session is disposed when DoWork returns, after the run ends; GetResult blocks
            // the synchronous DoWork until then and rethrows the run's exception as it is, not
            // wrapped.
            using var session = SdpSessionManager.Instance.GetSession();
            RunAsync(new CommonDao(session), new ConversionDao(session), new ReportFileDao(session), session, cancellationToken).GetAwaiter().GetResult();
        }

        private static async Task RunAsync(CommonDao commonDao, ConversionDao conversionDao, ReportFileDao reportFileDao, ISession session, CancellationToken cancellationToken)
        {
            // ToList takes the whole branch list before the first converter runs.
            foreach (var branch in commonDao.ListBranches().ToList())
            {
                var converter = InputFileConverterProvider.Create(branch.ProviderClass, commonDao, conversionDao, reportFileDao);
                // A branch whose ProviderClass yields no converter is skipped without a download.
                if (converter != null)
                    await converter.GetNewFilesAsync(branch, cancellationToken);
            }

            var environment = await commonDao.GetEnvironment(cancellationToken);
            // The set keeps each (DateOfSale, LastDateOfSale) pair once, so two files both
            // covering the same week lead to one export of that week.
            var periods = new HashSet<(DateTime, DateTime)>();
            foreach (var file in reportFileDao.GetAvaliableFiles().ToList())
            {
                // Cancellation is checked only between files, so a file already started is
                // finished and given its state.
                cancellationToken.ThrowIfCancellationRequested();
                ProcessFile(file, commonDao, conversionDao, reportFileDao, session, environment);
                // The period is added even when the file failed; the check below then holds back
                // its export.
                periods.Add((file.DateOfSale, file.LastDateOfSale));
            }

            foreach (var (from, to) in periods)
            {
                var period = new Period { DateFrom = from, DateTo = to };
                // The period's files are read again from the database, so any of them that is not
                // Successful, such as MissingPairing or Failed, blocks the export.
                if (reportFileDao.List(from, to).Any(f => f.ProcessState != ProcessStateType.Successful))
                    continue;
                // ExportClass, when set, must name a type that loads (an unknown name throws), has
                // a constructor taking (CommonDao, ReportFileDao) and derives from
                // SdpBaseExporter, or the cast fails.
                var exporter = string.IsNullOrEmpty(environment.ExportClass)
                    ? new SdpBaseExporter(commonDao, reportFileDao)
                    : (SdpBaseExporter)Activator.CreateInstance(Type.GetType(environment.ExportClass, true), commonDao, reportFileDao);
                var result = await exporter.ExportSales(period, false, cancellationToken);
                // The packages are built from the result of the export just run.
                await exporter.PreparePackages(period, result, true, ChangeActor, cancellationToken);
            }
        }

        /// <summary>
        /// One file through the chain: Processing while it runs, then Successful, MissingPairing (rows
        /// left on temporary products or pharmacies) or Failed; a failure is told once by e-mail.
        /// </summary>
        public static void ProcessFile(ReportFile file, CommonDao commonDao, ConversionDao conversionDao, ReportFileDao reportFileDao, ISession session, Domain.Environment environment)
        {
            // Flushed before any work, so a file is seen as Processing while it is handled.
            SetState(file, ProcessStateType.Processing, session);
            InputFileInfo fileInfo = null;
            try
            {
                // If this constructor throws, fileInfo stays null and the catch records nothing on
                // it.
                fileInfo = new InputFileInfo(file, commonDao, conversionDao, reportFileDao);
                var rows = Parse(fileInfo).SaveParsed(reportFileDao, fileInfo);
                // Errors met while parsing are recorded on fileInfo; this is where they can end
                // the file's run as Failed.
                fileInfo.ThrowIfAnyError();
                reportFileDao.UpdateStatistics(file);
                // Reloads the statistics just written, so the Update in SetState does not write
                // back the older in-memory values.
                session.Refresh(file);
                Log.Information("File {Id} processed, {Rows} rows", file.Id, rows);
                SetState(file, fileInfo.HasMissing ? ProcessStateType.MissingPairing : ProcessStateType.Successful, session);
            }
            catch (Exception e)
            {
                // When errors were already recorded, the exception they caused is not added a
                // second time.
                if (fileInfo?.HasErrors() != true)
                    fileInfo?.AppendError(e, null);
                Log.Error(e, "File {Id} failed", file.Id);
                // The flag is a mapped column saved by the SetState below, so later failures of
                // the same file send no mail; if sending throws, it stays false and the next
                // failure tries again.
                if (!file.ErrorNotificationSent)
                {
                    try
                    {
                        EmailHelper.SendProcessStatusEmail(environment, $"file {file.OriginalFilename} failed", e.Message);
                        file.ErrorNotificationSent = true;
                    }
                    catch (Exception mailError)
                    {
                        Log.Error(mailError, "Unable to send the process status e-mail");
                    }
                }
                SetState(file, ProcessStateType.Failed, session);
            }
        }

        /// <summary>
        /// The parse step: the file's rows read, trimmed, checked and converted; rows that fail are
        /// recorded on the file and left out.
        /// </summary>
        public static IEnumerable<ParsedData> Parse(InputFileInfo fileInfo) =>
            fileInfo.Read().Trim().CheckLine(fileInfo).ConvertToOutputFileRow(fileInfo);

        private static void SetState(ReportFile file, ProcessStateType state, ISession session)
        {
            file.ProcessState = state;
            // Local time of this machine.
            file.ModifiedDate = DateTime.Now;
            file.ModifiedActor = ChangeActor;
            session.Update(file);
            session.Flush();
        }
    }
}
