/*
 * Base for scheduled workers that read one Helios browse view through EServerUtils and hand the
 * raw result to a subclass. The constructor builds the browse parameters once; each DoWork call
 * skips the night hours, then blocks on DoWorkAsync, which logs in and requests the view. On
 * success the result goes to ProcessResult. On failure it logs, may send an email, and returns
 * null, so nothing is processed.
 */
using EServer.Utils;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios;

public abstract class HeliosBaseImporter : IOrderWorker
{
    private static readonly ILogger Log = Serilog.Log.ForContext<HeliosBaseImporter>();
    protected readonly EServerUtils ESu;
    protected JObject? _browseParams;
    private readonly string _viewName;

    protected HeliosBaseImporter(EServerUtils eSU, int intervalInMinutes, string viewName)
    {
        ESu = eSU;
        _viewName = viewName;
        IntervalInMinutes = intervalInMinutes;
        // Must run after ESu is assigned, because ConstructBrowseParameters calls into ESu.
        _browseParams = ConstructBrowseParameters(viewName);
    }

    protected abstract void ProcessResult(JObject hResult);

    protected JObject ConstructBrowseParameters(string viewName)
    {
        // SelectedRows is empty and MaxPocet is fixed at 100000, so at most that many rows come
        // back per call.
        return ESu.GetBrowseParams(new()
        {
            { "BrowseName", viewName }, { "SelectedRows", "" }, { "MaxPocet", "100000" }
        });
    }

    protected async Task<JObject?> DoWorkAsync(bool login = true, bool logout = true)
    {
        if (login)
        {
            if (!await ESu.Login())
            {
                Log.Error("Login do Heliosu se nezdaril.");
                return null;
            }
        }

        try
        {
            var emptyParam = new JArray();
            // The same browse parameters are reused on every run, so each run re-reads the whole
            // view.
            var (hResult, hErrorStatus) = await ESu.HReturnResult("GetBrowse", _browseParams!, emptyParam);
            
            if (hErrorStatus != ErrorStatus.OK)
            {
                Log.Error(ESu.HErrorString(hErrorStatus) + ": " + ESu.HErrorMessage(hResult!));
                SendEmailNotification(ESu.HErrorString(hErrorStatus) + ": " + ESu.HErrorMessage(hResult!));
                return null;
            }
            return hResult;
        }
        catch (Exception e)
        {
            Log.Error(e, "Import upadl {heliosView}", _viewName);
            // Exceptions send an email with an empty message, so only the import name reaches the
            // mail.
            SendEmailNotification();
        }

        return null;
    }

    private void SendEmailNotification(string errorMessage = "")
    {
        // These messages are still logged by the caller but send no email.
        if (errorMessage.Contains("Connection Closed Gracefully"))
        {
            return;
        }
        // ImportName is appended with no separator and must be set by the owner before a failure
        // occurs.
        var text = "Import z Heliosu se nezdařil:" + ImportName;
        ESu.SendEmailNotification(text, errorMessage);
    }

    public string ImportName { get; set; } = null!;
    public int IntervalInMinutes { get; }

    [Spring.Transaction.Interceptor.Transaction]
    public virtual IEnumerable<TransferOrderDto?> DoWork()
    {
        int hour = DateTime.Now.Hour;

        // Skips 00:00 through 04:59 local time; at 05:00 the hour is 5 and the import runs.
        if (hour >= 0 && hour <= 4)
        {
            Log.Information("V noci spim.");
            return Enumerable.Empty<TransferOrderDto>();
        }

        Task<JObject?> t = DoWorkAsync();
        // Blocks the calling thread until the login and browse calls finish.
        var hResult = t.Result;

        if (hResult != null)
        {
            ProcessResult(hResult);
        }

        // Always empty: the subclass's ProcessResult does the work, and no orders are passed on.
        return Enumerable.Empty<TransferOrderDto>();
    }
}
