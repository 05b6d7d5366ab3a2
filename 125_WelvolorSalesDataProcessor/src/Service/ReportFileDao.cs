/*
 * Stores and queries uploaded distributor report files and the rows parsed from them, through one
 * injected NHibernate session plus raw SQL and, for bulk loads, a separate ADO.NET connection.
 * UpdateAsync registers or replaces an upload and leaves it Uploaded, and GetAvaliableFiles then
 * hands such files out for processing. Parsed rows are written by SaveParsedNHibernate or
 * SaveParsedSales, and UpdateStatistics then recounts them onto the file. MarkForReset flags files
 * as Resetting, and ResetFilesAsync deletes their parsed rows. The remaining methods build reports
 * over the same tables, such as missing or failed branches, error lists and export totals.
 */
using System.Linq;
using System.Linq.Expressions;
using PRIVONOR.Configuration;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Service.Mapping;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Type;
using Serilog;
using ErrorRowResult = Welvolor.SalesDataProcessor.Domain.Dto.ErrorRowResult;


namespace Welvolor.SalesDataProcessor.Service;

/// <summary>
/// Every instance method works through the one session passed in, and the transactions it opens on
/// that session also cover the helper calls made inside them.
/// </summary>
public class ReportFileDao
{
    /// <summary>
    /// Shared by all instance methods. UpdateAsync, DeleteAsync and the private ResetFilesAsync
    /// begin transactions on it, and ClearParsed, UpdateInstitutions and UpdateProducts run inside
    /// those transactions on this session.
    /// </summary>
    private readonly ISession _session;

    /// <summary>
    /// Static so that the static SaveParsedSales can log through the same class-tagged logger.
    /// </summary>
    static readonly ILogger Log = Serilog.Log.ForContext<ReportFileDao>();
    
    public ReportFileDao(ISession session)
    {
        _session = session;
    }

    /// <summary>
    /// The query is deferred and runs only when the caller enumerates it, so the session must still
    /// be open at that point.
    /// </summary>
    public IQueryable<ReportFile> GetAvaliableFiles()
    {
        // Only Uploaded Sales, Stock and Discount files are returned, oldest sale date first,
        // so waiting files are processed in date order.
        var q = from f in _session.Query<ReportFile>()
            where f.ProcessState == ProcessStateType.Uploaded
                  && (f.FileType == TypeOfFile.Sales || f.FileType == TypeOfFile.Stock || f.FileType == TypeOfFile.Discount)
            orderby f.DateOfSale, f.DistributorBranch.Distributor
            select f;

        return q;
    }

    
    /// <summary>
    /// Table names are pasted into SQL text by both delete methods, so each entry must be a literal
    /// table name that has a ReportFileId column.
    /// </summary>
    private static readonly string[] ParsedTables =
    {
        "ParsedData",
        "ParsedStock",
        "ParsedDiscount",
        "ParseDataLog"
    };


    /// <summary>
    /// Delete parsed data of all files that are not succesful
    /// </summary>
    private async  Task ClearResetingParsedAsync(CancellationToken cancellationToken)
    {

        // One delete statement runs per table, each with a 1200-second timeout. The join keeps
        // rows whose file is Uploaded or Successful, or in any other state not listed.
        foreach (var table in ParsedTables)
        {
            var q = $"delete {table} from ReportFile f " +
                    $"where f.ReportFileId = {table}.ReportFileId " +
                    "and f.ProcessState in ('Failed', 'MissingPairing', 'Resetting', 'Processing')";

            var sq = _session
                .CreateSQLQuery(q)
                .SetTimeout(1200);

            await sq.ExecuteUpdateAsync(cancellationToken);
        }
    }
    
    /// <summary>
    /// Deletes every parsed row and log row of one file from all four tables. TABLOCKX takes an
    /// exclusive lock on the whole table for each delete. UpdateAsync and DeleteAsync call it
    /// inside their own transaction.
    /// </summary>
    public void ClearParsed(int fileId)
    {
        foreach (var table in ParsedTables)
        {
            _session
                .CreateSQLQuery($"delete {table} with (TABLOCKX) where ReportFileId = :fileId")
                .SetParameter("fileId", fileId)
                .SetTimeout(1200)
                .ExecuteUpdate();
        }
    }

    /// <summary>
    /// Both bounds are inclusive. Distinct leaves at most one entry per branch name, for example
    /// "North - failed", however many of its files did not succeed.
    /// </summary>
    public Task<List<string>> GetFailedBranchesAsync(DateTime from, DateTime to, CancellationToken cancellationToken)
    {
        // Any Sales file in the range that is not Successful counts, including one that is only
        // Uploaded or Processing.
        return _session.Query<ReportFile>()
            .Where(f => f.DateOfSale >= from
                        && f.DateOfSale <= to
                        && f.FileType == TypeOfFile.Sales
                        && f.ProcessState != ProcessStateType.Successful)
            .Select(f => f.DistributorBranch.Name + " - failed")
            .Distinct()
            .ToListAsync(cancellationToken);
    }
    
    /// <summary>
    /// Returns the names of branches that have no Sales file dated within the inclusive range,
    /// using three queries.
    /// </summary>
    public async Task<IEnumerable<string>>  GetMissingFilesAsync(DateTime dateFrom, DateTime dateTo, CancellationToken cancellationToken)
    {
        var existingBranches = await _session.Query<ReportFile>()
            .Where(f => f.DateOfSale >= dateFrom
                        && f.DateOfSale <= dateTo
                        && f.FileType == TypeOfFile.Sales)
            .Select(f => f.DistributorBranch.Id)
            .Distinct()
            .ToListAsync(cancellationToken);
        
        var allBranches = 
            await _session.Query<DistributorBranch>()
            .Select(b => b.Id)
            .ToListAsync(cancellationToken);
        
        // Branches with any Sales file in the range are removed. The rest are then looked up by id
        // to return their names.
        allBranches.RemoveAll(existingBranches.Contains);
        return await _session.Query<DistributorBranch>().Where(b => allBranches.Contains(b.Id)).Select(b => b.Name)
            .ToListAsync(cancellationToken);
    }
    
    

    /// <summary>
    /// Inserts rows through a stateless session with its own transaction, so nothing is tracked or
    /// cached per row.
    /// </summary>
    internal int SaveParsedNHibernate(IEnumerable<ParsedData> parsedData, InputFileInfo fileInfo)
    {
        using var session = _session.StatelessSessionWithOptions().OpenStatelessSession();
        using var transaction = session.BeginTransaction();
        var rowsCopied = 0;
        foreach (var data in parsedData)
        {
            // fileInfo is checked before every insert, so an error recorded at any point stops the
            // loop before the next row.
            if (fileInfo.HasErrors())
            {
                break;
            }

            session.Insert(data);
            rowsCopied++;
        }
        // When an error was recorded, the transaction is disposed without a commit, which rolls
        // back every insert. The count returned still includes those rows.
        if (!fileInfo.HasErrors()) transaction.Commit();
        return rowsCopied;

    }

    /// <summary>
    /// Static and independent of the session. It opens its own connection from the "Default"
    /// connection string and bulk-copies into dbo.ParsedData within a transaction on that
    /// connection.
    /// </summary>
    internal static int SaveParsedSales(IEnumerable<ParsedSales> records, InputFileInfo fileInfo)
    {

        using var sqlConnection = new SqlConnection(AppConfiguration.GetConnectionString("Default"));
        sqlConnection.Open();

        // The reader streams the records to SqlBulkCopy. Disposal runs in reverse order of
        // declaration: bulk copy, transaction, reader, then connection.
        using var parsedSalesReader = new ParsedSalesReader(records);
        
        using var transaction = sqlConnection.BeginTransaction();
        
        // Rows are sent to the server 100 at a time. A BulkCopyTimeout of 0 means no time limit,
        // and progress is reported every 1000 rows.
        using var dataBulkCopy = new SqlBulkCopy(
            sqlConnection,
            copyOptions : SqlBulkCopyOptions.Default,
            externalTransaction : transaction)
        {
            DestinationTableName = "dbo.ParsedData",
            BatchSize = 100,
            BulkCopyTimeout = 0,
            NotifyAfter = 1000
        };

        // args.RowsCopied is cumulative, so this logs 1000, 2000 and so on.
        dataBulkCopy.SqlRowsCopied +=  (_, args) => 
            Log.Debug("Inserted {0} rows", args.RowsCopied);
        
        dataBulkCopy.WriteToServer(parsedSalesReader);
        
        // Errors are checked only after the whole write. Without a commit, the disposed
        // transaction rolls back all the batches, but RowsCopied still reports them.
        if (!fileInfo.HasErrors())
            transaction.Commit();
        
        return dataBulkCopy.RowsCopied;

        
    }

    /// <summary>
    /// Recounts RowsProcessed and UnitsProcessed for one file from the parsed table that matches
    /// its type. If the file has no parsed rows, count(*) yields 0 while sum yields NULL, so
    /// UnitsProcessed becomes NULL.
    /// </summary>
    public void UpdateStatistics(ReportFile file)
    {
        string q;
        switch (file.FileType)
        {
            case TypeOfFile.Sales:
                // Units is cast to bigint before summing, because in SQL Server a sum over int
                // stays int and would overflow on large files.
                q = @"update ReportFile
                        set RowsProcessed = f.RowsProcessed,
                            UnitsProcessed = f.UnitsProcessed
                        from
                        (select count(*) RowsProcessed, sum(cast(pd.Units as bigint)) UnitsProcessed
                        from ReportFile f
                        join ParsedData pd on f.ReportFileId = pd.ReportFileId
                        where f.ReportFileId = :fileId) f
                        where ReportFileId = :fileId";

                break;
            case TypeOfFile.Discount:
                q = @"update ReportFile
                        set RowsProcessed = f.RowsProcessed,
                            UnitsProcessed = f.UnitsProcessed
                        from
                        (select count(*) RowsProcessed, sum(pd.Amount) UnitsProcessed
                        from ReportFile f
                        join ParsedDiscount pd on f.ReportFileId = pd.ReportFileId
                        where f.ReportFileId = :fileId) f
                        where ReportFileId = :fileId";

                break;
            case TypeOfFile.Stock:
                q = @"update ReportFile
                        set RowsProcessed = f.RowsProcessed,
                            UnitsProcessed = f.UnitsProcessed
                        from
                        (select count(*) RowsProcessed, sum(pd.Stock) UnitsProcessed
                        from ReportFile f
                        join ParsedStock pd on f.ReportFileId = pd.ReportFileId
                        where f.ReportFileId = :fileId) f
                        where ReportFileId = :fileId";

                break;
            default:
                // Only Sales, Discount and Stock files have parsed rows to count. Other types
                // leave their statistics unchanged.
                Log.Information("Requesting statistics for non data file type: {0}. Skipped", file.FileType.ToString());
                return;
        }

        // Runs on the session with its default command timeout, unlike the 1200-second deletes.
        _session
            .CreateSQLQuery(q)
            .SetParameter("fileId", file.Id)
            .ExecuteUpdate();
    }

    /// <summary>
    /// Returns ids of all files for which we want to calculate (reset) ParsedData
    /// Excludes Track and TrackStock files (the sales and stock files are Sales and Stock, as everywhere else)
    /// </summary>
    /// <param name="dateOfSale">
    /// Reset only since this date
    /// </param>
    /// <param name="states"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<List<int>> GetFilesForResetAsync(
        DateTime? dateOfSale = null,
        List<ProcessStateType>? states = null,
        CancellationToken cancellationToken = default)
    {
        // Track and TrackStock files are never selected.
        var q = _session.Query<ReportFile>()
            .Where(f => f.FileType != TypeOfFile.Track && f.FileType != TypeOfFile.TrackStock);

        // Only the date part of dateOfSale is compared, so any time of day in the argument is
        // ignored.
        if (dateOfSale != null)
            q = q.Where(f => f.DateOfSale >= dateOfSale.Value.Date);

        // A null states list means no filter on state.
        if (states != null)
        {
            q = q.Where(f => states.Contains(f.ProcessState));
        }

        var result = await q.Select(f => f.Id)
            .ToListAsync(cancellationToken);

        // When dateOfSale is null, the log shows the default DateTime.
        Log.Information("Got {0} files for reset since {1:d}", result.Count, dateOfSale.GetValueOrDefault());

        return result;
    }
    
    /// <summary>
    /// Deletes parsed rows for every file in the states listed in ClearResetingParsedAsync. It does
    /// not change any file's state, so files marked by MarkForReset keep Resetting.
    /// </summary>
    public async Task ResetFilesAsync(CancellationToken cancellationToken)
    {
        await ClearResetingParsedAsync(cancellationToken);
    }

    /// <summary>
    /// Cleans up (remove) temp relations (relations not fixed during aggregation)
    /// </summary>
    private async Task RemoveTempRelationsAsync(CancellationToken cancellationToken)
    {
        Log.Information("Deleting SDP temp instituions");
        await _session.CreateSQLQuery("delete from Institution")
            .SetTimeout(1200)
            .ExecuteUpdateAsync(cancellationToken);

        Log.Information("Deleting SDP temp products");
        await _session.CreateSQLQuery("delete from Product")
            .SetTimeout(1200)
            .ExecuteUpdateAsync(cancellationToken);
    }

    /// <summary>
    /// All files are updated in one transaction that commits once at the end. If any step throws,
    /// the using disposes the uncommitted transaction and none of the changes are kept. Loading
    /// ReportFileNoContent leaves the file content unread.
    /// </summary>
    private async Task ResetFilesAsync(List<int> fileIds, ProcessStateType targetState, string modifiedActor,
        CancellationToken cancellationToken)
    {
        using var trn = _session.BeginTransaction();
        foreach (var fileId in fileIds)
        {
            var rf = await _session.GetAsync<ReportFileNoContent>(fileId, cancellationToken);
            rf.ProcessState = targetState;
            rf.UnitsProcessed = 0;
            rf.RowsProcessed = 0;
            rf.ModifiedDate = DateTime.Now;
            rf.ModifiedActor = modifiedActor;

            await _session.UpdateAsync(rf, cancellationToken);
        }

        await trn.CommitAsync(cancellationToken);
    }

    /// <summary>
    /// Looks up the ids first and then updates them in one transaction. The time of day in since is
    /// ignored.
    /// </summary>
    public async Task MarkForReset(DateTime since, CancellationToken cancellationToken)
    {
        var rfIds = await GetFilesForResetAsync(since, cancellationToken: cancellationToken);
        // Marks every file from the given date on, of any state and any type but Track and TrackStock, as
        // Resetting. ClearResetingParsedAsync later removes their parsed rows.
        await ResetFilesAsync(rfIds, ProcessStateType.Resetting, "AT_resetAll", cancellationToken);
    }

    /// <summary>
    /// Unfiltered and deferred. Callers compose their own filters and run the query themselves.
    /// </summary>
    public IQueryable<ReportFile> List()
    {
        return _session.Query<ReportFile>();
    }

    /// <summary>
    /// Matches a file only when both its first and last sale dates equal the arguments exactly.
    /// </summary>
    public IQueryable<ReportFile> List(DateTime dateOfSale, DateTime lastDateOfSale)
    {
        return List().Where(f =>
            f.DateOfSale == dateOfSale
            && f.LastDateOfSale == lastDateOfSale);
    }

    /// <summary>
    /// Returns files whose [DateOfSale, LastDateOfSale] span overlaps [from, to]. For example, with
    /// from on day 5 and to on day 10, a file for days 1 to 5 is included and a file for days 11 to
    /// 12 is not. Unknown for the type or the state means that filter is skipped.
    /// </summary>
    public async Task<List<ReportFile>> ListAsync(DateTime from, DateTime to, TypeOfFile fileType, ProcessStateType state, CancellationToken cancellationToken)
    {
        var q = _session
            .Query<ReportFile>()
            .Fetch(f => f.DistributorBranch)
            .ThenFetch(b => b.Distributor)
            .Where(f => f.LastDateOfSale >= from.Date && f.DateOfSale <= to.Date);

        if (fileType != TypeOfFile.Unknown)
        {
            q = q.Where(f => f.FileType == fileType);
        }

        if (state != ProcessStateType.Unknown)
        {
            q = q.Where(f => f.ProcessState == state);
        }

        // The projection leaves Content out, so the file blobs are not loaded, and it turns null
        // counters into 0.
        var rawFilesNoContents = await q
            .Select(r => new ReportFile()
            {
                Id = r.Id,
                OriginalFilename = r.OriginalFilename,
                DistributorBranch = r.DistributorBranch,
                ProcessState = r.ProcessState,
                DateOfSale = r.DateOfSale,
                CreatedDate = r.CreatedDate,
                ModifiedDate = r.ModifiedDate,
                ModifiedActor = r.ModifiedActor,
                FileType = r.FileType,
                LastDateOfSale = r.LastDateOfSale,
                RowsProcessed = r.RowsProcessed ?? 0,
                UnitsProcessed = r.UnitsProcessed ?? 0L
            })
            .ToListAsync(cancellationToken);

        // With no files, the query returns an empty list and skips the three sum queries.
        if (!rawFilesNoContents.Any()) return new();
        var x = rawFilesNoContents.GroupBy(f => f.FileType);
        // The file ids are grouped by type, so each parsed table is queried only for files of its
        // own type.
        var rawIds = x.ToDictionary(g => g.Key,
            g => g.Select(f => f.Id).ToList());

        // A file id belongs to only one type group, so each Add below gets a key not already
        // present.
        var rawStockSums = new Dictionary<int, long>(); //per report file
        
        if (rawIds.ContainsKey(TypeOfFile.Sales))
        {
            var ids = rawIds[TypeOfFile.Sales];
            // Sums Units per file. Files with no qualifying rows get no entry, and their
            // UnitsForExport is left unset.
            var summs = await _session
                .Query<ParsedSales>()
                .Where(d => ids.Contains(d.ReportFile.Id) && d.PharmacyVdl > 0 // exclude unmappable vdl
                            && d.DalnetixProductId != 999999 //exclude unmappable products

                )
                .GroupBy(d => d.ReportFile.Id)
                .Select(g => new { RepFileId = g.Key, Sum = g.Sum(d => d.Units) })
                .ToListAsync(cancellationToken);

            foreach (var i in summs)
            {
                rawStockSums.Add(i.RepFileId, i.Sum);
            }
        }

        if (rawIds.ContainsKey(TypeOfFile.Discount))
        {
            var ids = rawIds[TypeOfFile.Discount];
            var summs = await _session
                .Query<ParsedDiscount>()
                .Where(d => ids.Contains(d.ReportFile.Id) && d.PharmacyVdl > 0 // exclude unmappable vdl
                            && d.DalnetixProductId != 999999) //exclude unmappable products
                .GroupBy(d => d.ReportFile.Id)
                .Select(g => new { RepFileId = g.Key, Sum = g.Sum(d => d.Amount) })
                .ToListAsync(cancellationToken);

            foreach (var i in summs)
            {
                rawStockSums.Add(i.RepFileId, i.Sum);
            }
        }

        if (rawIds.ContainsKey(TypeOfFile.Stock))
        {
            var ids = rawIds[TypeOfFile.Stock];
            // Unlike Sales and Discount, Stock rows are not filtered on PharmacyVdl, and a null
            // Stock counts as 0.
            var summs = await _session
                .Query<ParsedStock>()
                .Where(d => ids.Contains(d.ReportFile.Id)
                            && d.DalnetixProductId != 999999) //exclude unmappable products
                .GroupBy(d => d.ReportFile.Id)
                .Select(g => new { RepFileId = g.Key, Sum = g.Sum(d => d.Stock ?? 0) })
                .ToListAsync(cancellationToken);

            foreach (var i in summs)
            {
                rawStockSums.Add(i.RepFileId, i.Sum);
            }
        }

        foreach (var rf in rawFilesNoContents)
        {
            rf.Content = null;
            if (rawStockSums.ContainsKey(rf.Id))
            {
                rf.UnitsForExport = rawStockSums[rf.Id];
            }
        }

        return rawFilesNoContents;
    }

    /// <summary>
    /// Merges the file's logged parse errors with generated messages for the temporary products and
    /// institutions that its parsed rows still reference.
    /// </summary>
    public async Task<IList<ErrorRowResult>> ErrorList(int reportFileId, CancellationToken cancellationToken)
    {
        var errorRows = await _session.Query<ParseDataLog>()
            .Where(l => l.ReportFile.Id == reportFileId)
            .Select(e => new ErrorRowResult
            {
                Message = e.Message,
                RawData = e.RowData
            })
            .ToListAsync(cancellationToken);
        

        var productNotFound = await _session.Query<ParsedSales>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        &&  d.TempProduct != null)
            .Select(p => new {p.TempProduct.Code, p.TempProduct.Name})
            .Distinct()
            .ToListAsync(cancellationToken);

        // Union removes duplicates across the three tables. Anonymous types compare by value, so a
        // product code and name seen in both Sales and Stock appear once.
        productNotFound = productNotFound.Union(await _session.Query<ParsedStock>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        &&  d.TempProduct != null)
            .Select(p => new {p.TempProduct.Code, p.TempProduct.Name})
            .Distinct()
            .ToListAsync(cancellationToken)).ToList();
        
        productNotFound = productNotFound.Union(await _session.Query<ParsedDiscount>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        &&  d.TempProduct != null)
            .Select(p => new {p.TempProduct.Code, p.TempProduct.Name})
            .Distinct()
            .ToListAsync(cancellationToken)).ToList();
        
        // Example: Code "P1" and Name "Tab" give "Missing product code 'P1': Tab".
        var productErrors = productNotFound.Select(p => $"Missing product code '{p.Code}': {p.Name}").ToList();
        
        var institutionsNotFound = await _session.Query<ParsedSales>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        &&  d.TempInstitution != null)
            .Select(i => new { i.TempInstitution.Code,  i.TempInstitution.Name, i.TempInstitution.Street, i.TempInstitution.ZipCode, i.TempInstitution.City, i.TempInstitution.Ico })
            .Distinct()
            .ToListAsync(cancellationToken);
        
        institutionsNotFound = institutionsNotFound.Union(await _session.Query<ParsedStock>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        &&  d.TempInstitution != null)
            .Select(i => new { i.TempInstitution.Code,  i.TempInstitution.Name, i.TempInstitution.Street, i.TempInstitution.ZipCode, i.TempInstitution.City, i.TempInstitution.Ico })
            .Distinct()
            .ToListAsync(cancellationToken)).ToList();
        
        institutionsNotFound = institutionsNotFound.Union(await _session.Query<ParsedDiscount>()
            .Where(d => d.ReportFile.Id == reportFileId 
                        && d.TempInstitution != null)
            .Select(i => new { i.TempInstitution.Code,  i.TempInstitution.Name, i.TempInstitution.Street, i.TempInstitution.ZipCode, i.TempInstitution.City, i.TempInstitution.Ico })
            .Distinct()
            .ToListAsync(cancellationToken)).ToList();
        
        var institutionErrors = institutionsNotFound.Select(i => $"Missing institution code '{i.Code}': {i.Name}, {i.Street}, {i.ZipCode} {i.City}, IČ: {i.Ico}").ToList();
        
        // The Union of the message strings removes identical text again. These added entries carry
        // only Message, so their RawData stays null.
        errorRows.AddRange(productErrors.Union(institutionErrors).Select(e => new ErrorRowResult {Message = e}));
        
        return errorRows;
    }

    /// <summary>
    /// HQL bulk updates move every ParsedSales and ParsedDiscount row from dieVdl to liveVdl, each
    /// with a 60-second timeout. ParsedStock rows are not changed. The two statements are separate
    /// and this method opens no transaction.
    /// </summary>
    public void UpdateParsedVdl(int liveVdl, int dieVdl)
    {
        _session.CreateQuery(
            "update ParsedSales\r\n                    set PharmacyVdl = :liveVdl\r\n                    where PharmacyVdl = :dieVdl")
            .SetParameter("liveVdl", liveVdl)
            .SetParameter("dieVdl", dieVdl)
            .SetTimeout(60)
            .ExecuteUpdate();

        _session.CreateQuery("update ParsedDiscount\r\n                    set PharmacyVdl = :liveVdl\r\n                    where PharmacyVdl = :dieVdl")
            .SetParameter("liveVdl", liveVdl)
            .SetParameter("dieVdl", dieVdl)
            .SetTimeout(60)
            .ExecuteUpdate();
    }

    public byte[] GetContent(ReportFile file)
    {
        // Reads through the session's own connection, which must be a SqlConnection.
        var connection = (SqlConnection) _session.Connection;
        return GetContent(file, connection);
    }
    
    /// <summary>
    /// Reads only the Content column with a plain ADO command. ExecuteScalar returns null when no
    /// row has that id.
    /// </summary>
    internal static byte[]? GetContent(ReportFile file, SqlConnection connection)
    {
        using var contentReadCmd = new SqlCommand("select Content from ReportFile where ReportFileId = @fileId", connection);
        contentReadCmd.Parameters.AddWithValue("@fileId", file.Id);
        return (byte[]?) contentReadCmd.ExecuteScalar();
    }
    
    /// <summary>
    /// For each day of the period, finds the longest span, in whole days between first and last
    /// sale date, of any Sales file covering that day, and groups the days by that length.
    /// </summary>
    public async Task<Dictionary<int, List<DateTime>>> GetMaxPeriodLengthsAsync(Period period, CancellationToken cancellationToken)
    {
        // Only the distinct first and last dates of overlapping Sales files are loaded, and the
        // scan below runs in memory.
        var ranges = await _session.Query<ReportFile>().Where(f => f.LastDateOfSale >= period.DateFrom && f.DateOfSale <= period.DateTo && f.FileType == TypeOfFile.Sales).Select(f => new { f.DateOfSale, f.LastDateOfSale }).Distinct().ToListAsync(cancellationToken);


        var result = new Dictionary<int, List<DateTime>>();
        // Example: days 1 to 3, with file A covering day 1 only (length 0) and file B covering
        // days 2 to 8 (length 6), gives {0: [day 1], 6: [day 2, day 3]}.
        if (!ranges.Any()) return result;
        var date = period.DateFrom;
        while (date <= period.DateTo)
        {
            // A nullable Max returns null when no file covers the day, so such days are grouped
            // under 0.
            var max = ranges.Where(r => r.DateOfSale <= date && r.LastDateOfSale >= date)
                .Max(r => (int?)(int)r.LastDateOfSale.Subtract(r.DateOfSale).TotalDays)
                .GetValueOrDefault();
            
            
            if (!result.ContainsKey(max))
            {
                result.Add(max, new List<DateTime>());
            }
            result[max].Add(date);
            // DateTo is included, and AddDays keeps any time of day carried by DateFrom.
            date = date.AddDays(1);
        }
        
        return result;
    }

    /// <summary>
    /// Uses the same overlap test as ListAsync but without truncating to dates. Each file that did
    /// not succeed yields one date and filename pair, and duplicates are kept.
    /// </summary>
    public async Task<List<KeyValuePair<DateTime, string>>> ListNotSuccessFilesAsync(Period period, TypeOfFile fileType, CancellationToken cancellationToken)
    {
        var files = await _session
            .Query<ReportFile>()
            .Where(f => f.LastDateOfSale >= period.DateFrom
                        && f.DateOfSale <= period.DateTo
                        && f.FileType == fileType
                        && f.ProcessState != ProcessStateType.Successful
            )
            .Select(f => new { f.DateOfSale, f.OriginalFilename })
            .ToListAsync(cancellationToken);

        return files.Select(f => new KeyValuePair<DateTime, string>(f.DateOfSale, f.OriginalFilename)).ToList();
    }


    /// <summary>
    /// Matches on branch, type and both exact dates. With no ordering, which match is returned is
    /// not fixed when several exist, and null is returned when there are none.
    /// </summary>
    public Task<ReportFile?> GetExistingFile(DistributorBranch branch, DateTime dateOfSale, TypeOfFile typeOfFile,
        DateTime lastDateOfSale, CancellationToken cancellationToken)
    {
        return _session
            .Query<ReportFile>()
            .FirstOrDefaultAsync(
                f => f.DistributorBranch == branch && f.DateOfSale == dateOfSale && f.FileType == typeOfFile
                                                   && f.LastDateOfSale == lastDateOfSale, cancellationToken);
    }
    
    public async Task UpdateAsync(DateTime dateOfSale, string filename, byte[] content, TypeOfFile typeOfFile,
        DateTime lastDateOfSale, DistributorBranch branch, string changeUser, CancellationToken cancellationToken)
    {
        // When the branch's provider class yields a converter, the converter decides which
        // existing file the upload replaces; otherwise the default lookup below is used.
        var converter =
            InputFileConverterProvider.Create(branch.ProviderClass, null, null, this);

        using var trn = _session.BeginTransaction();
        try
        {
            var file = converter == null
                ? await GetExistingFile(branch, dateOfSale, typeOfFile, lastDateOfSale, cancellationToken)
                : await converter.GetExistingFile(dateOfSale, filename, content, typeOfFile, lastDateOfSale, branch,
                    cancellationToken);

            if (file == null)
            {
                file = new ReportFile
                {
                    DateOfSale = dateOfSale,
                    LastDateOfSale = lastDateOfSale,
                    FileType = typeOfFile,
                    DistributorBranch = branch,
                    CreatedActor = changeUser,
                    CreatedDate = DateTime.Now
                };
            }
            else if (typeOfFile == TypeOfFile.Sales || typeOfFile == TypeOfFile.Discount ||
                     typeOfFile == TypeOfFile.Stock)
            {
                // ClearParsed runs first, so when the two reassignment steps search for parsed
                // rows, the rows of this file are already gone and only other files can take over
                // its temporary records.
                ClearParsed(file.Id);
                UpdateInstitutions(file.Id);
                UpdateProducts(file.Id);
            }
            // Resetting the state to Uploaded makes Sales, Stock and Discount files available
            // again through GetAvaliableFiles.
            file.ErrorNotificationSent = false;
            file.OriginalFilename = filename;
            file.ProcessState = ProcessStateType.Uploaded;
            file.ModifiedActor = changeUser;
            file.ModifiedDate = DateTime.Now;
            file.Content = content;

            await _session.SaveOrUpdateAsync(file, cancellationToken);
            // Runs after SaveOrUpdateAsync, so a new file already has its id. The content
            // parameter is declared as binary with length int.MaxValue.
            await _session.CreateSQLQuery("update ReportFile set Content = :content where ReportFileId = :id")
                .SetParameter("content", content, TypeFactory.GetBinaryType(int.MaxValue))
                .SetParameter("id", file.Id)
                .ExecuteUpdateAsync(cancellationToken);

            await trn.CommitAsync(cancellationToken);
        }
        finally
        {
            trn.Dispose();
        }
    }

    public async Task DeleteAsync(int id, CancellationToken cancellationToken)
    {
        using var trn = _session.BeginTransaction();
        try
        {
            // An unknown id returns early, and the disposed transaction then commits nothing.
            var rf = await _session.GetAsync<ReportFileNoContent>(id, cancellationToken);
            if (rf == null) return;
            // The same order as in UpdateAsync applies: parsed rows are removed, the temporary
            // records are reassigned, and the file row is deleted last.
            ClearParsed(rf.Id);
            UpdateInstitutions(rf.Id);
            UpdateProducts(rf.Id);
            await _session.DeleteAsync(rf, cancellationToken);
            await trn.CommitAsync(cancellationToken);
        }
        finally
        {
            trn.Dispose();
        }
    }

    /// <summary>
    /// Each temporary institution owned by the removed file moves to a parsed row that still
    /// references it, or is deleted if none does. It runs up to three queries per institution.
    /// </summary>
    private void UpdateInstitutions(int fileToRemoveId)
    {
        var tempInstitutions = _session.Query<TempInstitution>().Where(i => i.File.Id == fileToRemoveId).ToList();

        foreach (var institution in tempInstitutions)
        {
            // The search order is Sales by Date, then Discount by Id, then Stock by Date, and the
            // first table with a match wins.
            ParsedData? newFile = _session.Query<ParsedSales>().OrderBy(p => p.Date).FirstOrDefault(p => p.TempInstitution == institution);
            if (newFile == null)
            {
                newFile = _session.Query<ParsedDiscount>().OrderBy(p => p.Id).FirstOrDefault(p => p.TempInstitution == institution);
                if (newFile == null)
                {
                    newFile = _session.Query<ParsedStock>().OrderBy(p => p.Date).FirstOrDefault(p => p.TempInstitution == institution);
                }
            }

            if (newFile == null)
            {
                _session.Delete(institution);
            }
            else
            {
                // The institution takes over the file and sale date of the row that was found.
                institution.File = newFile.ReportFile;
                institution.DateOfSale = newFile.Date;
                _session.Save(institution);
            }
        }
    }

    /// <summary>
    /// Works like UpdateInstitutions, except that Discount rows are ordered by their file's
    /// DateOfSale instead of by Id.
    /// </summary>
    private void UpdateProducts(int fileToRemoveId)
    {
        var tempProducts = _session.Query<TempProduct>().Where(p => p.File.Id == fileToRemoveId).ToList();

        foreach (var product in tempProducts)
        {
            ParsedData? parsedData = _session.Query<ParsedSales>().OrderBy(p => p.Date).FirstOrDefault(p => p.TempProduct == product);
            if (parsedData == null)
            {
                parsedData = _session.Query<ParsedDiscount>().OrderBy(p => p.ReportFile.DateOfSale).FirstOrDefault(p => p.TempProduct == product);
                if (parsedData == null)
                {
                    parsedData = _session.Query<ParsedStock>().OrderBy(p => p.Date).FirstOrDefault(p => p.TempProduct == product);
                }
            }

            if (parsedData == null)
            {
                _session.Delete(product);
            }
            else
            {
                product.File = parsedData.ReportFile;
                product.DateOfSale = parsedData.Date;
                _session.Save(product);
            }
        }
    }
}
