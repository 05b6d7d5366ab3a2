/*
 * Exec runs one synchronization in three phases on a single MobileProxy. UploadPending sends the
 * local changes, the GetReadyPackages call lists what the server holds for this client, and each
 * package's parts are fetched and passed to ApplyPart before SetPackageStatus reports the package.
 * An exception in any phase ends the run early, with the exception kept in ProxyException. A
 * statement that fails inside a part only marks the run Failed at the end. Progress is shared
 * across the phases: UploadPending fills 0 to 20 and the applied parts fill 20 to 100.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using dalnetix.Client.Presentation.Synchronization.Tasks;
using Microsoft.Data.SqlClient;
using PRIVONOR.Core.Query;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Communication.Messages.Server.Web.Synchronizer;
using TelsaVio.Communication.Synchronization;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Communication.Messages.Package;
using welvolor.dalnetix.Communication.Messages.Sync;
using Welvolor.Dalnetix.Common;
using Welvolor.Helper.Compression;
using Serilog;
using TaskStatus = dalnetix.Client.Presentation.Synchronization.Tasks.TaskStatus;

namespace welvolor.dalnetix.Client.Win.App.Presentation.Synchronization.Tasks;

/// <summary>
/// Synchronizes the client's local database with the server through the synchronizer
/// (SyncViewModel.SynchronizerUrl, the mobile web): uploads the items changed here, then asks
/// for the packages ready for this client, downloads their parts, runs their scripts on the
/// local database and confirms each package with its statement and failure counts.
/// </summary>
public class DataSyncTask : BaseTask
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DataSyncTask>();

    /// <summary>
    /// System info key of the last applied package (read by the shell's sync status).
    /// </summary>
    public const string LastProcessedSyncKey = "LAST_PROCESSED_SYNC";

    /// <summary>
    /// Largest upload chunk (bytes of zipped data) sent in one SubmitDataQuery.
    /// </summary>
    private const int ChunkSize = 512 * 1024;

    public override TaskType TaskType => TaskType.DataSync;

    public override string Name => SharedStringsHelper.Text("syncDataSynchronization", "Data synchronization");

    protected override async Task Exec()
    {
        var session = AppSession.Instance;
        Guid clientId = session.SystemInfo.Values.ClientId;
        // The impersonated user's id goes with each server query and is null when the session is
        // not impersonating; the upload session is started for DataOwnerUser in either case.
        Guid? impersonatedUserId = session.IsImpersonating ? session.DataOwnerUser.Values.Id : null;

        MobileProxy proxy;
        try
        {
            proxy = await MobileProxy.Create().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Without a proxy nothing can be sent or fetched, so the task stops before it touches
            // local data.
            ProxyException = ex;
            return;
        }

        // 1. upload (0-20 %)
        StatusMessage = SharedStringsHelper.Text("syncUploading", "Sending changes");
        try
        {
            await UploadPending(proxy, session.DataOwnerUser.Values, impersonatedUserId).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // An upload failure ends the run here, so no package is fetched or applied in that
            // run.
            ProxyException = ex;
            return;
        }

        Progress = 20;

        // 2. ready packages
        StatusMessage = SharedStringsHelper.Text("syncCheckingPackages", "Checking packages");
        ClientPackagesStatBO stat;
        try
        {
            stat = await proxy.CallRestServiceAsync<ClientPackagesStatBO>("Sync/GetReadyPackages", new GetReadyPackagesQuery
            {
                ClientId = clientId,
                ClientDbVersion = session.SystemInfo.Values.DataVersion,
                ImpersonatedUserId = impersonatedUserId
            }).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ProxyException = ex;
            return;
        }

        // A null answer is handled like disabled synchronization: the task ends as Skipped and
        // progress stays at 20.
        if (stat == null || stat.SyncDisabled)
        {
            Log.Information("Synchronization is disabled for client {ClientId}", clientId);
            Status = TaskStatus.Skipped;
            return;
        }

        // Packages are applied in SeqNo order; a null list becomes empty, which leads to the "No
        // new data" message.
        List<PackageBO> packages = (stat.ClientReadyPackages ?? new List<PackageBO>()).OrderBy(p => p.SeqNo).ToList();
        // The total counts parts across all packages and is at least 1, so the progress division
        // below never divides by zero when no package has parts.
        int partsTotal = Math.Max(1, packages.Sum(p => p.Parts?.Count ?? 0));
        int partsDone = 0;
        bool failed = false;

        // 3. download and apply (20-100 %)
        for (int i = 0; i < packages.Count; i++)
        {
            PackageBO package = packages[i];
            StatusMessage = string.Format(SharedStringsHelper.Text("syncPackageOf", "Package {0}/{1}"), i + 1, packages.Count);

            var startTime = DateTime.Now;
            int statements = 0;
            var errors = new List<SyncPackageItemError>();

            try
            {
                foreach (PackagePartBO partHeader in package.Parts ?? new List<PackagePartBO>())
                {
                    PackagePartBO part = await proxy.CallRestServiceAsync<PackagePartBO>("Sync/GetPackagePart", new IdQuery(partHeader.PackagePartID)).ConfigureAwait(false);
                    // If the fetched part is null, the header itself is applied with whatever
                    // PartData it carries; empty data gives an empty result.
                    SqlExecutionResultEx result = ApplyPart(part ?? partHeader);
                    statements += result.StatementCount;
                    // Each failed command becomes one error tagged with the part id, so a part
                    // with three failing statements adds three entries.
                    errors.AddRange((result.CommandResults ?? Array.Empty<SqlCommandResult>())
                                    .Where(r => !r.Successful)
                                    .Select(r => new SyncPackageItemError { Id = partHeader.PackagePartID, Err = r.ErrorMessage }));

                    partsDone++;
                    // Integer progress: with 8 parts in total, after the 3rd part it is 20 + 240 /
                    // 8 = 50.
                    Progress = (byte)(20 + 80 * partsDone / partsTotal);
                }

                // The package is reported twice: first Downloaded with no end time, then confirmed
                // with the errors and the counts.
                await SetPackageStatus(proxy, clientId, package.Id, PackageBO.Statuses.Downloaded, startTime, null, null, null).ConfigureAwait(false);

                // Any failed statement gives ConfirmedWithError; the package is still confirmed
                // and the loop moves on to the next one.
                PackageBO.Statuses confirmed = errors.Count == 0 ? PackageBO.Statuses.Confirmed : PackageBO.Statuses.ConfirmedWithError;
                await SetPackageStatus(proxy, clientId, package.Id, confirmed, startTime, errors, statements, errors.Count).ConfigureAwait(false);

                if (errors.Count > 0)
                {
                    Log.Warning("Package {PackageId} applied with {Failures} failed statements of {Statements}", package.Id, errors.Count, statements);
                    failed = true;
                }
            }
            catch (Exception ex)
            {
                // the package stays ready on the server and is sent again by the next sync
                Log.Error(ex, "Applying package {PackageId} failed", package.Id);
                // An exception while fetching, applying or reporting abandons the remaining
                // packages; packages already handled keep their stamp.
                ProxyException = ex;
                return;
            }

            // The stamp is written after each package that got through both status calls,
            // including packages with failed statements.
            SystemInfoDO.Instance.UpdateKeyValue(LastProcessedSyncKey, DateTime.Now);
        }

        Progress = 100;
        StatusMessage = packages.Count == 0
            ? SharedStringsHelper.Text("syncNoNewData", "No new data")
            : string.Format(SharedStringsHelper.Text("syncPackagesApplied", "{0} packages applied"), packages.Count);

        // The status message has already been set to the applied count; failed statements only add
        // the error message and turn the finished task into Failed.
        if (failed)
        {
            ErrorMessage = SharedStringsHelper.Text("syncPackagesWithErrors", "Some data could not be applied");
            Status = TaskStatus.Failed;
        }
    }

    /// <summary>
    /// Runs the part's script (zipped or plain text) on the local database in one transaction.
    /// </summary>
    private static SqlExecutionResultEx ApplyPart(PackagePartBO part)
    {
        if (part.PartData == null || part.PartData.Length == 0)
        {
            return new SqlExecutionResultEx();
        }

        // The data is checked for the GZip format, so both zipped parts and plain UTF-8 parts are
        // accepted.
        string script = GZipHelper.IsGZip(part.PartData)
            ? GZipHelper.DecompressString(part.PartData)
            : Encoding.UTF8.GetString(part.PartData);

        using var connection = new SqlConnection(SqlConnector.ConnectionString);
        // With StopOnError false, the rest of the script still runs after a failing statement, and
        // the failures come back in CommandResults for Exec to report.
        var executor = new SqlCommandExecutorEx(SqlExecutionMethodEnum.ExecuteNonQuery)
        {
            Connection = connection,
            StopOnError = false,
            CommandTimeout = 3600
        };

        return executor.Execute(script);
    }

    private static Task<bool> SetPackageStatus(MobileProxy proxy, Guid clientId, Guid packageId, PackageBO.Statuses status, DateTime startTime,
                                              List<SyncPackageItemError> errors, int? statements, int? failures)
    {
        // EndTime stays null for the Downloaded report and is set to the current time for the
        // confirmation.
        return proxy.CallRestServiceAsync<bool>("Sync/SetPackageStatus", new SetPackageStatusQuery
        {
            ClientId = clientId,
            PackageId = packageId,
            Status = status,
            Errors = errors,
            StartTime = startTime,
            EndTime = status == PackageBO.Statuses.Downloaded ? null : DateTime.Now,
            StatementCount = statements,
            FailureCount = failures
        });
    }

    /// <summary>
    /// Sends the items changed on this client (the sync items up to the current max sync id,
    /// one entity type after another) in a send session, each type as zipped DataSet XML in
    /// chunks of one SyncId.
    /// </summary>
    private async Task UploadPending(MobileProxy proxy, UserVO owner, Guid? impersonatedUserId)
    {
        // Alongside the highest sync item id, the entity types that have changes come back through
        // usedBeTypes; the id bounds what PrepareClientData takes for each type.
        int maxSyncId = SyncSessionDetailDO.Instance.GetMaxSyncItemId(out List<int> usedBeTypes);
        // When there is nothing to send, no send session is started.
        if (usedBeTypes == null || usedBeTypes.Count == 0)
        {
            Log.Information("No local changes to send");
            return;
        }

        var syncSession = new SyncSessionBO();
        syncSession.StartSend(owner);

        for (int i = 0; i < usedBeTypes.Count; i++)
        {
            // A type with no value object is skipped, and its changes stay unsent.
            BaseVO vo = SyncSessionDO.Instance.getValueObject(usedBeTypes[i], Guid.Empty);
            if (vo == null)
            {
                Log.Warning("No value object for BeType {BeType}, its changes are not sent", usedBeTypes[i]);
                continue;
            }

            // A null detail means nothing is sent for that type, but progress still advances.
            SyncSessionDetailVO detail = syncSession.PrepareClientData(vo, maxSyncId);
            if (detail != null)
            {
                byte[] data;
                using (var writer = new StringWriter())
                {
                    detail.ClientData.WriteXml(writer, XmlWriteMode.WriteSchema);
                    data = GZipHelper.CompressString(writer.ToString());
                }

                // Ceiling division with at least one chunk: 1,200,000 bytes give (1,200,000 +
                // 524,287) / 524,288 = 3 chunks, and empty data still sends one empty chunk.
                int chunkTotal = Math.Max(1, (data.Length + ChunkSize - 1) / ChunkSize);
                // A new SyncId for each type ties that type's chunks together; ChunkNo runs from 1
                // to ChunkTotal.
                Guid syncId = Guid.NewGuid();
                for (int chunk = 0; chunk < chunkTotal; chunk++)
                {
                    int offset = chunk * ChunkSize;
                    // The last chunk takes only the bytes that remain: in the example above,
                    // offset 1,048,576 leaves 151,424.
                    byte[] part = data.Skip(offset).Take(Math.Min(ChunkSize, data.Length - offset)).ToArray();
                    await proxy.CallRestServiceAsync<bool>("Sync/SubmitData", new SubmitDataQuery
                    {
                        BeType = detail.BeTypeNumber.ToString(),
                        ChunkNo = chunk + 1,
                        ChunkTotal = chunkTotal,
                        SyncId = syncId,
                        Data = part,
                        ImpersonatedUserId = impersonatedUserId
                    }).ConfigureAwait(false);
                }

                // The detail is saved as Completed only after all of its chunks were sent; an
                // exception from SubmitData goes up to Exec first, leaving both the detail and the
                // session not completed.
                detail.Status = SyncSessionDetailVO.SyncSessionDetailStatus.Completed;
                syncSession.saveDetail(detail);
            }

            // The upload takes 0 to 20 percent: after the 2nd of 5 types, progress is 20 * 2 / 5 =
            // 8.
            Progress = (byte)(20 * (i + 1) / usedBeTypes.Count);
        }

        syncSession.UpdateStatusCompleted();
    }
}
