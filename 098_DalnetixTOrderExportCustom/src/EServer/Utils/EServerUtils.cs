/*
 * Wraps a JSON-over-HTTP remote method API. Each call is posted as {"_parameters":[parameters,
 * response]} to baseUrl, port, basePath, the session hash and the method name, and
 * result[0].fields.IsError in the reply becomes an ErrorStatus. Login gets the session hash,
 * stores it with its creation time and then switches the database. HReturnResult refuses every
 * other method until that hash is set, and Logout clears it once the shared worker counter falls
 * to zero. The static HttpClient, semaphore and counter are shared by all instances. The remaining
 * helpers read counts, field values and error text from browse or data-set replies and turn them
 * into JArrays, dynamic lists or a DataSet.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Net.Http.Formatting;
using System.Text;
using Welvolor.Notification;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

namespace EServer.Utils;

/// <summary>
/// Before calling Login, set baseUrl, port, username, domain, password and DatabaseName on the
/// instance. HReturnResult returns MissingParameters while baseUrl, port or username is null.
/// </summary>
public class EServerUtils
{
    /// <summary>
    /// Logger that tags every entry with this class as its source context.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<EServerUtils>();
    /// <summary>
    /// Static, so the single slot serializes Login across every instance. Login releases it on the
    /// early return for a live hash and in its finally block on every other path.
    /// </summary>
    private static readonly SemaphoreSlim Semaphore = new(1, 1);
    /// <summary>
    /// Static count of instances, incremented in the constructor and decremented in Logout. Only
    /// the Logout that brings it to zero or below contacts the server.
    /// </summary>
    private static int _workerCount;
    public string baseUrl;
    public string port;
    /// <summary>
    /// Session token taken from result[0].fields.Result of the Login reply and inserted into every
    /// request path. Null means logged out, and HReturnResult then allows only the Login method.
    /// </summary>
    string hash;
    /// <summary>
    /// Set when a hash is obtained; default means none. Login discards a hash older than 30
    /// minutes.
    /// </summary>
    DateTime hashCreationTime;
    public string domain;
    public string username;
    public string password;
    public string pluginSysName;
    /// <summary>
    /// version and versionString form the first key/value pair of every parameter object,
    /// "Version":"1.0" after construction.
    /// </summary>
    public string version;
    public string versionString;
    /// <summary>
    /// Shared by all instances. Responses are decompressed from gzip or deflate by the handler, so
    /// ESPost hands back plain JSON text.
    /// </summary>
    private static readonly HttpClient HttpClient = new HttpClient(new HttpClientHandler
    {
        AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
    });
    /// <summary>
    /// Text of the most recently caught exception, kept until overwritten. Login logs it on
    /// failure, so it can describe an earlier call.
    /// </summary>
    public string lastHttpException;
    public string lastException;
    /// <summary>
    /// Path segment placed between host:port and the session hash in every request URL.
    /// </summary>
    private string basePath;
    /// <summary>
    /// Starts as an empty object in the constructor. The helper methods take parameters named
    /// hResult that hide this field inside their bodies.
    /// </summary>
    public JObject hResult;

    public string DatabaseName { get; set; }

    /// <summary>
    /// GetBrowseParams sends ActualPeriod and ActualOrgUnit as stPeriod and stCenter.
    /// </summary>
    public virtual string ActualPeriod { get; set; }

    public virtual string ActualOrgUnit { get; set; }
    /// <summary>
    /// SendTo, Message, ReplyTo and Sender feed SendEmailNotification. MailSender must be assigned
    /// before that method is called.
    /// </summary>
    public string SendTo { get; set; }
    public string Message { get; set; }
    public string ReplyTo { get; set; }
    public string Sender { get; set; }
    public MailSender MailSender { get; set; }

    /// <summary>
    /// The body is Message, a newline, then errorMessage. Concatenating a null errorMessage adds
    /// nothing, so the body then ends with the newline.
    /// </summary>
    public void SendEmailNotification(string subject, string errorMessage = null)
    {
        var mailMessage = MailSender.BuildMessage(Sender, SendTo, subject, ReplyTo, Message + Environment.NewLine + errorMessage);
        MailSender.SendEmail(mailMessage);
    }

    /// <summary>
    /// The counter is decremented first, and while other instances still hold it above zero the
    /// method returns true without a request and keeps the hash. Example: with three instances, the
    /// first two calls return early and the third posts Logout.
    /// </summary>
    public async Task<bool> Logout()
    {
        Interlocked.Decrement(ref _workerCount);
        if (_workerCount > 0)
            return true;

        var parameters = new JObject();
        var response = new JArray();
        // Only the Version pair is sent.
        parameters = HCreateParameters();
        Tuple<JObject, ErrorStatus> tuple;
        try
        {
            // HReturnResult needs the hash still set to build the URL, so it is cleared only after
            // the call, in finally, even if the call throws.
            tuple = await HReturnResult("Logout", parameters, response);
        }
        finally
        {
            hash = null;
        }

        var result = tuple.Item1;
        var errorStatus = tuple.Item2;
        // The hash is already null here, so a failed Logout still leaves this instance logged out.
        if (errorStatus != ErrorStatus.OK)
        {
            Log.Error("Logout from Helios eServer failed {errorString} and {errorMessage}", HErrorString(errorStatus),
                result);
            return false;
        }

        Log.Information("Logout from Helios eServer succeeded ");
        return true;
    }

    /// <summary>
    /// Releasing a semaphore already at its maximum count of 1 throws SemaphoreFullException. Here
    /// that is logged as a warning instead of propagating.
    /// </summary>
    private static void SemaphoreRelease()
    {
        try
        {
            Semaphore.Release();
        }
        catch (SemaphoreFullException)
        {
            Log.Warning("Too much semaphore releases");
        }
    }

    /// <summary>
    /// Returns true when a valid hash exists or when both Login and ChangeDatabase succeed, and
    /// false when either remote call fails.
    /// </summary>
    public async Task<bool> Login()
    {
        await Semaphore.WaitAsync();

        //kontrola platnosti loginu v helios eserver
        if (hashCreationTime != default)
        {
            var now = DateTime.Now;
            if (now.Subtract(hashCreationTime) > new TimeSpan(0, 30, 0))
            {
                hashCreationTime = default;
                hash = null;
                Log.Information($"Helios login hash je moc stary, zahazuju. UtilId:{_workerCount}");
            }
        }

        //Pokud je již Session (Login hash) platný, tak nemusím Loginovat
        if (!string.IsNullOrEmpty(hash))
        {
            // Next(1, 20) excludes 20, so the pause is 1 to 19 whole seconds. It happens before
            // the release, so other Login callers wait at least that long.
            Thread.Sleep(new Random().Next(1, 20) * 1000);
            SemaphoreRelease();
            return true;
        }

        // Empty array sent as the second element of _parameters for both Login and ChangeDatabase.
        var response = new JArray();

        // Four name/value pairs give an even count of 8 arguments, which HCreateParameters
        // requires. It prepends the Version pair.
        var parameters = HCreateParameters("Domain", domain, "Username", username, "Password",
            password, "PluginSysName", pluginSysName);

        try
        {
            Log.Information("Logging to Helios eServer {baseURL} with {login}. UtilId:{workerCount}",
                baseUrl, username, _workerCount);
            // The hash is null at this point because of the checks above, so HReturnResult does
            // not answer AlreadyLoggedIn.
            var tuple = await HReturnResult("Login", parameters, response);
            var result = tuple.Item1;
            var errorStatus = tuple.Item2;

            if (errorStatus != ErrorStatus.OK)
            {
                Log.Error(
                    "Logging to Helios eServer failed with {errorString} and {errorMessage} and HTTPError:{httpError}",
                    HErrorString(errorStatus), HErrorMessage(result), lastHttpException);
                // Returning inside try still runs the finally block, so the semaphore is released
                // and the hash stays null.
                return false;
            }

            // The hash must be stored before ChangeDatabase, because HReturnResult rejects any
            // method other than Login while the hash is null. If ChangeDatabase then fails, the
            // hash is cleared again, so the next Login starts a fresh session.
            hash = HHash(result);
            hashCreationTime = DateTime.Now;
            Log.Information("Logging to Helios eServer succeeded, hash obtained. UtilId:{workerCount}",
                _workerCount);
            // ChangeDatabase receives the Version pair plus DatabaseName.
            parameters = HCreateParameters("DatabaseName", DatabaseName);
            Log.Information("Changing current DB to {databaseName}", DatabaseName);
            tuple = await HReturnResult("ChangeDatabase", parameters, response);
            result = tuple.Item1;
            errorStatus = tuple.Item2;
            if (errorStatus != ErrorStatus.OK)
            {
                Log.Error(
                    "Changing current DB failed with {errorString} and {errorMessage} and HTTPError:{httpError}",
                    HErrorString(errorStatus), result, lastHttpException);
                hash = null;
                hashCreationTime = default;
                return false;
            }
        }
        finally
        {
            // Runs on every exit from the try block, including exceptions thrown by HReturnResult.
            Log.Information("Uvolnuju semafor");
            SemaphoreRelease();
        }

        // Logged after the semaphore is already released.
        Log.Information("Changing current DB to {databaseName} succeeded. UtilId:{workerCount}", DatabaseName,
            _workerCount);
        return true;
    }

    /// <summary>
    /// Builds Version, stPeriod and stCenter, then appends each extra entry. JObject.Add throws
    /// ArgumentException when an extra key repeats an existing name.
    /// </summary>
    public JObject GetBrowseParams(Dictionary<string, JToken> extraParams)
    {
        JObject parameters = new()
        {
            { version, versionString },
            { "stPeriod", ActualPeriod },
            { "stCenter", ActualOrgUnit }
        };
        foreach (var param in extraParams)
        {
            parameters.Add(param.Key, param.Value);
        }

        return parameters;
    }

    //         // vraci nezamknutou, nutno pridat LOCKING FOR UPDATE SKIP LOCKED -- musí se předělat před použitím
    [Obsolete("not locked")]
    public async Task<DataSet> GetBrowse(string browseName)
    {
        var parameters = new JObject();
        var response = new JArray();
        parameters = HCreateParameters("BrowseName", browseName);
        var tuple = await HReturnResult("GetBrowse", parameters, response);
        var result = tuple.Item1;
        var errorStatus = tuple.Item2;
        if (errorStatus != ErrorStatus.OK)
        {
            Log.Error("GetBrowse for {browseName} failed with {errorString} and {errorMessage}", browseName,
                HErrorString(errorStatus), HErrorMessage(result));
            return null;
        }
        
        // HRsultType returns null for an empty reply, which ends the loop.
        while (HRsultType(result) == "hrtRequest")
        {
            parameters = HCreateParameters("BrowseName", browseName);
            // Sends the FieldName/Value pairs of row 0 of the previous reply back as the response.
            response = HCreateResponse(result, 0);
            tuple = await HReturnResult("GetBrowse", parameters, response);
            result = tuple.Item1;
            errorStatus = tuple.Item2;
            if (errorStatus != ErrorStatus.OK)
            {
                Log.Error("GetBrowse for {browseName} failed in while responses with {errorString} and {errorMessage}", browseName,
                    HErrorString(errorStatus), HErrorMessage(result));
            }
        }

        // Only the status of the last call in the loop decides the outcome.
        if (errorStatus == ErrorStatus.OK)
        {
            // The logged row count is the recordcount field as read by HDataRows.
            Log.Information("Browse {browseName} succeeded, loaded {rows}", browseName, HDataRows(result));
            return HReturnDataSet(result);
        }

        return null;
    }

    /// <summary>
    /// Sets the fixed defaults. Connection fields, credentials and DatabaseName are left for the
    /// caller to assign.
    /// </summary>
    public EServerUtils()
    {
        pluginSysName = "eServerHeliosZoom";
        basePath = "/datasnap/rest/THeliosMethods/%22Execute%22/";
        version = "Version";
        versionString = "1.0";
        hResult = new JObject();

        // The client is static, so the Count check stops each new instance from adding gzip and
        // deflate again.
        if (HttpClient.DefaultRequestHeaders.AcceptEncoding.Count == 0)
        {
            HttpClient.DefaultRequestHeaders.AcceptEncoding.Add(
                new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
            HttpClient.DefaultRequestHeaders.AcceptEncoding.Add(
                new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
        }
        // The counter is static and shared by all instances; each new instance increments it and
        // Logout decrements it. This value is what Login logs as UtilId.
        Interlocked.Increment(ref _workerCount);
    }

    /// <summary>
    /// Posts the parameters as UTF-8 JSON and returns the body stream. Returns null when sending
    /// fails or the status is not a success code, because EnsureSuccessStatusCode then throws
    /// HttpRequestException. HReturnResult treats null as ErrorStatus.Connection.
    /// </summary>
    private async Task<Stream> ESPost(string baseString, JObject hParameters)
    {
        var ms = new StringContent(hParameters.ToString(), Encoding.UTF8, "application/json");

        HttpResponseMessage httpResponseMessage;
        try
        {
            httpResponseMessage = await HttpClient.PostAsync(baseString, ms);
            httpResponseMessage.EnsureSuccessStatusCode();
        }
        catch (HttpRequestException ex)
        {
            // The exception text is kept so Login can log it.
            lastHttpException = ex.ToString();
            return null;
        }
        catch (Exception ex)
        {
            lastException = ex.ToString();
            return null;
        }

        return await httpResponseMessage.Content.ReadAsStreamAsync();
    }

    /// <summary>
    /// Checks run in this order: missing settings, Login with an existing hash, any other method
    /// without one, then the post. The returned status is Connection, Parse, JObjectStructure,
    /// eServer or OK. It stays Unhandled when IsError is present but is neither "True" nor "False".
    /// </summary>
    public async Task<Tuple<JObject, ErrorStatus>> HReturnResult(string method, JObject parameters, JArray response)
    {
        ErrorStatus errorStatus = ErrorStatus.Unhandled;

        if (baseUrl == null || port == null || basePath == null || username == null || pluginSysName == null ||
            version == null || versionString == null || method == null)
        {
            errorStatus = ErrorStatus.MissingParameters;
            return new Tuple<JObject, ErrorStatus>(new JObject(), errorStatus);
        }

        // A second Login is refused while a hash is held.
        if (hash != null && method == "Login")
        {
            errorStatus = ErrorStatus.AlreadyLoggedIn;
            return new Tuple<JObject, ErrorStatus>(new JObject(), errorStatus);
        }

        if (hash == null && method != "Login")
        {
            errorStatus = ErrorStatus.NotLoggedIn;
            return new Tuple<JObject, ErrorStatus>(new JObject(), errorStatus);
        }

        // Envelope shape: {"_parameters":[parameters, response]}.
        JObject hParameters = new JObject();
        JArray hParam = new JArray();
        hParam.Add(parameters);
        hParam.Add(response);
        hParameters.Add("_parameters", hParam);

        Stream tempStream = await ESPost(baseUrl + ":" + port + basePath + hash + "/" + method, hParameters);
        JObject jObjectResult = new JObject();

        if (tempStream == null)
        {
            errorStatus = ErrorStatus.Connection;
        }
        else
        {
            using (var jsonStreamReader = new JsonTextReader(new StreamReader(tempStream)))
            {
                try
                {
                    // On a parse failure the empty object created above is returned together with
                    // Parse.
                    jObjectResult = await JObject.LoadAsync(jsonStreamReader);
                }
                catch (Exception ex)
                {
                    lastException = ex.ToString();
                    errorStatus = ErrorStatus.Parse;
                }
            }

            if (errorStatus == ErrorStatus.Unhandled)
            {
                String isError = null;
                try
                {
                    // A JSON boolean converts to text as "True" or "False". A missing element
                    // anywhere in this chain makes it throw, which gives JObjectStructure.
                    isError = jObjectResult["result"][0]["fields"]["IsError"].ToString();
                }
                catch (Exception ex)
                {
                    lastException = ex.ToString();
                    errorStatus = ErrorStatus.JObjectStructure;
                }

                if (isError == "True") errorStatus = ErrorStatus.eServer;
                if (isError == "False") errorStatus = ErrorStatus.OK;
            }
        }

        return new Tuple<JObject, ErrorStatus>(jObjectResult, errorStatus);
    }

    /// <summary>
    /// Maps each ErrorStatus to a fixed message text for logging. Any value not listed gets the
    /// fallback text.
    /// </summary>
    public string HErrorString(ErrorStatus errorStatus)
    {
        return errorStatus switch
        {
            ErrorStatus.OK => "OK",
            ErrorStatus.MissingParameters => "Chybějící parametry připojení",
            ErrorStatus.Connection => "Chyba spojení",
            ErrorStatus.eServer => "eServer vrátil chybu",
            ErrorStatus.Parse => "Chyba při Parse JObjectu",
            ErrorStatus.JObjectStructure => "JObject neobsahuje vyžadovaný element",
            ErrorStatus.AlreadyLoggedIn => "Již přihlášeno",
            ErrorStatus.NotLoggedIn => "Nepřihlášeno",
            ErrorStatus.Unhandled => "Neošetřená chyba",
            _ => "Nespecifikovaná chyba"
        };
    }

    /// <summary>
    /// Takes alternating names and values and returns the Version pair followed by each pair.
    /// Example: ("A","1","B","2") gives {"Version":"1.0","A":"1","B":"2"}. An odd count, or a
    /// repeated name (including "Version" itself), gives an empty object with no Version.
    /// </summary>
    public JObject HCreateParameters(params string[] parameters)
    {
        JObject hParameters = new JObject();

        if (parameters.Length % 2 == 0 || parameters.Length == 0)
        {
            hParameters.Add(version, versionString);

            for (int i = 0; i < parameters.Length; i += 2)
            {
                try
                {
                    hParameters.Add(parameters[i], parameters[i + 1]);
                }
                catch (ArgumentException)
                {
                    // JObject.Add throws ArgumentException on a duplicate property name.
                    return new JObject();
                }
            }

            return hParameters;
        }

        return new JObject();
    }

    /// <summary>
    /// Returns a one-element array holding an object of the given browse row's FieldName/Value
    /// pairs. When the row is out of range or the reply has no rows or columns, the element is an
    /// empty object. A null or empty reply, or a duplicate field name, gives an empty array.
    /// </summary>
    JArray HCreateResponse(JObject hResult, int row)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            JObject response = new JObject();
            JArray hResponse = new JArray();

            int rows = HDataRows(hResult);
            int columns = HDataColumns(hResult);

            if (row < rows && rows > 0 && columns > 0)
            {
                for (int i = 0; i < columns; i++)
                {
                    try
                    {
                        response.Add(
                            hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"][row][i]
                                ["FieldName"].ToString(),
                            hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"][row][i]
                                ["Value"]);
                    }
                    catch (ArgumentException)
                    {
                        return new JArray();
                    }
                }
            }

            hResponse.Add(response);

            return hResponse;
        }

        return new JArray();
    }

    /// <summary>
    /// Walks the data-set table layout, result[0].fields.Result.table.rows. For any row where some
    /// cell's Value equals eAName, it takes that row's ActionNameID value, and a later match
    /// overwrites an earlier one. Returns null when nothing matches.
    /// </summary>
    public string HReturnEAID(JObject hResult, string eAName)
    {
        string hReturn = null;

        if (hResult != null && hResult.ToString() != "{}")
        {
            int rows = HDataRows(hResult);
            int columns = HDataColumns(hResult);

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    if (hResult["result"][0]["fields"]["Result"]["table"]["rows"][i][j]["Value"].ToString() == eAName)
                    {
                        for (int k = 0; k < columns; k++)
                        {
                            if (hResult["result"][0]["fields"]["Result"]["table"]["rows"][i][k]["FieldName"]
                                    .ToString() == "ActionNameID")
                            {
                                hReturn = hResult["result"][0]["fields"]["Result"]["table"]["rows"][i][k]["Value"]
                                    .ToString();
                            }
                        }
                    }
                }
            }
        }

        return hReturn;
    }

    /// <summary>
    /// Handles both browse and data-set replies. Returns the Value of the last cell in the given
    /// row whose FieldName equals name. Returns null when the row is out of range, the name is
    /// absent or the result type is neither of the two.
    /// </summary>
    public string HGetValueByName(JObject hResult, string name, int row)
    {
        string value = null;

        if (hResult != null && hResult.ToString() != "{}")
        {
            if (hResult["result"][0]["type"].ToString() == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);
                if (row < rows && rows > 0 && columns > 0)
                    for (int i = 0; i < columns; i++)
                    {
                        if (hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"][row][i]
                                ["FieldName"].ToString() == name)
                        {
                            value = hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"]
                                [row][i]["Value"].ToString();
                        }
                    }
            }

            if (hResult["result"][0]["type"].ToString() == "HeliosResultTypes.ResultDataSet.THeliosResultDataSet")
            {
                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);
                if (row < rows && rows > 0 && columns > 0)
                    for (int i = 0; i < columns; i++)
                    {
                        if (hResult["result"][0]["fields"]["Result"]["table"]["rows"][row][i]["FieldName"].ToString() ==
                            name)
                        {
                            value = hResult["result"][0]["fields"]["Result"]["table"]["rows"][row][i]["Value"]
                                .ToString();
                        }
                    }
            }
        }

        return value;
    }

    /// <summary>
    /// Returns null for a null or empty reply, such as the empty object HReturnResult returns on
    /// Connection or Parse errors.
    /// </summary>
    public string HErrorMessage(JObject hResult)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            return hResult["result"][0]["fields"]["ErrorMessage"].ToString();
        }

        return null;
    }

    /// <summary>
    /// GetBrowse keeps looping while this returns "hrtRequest".
    /// </summary>
    public string HRsultType(JObject hResult)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            return hResult["result"][0]["fields"]["ResultType"].ToString();
        }

        return null;
    }

    /// <summary>
    /// After a successful Login, fields.Result holds the session hash as text.
    /// </summary>
    public string HHash(JObject hResult)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            return hResult["result"][0]["fields"]["Result"].ToString();
        }

        return null;
    }

    /// <summary>
    /// Accepts either a whole reply or its result[0] element, which carries "type" directly. That
    /// is why HReturnList can pass either form. Reads fieldcount from the nested QueryBrowse table
    /// for browse results or from Result.table for data sets. Returns 0 for other types or when
    /// conversion fails.
    /// </summary>
    static int HDataColumns(JToken hResult)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            int hReturn = 0;

            string type = "";
            if (hResult["type"] != null)
            {
                type = hResult["type"].ToString();
            }
            else if (hResult["result"][0]["type"] != null)
            {
                type = hResult["result"][0]["type"].ToString();
            }

            if (type == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                try
                {
                    // A result[0] element has its own "fields"; a whole reply does not, so the
                    // lookup falls back to result[0].fields.
                    JToken fields = hResult["fields"] ?? hResult["result"][0]["fields"];
                    hReturn = Convert.ToInt32(fields["Result"]["fields"]["QueryBrowse"]["table"]["fieldcount"]
                        .ToString());
                }
                catch (Exception)
                {
                    return 0;
                }

                return hReturn;
            }

            if (type == "HeliosResultTypes.ResultDataSet.THeliosResultDataSet")
            {
                try
                {
                    if (hResult["fields"] != null)
                    {
                        hReturn = Convert.ToInt32(hResult["fields"]["Result"]["table"]["fieldcount"].ToString());
                    }
                    else
                    {
                        hReturn = Convert.ToInt32(hResult["result"][0]["fields"]["Result"]["table"]["fieldcount"]
                            .ToString());
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                return hReturn;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same type detection and fallbacks as HDataColumns, but reads recordcount. Example:
    /// {"type":"...THeliosResultDataSet","fields":{"Result":{"table":{"recordcount":3}}}} gives 3.
    /// </summary>
    static int HDataRows(JToken hResult)
    {
        if (hResult != null && hResult.ToString() != "{}")
        {
            int hReturn = 0;

            string type = "";
            if (hResult["type"] != null)
            {
                type = hResult["type"].ToString();
            }
            else if (hResult["result"][0]["type"] != null)
            {
                type = hResult["result"][0]["type"].ToString();
            }

            if (type == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                try
                {
                    JToken fields = hResult["fields"] ?? hResult["result"][0]["fields"];
                    hReturn = Convert.ToInt32(fields["Result"]["fields"]["QueryBrowse"]["table"]["recordcount"]
                        .ToString());
                }
                catch (Exception)
                {
                    return 0;
                }

                return hReturn;
            }

            if (type == "HeliosResultTypes.ResultDataSet.THeliosResultDataSet")
            {
                try
                {
                    if (hResult["fields"] != null)
                    {
                        hReturn = Convert.ToInt32(hResult["fields"]["Result"]["table"]["recordcount"].ToString());
                    }
                    else
                    {
                        hReturn = Convert.ToInt32(hResult["result"][0]["fields"]["Result"]["table"]["recordcount"]
                            .ToString());
                    }
                }
                catch (Exception)
                {
                    return 0;
                }

                return hReturn;
            }
        }

        return 0;
    }

    /// <summary>
    /// Builds one object from the first columns cells of a row, keyed by FieldName. Values stay as
    /// JTokens, and a repeated FieldName makes Add throw ArgumentException.
    /// </summary>
    JObject CreateRow(JToken row, int columns)
    {
        JObject result = new JObject();
        for (int i = 0; i < columns; i++)
        {
            result.Add(row[i]["FieldName"].ToString(), row[i]["Value"]);
        }

        return result;
    }

    /// <summary>
    /// Returns one JObject per row for browse or data-set replies. Returns an empty array for other
    /// types or when the row or column count is zero.
    /// </summary>
    public JArray HReturnDataSource(JObject hResult)
    {
        JArray list = new JArray();

        if (hResult != null && hResult.ToString() != "{}")
        {
            if (hResult["result"][0]["type"].ToString() == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);
                if (rows > 0 && columns > 0)
                    for (int i = 0; i < rows; i++)
                    {
                        list.Add(CreateRow(hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]
                            ["rows"][i], columns));
                    }
            }

            if (hResult["result"][0]["type"].ToString() == "HeliosResultTypes.ResultDataSet.THeliosResultDataSet")
            {
                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);
                if (rows > 0 && columns > 0)
                    for (int i = 0; i < rows; i++)
                    {
                        list.Add(CreateRow(hResult["result"][0]["fields"]["Result"]["table"]["rows"][i], columns));
                    }
            }
        }

        return list;
    }

    /// <summary>
    /// The ExpandoObject is filled through its dictionary interface, so callers can read cells as
    /// dynamic properties named after FieldName. A repeated name throws ArgumentException.
    /// </summary>
    static dynamic CreateTRow(JToken row, int columns)
    {
        IDictionary<string, dynamic> result = new ExpandoObject();
        for (int i = 0; i < columns; i++)
        {
            result.Add(row[i]["FieldName"].ToString(), row[i]["Value"]);
        }

        return result;
    }

    /// <summary>
    /// In the browse branch the counts are read from the result[0] element, and in the data-set
    /// branch from the whole reply. HDataRows and HDataColumns accept both forms.
    /// </summary>
    public static List<dynamic> HReturnList(JObject hResult)
    {
        List<dynamic> list = new List<dynamic>();

        if (hResult != null && hResult.ToString() != "{}")
        {
            JToken results = hResult["result"][0];
            if (results["type"].ToString() == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                int rows = HDataRows(results);
                int columns = HDataColumns(results);
                if (rows > 0 && columns > 0)
                {
                    JToken jRows = results["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"];
                    for (int i = 0; i < rows; i++)
                    {
                        list.Add(CreateTRow(jRows[i], columns));
                    }
                }
            }

            if (results["type"].ToString() == "HeliosResultTypes.ResultDataSet.THeliosResultDataSet")
            {
                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);
                if (rows > 0 && columns > 0)
                {
                    JToken jRows = results["fields"]["Result"]["table"]["rows"];
                    for (int i = 0; i < rows; i++)
                    {
                        list.Add(CreateTRow(jRows[i], columns));
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Only browse replies fill the table. Any other input gives a DataSet holding one empty,
    /// unnamed table. MainTable names the DataSet and BrowseName names the table.
    /// </summary>
    public DataSet HReturnDataSet(JObject hResult)
    {
        DataSet dataSet = new DataSet();
        DataTable table = new DataTable();

        if (hResult != null && hResult.ToString() != "{}")
        {
            if (hResult["result"][0]["type"].ToString() == "HeliosResultTypes.ResultBrowse.THeliosResultBrowse")
            {
                dataSet.DataSetName = hResult["result"][0]["fields"]["Result"]["fields"]["MainTable"].ToString();
                table.TableName = hResult["result"][0]["fields"]["Result"]["fields"]["BrowseName"].ToString();

                int rows = HDataRows(hResult);
                int columns = HDataColumns(hResult);

                DataColumn column;
                DataRow row;

                // With zero rows or columns the table is still added, but it has no columns.
                if (rows > 0 && columns > 0)
                {
                    // ftInteger maps to Int32 and ftBoolean to Boolean; every other DataType,
                    // ftDateTime included, maps to String.
                    for (int i = 0; i < columns; i++)
                    {
                        switch (hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["fields"][i]
                                ["DataType"].ToString())
                        {
                            case "ftInteger":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(Int32));
                                // A unique, non-null ID column makes Rows.Add throw when two rows
                                // share an ID or an ID is null.
                                if (column.ColumnName == "ID")
                                {
                                    column.AllowDBNull = false;
                                    column.Unique = true;
                                }

                                break;
                            case "ftBoolean":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(Boolean));
                                break;
                            case "ftWideString":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(String));
                                break;
                            case "ftString":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(String));
                                break;
                            case "ftWideMemo":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(String));
                                break;
                            case "ftDateTime":
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(String));
                                break;
                            default:
                                column = table.Columns.Add(hResult["result"][0]["fields"]["Result"]["fields"]
                                    ["QueryBrowse"]["table"]["fields"][i]["Name"].ToString(), typeof(String));
                                break;
                        }
                    }

                    for (int j = 0; j < rows; j++)
                    {
                        row = table.NewRow();

                        for (int k = 0; k < columns; k++)
                        {
                            // Cells are filled by position with string values, or DBNull for a
                            // null cell. The DataTable converts them to the column type, so an
                            // integer or boolean column needs text that converts.
                            var cell = hResult["result"][0]["fields"]["Result"]["fields"]["QueryBrowse"]["table"]["rows"
                                    ][j]
                                [k]["Value"];
                            row[k] = cell.Type == JTokenType.Null ? DBNull.Value : cell.ToString();
                        }

                        table.Rows.Add(row);
                    }
                }
            }
        }

        // The table is added on every path, so callers always find one table in Tables.
        dataSet.Tables.Add(table);

        return dataSet;
    }
}
