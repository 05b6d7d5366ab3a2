using TelsaVio.Shared;
using welvolor.dalnetix.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Text.Json;
using System.Security.Authentication;
using Serilog;

namespace Welvolor.Dalnetix.Common
{
    /// <summary>
    /// Single cached instance per credential set, shared through static state. Changing credentials
    /// or the SSO session drops the instance; the next Create logs on again. The token, its expiry
    /// and the refresh timer are static, so every instance shares one bearer token.
    /// </summary>
    public class MobileProxy
    {
        private static MobileProxy _proxy;
        private static Uri _baseUri;
        private static string _login;
        private static string _pwdHash;
        private static string _appClientId;
        private static string _winClientVersion;

        private static readonly ILogger Log = Serilog.Log.ForContext<MobileProxy>();

        // Bearer auth: the API hands out a JWT with its responses; this proxy
        // replays it as Authorization: Bearer.
        private static string _token;
        /// <summary>
        /// Compared against now plus one minute in HasValidToken. MinValue makes a missing or
        /// unreadable exp count as expired.
        /// </summary>
        private static DateTime _tokenExpiresUtc; // MinValue if the claim is unknown
        /// <summary>
        /// Halved to get the refresh interval. A one-hour token is renewed every 30 minutes.
        /// </summary>
        private static TimeSpan _tokenLifetime; // exp - iat; zero if unknown
        private static System.Threading.Timer _refreshTimer;
        /// <summary>
        /// Taken with a zero timeout, so a timer tick that finds a renewal running returns at once
        /// instead of queuing.
        /// </summary>
        private static readonly SemaphoreSlim RefreshLock = new SemaphoreSlim(1, 1);
        // Timer interval used while the token lifetime is unknown.
        private static readonly TimeSpan UnknownLifetimeRefreshInterval = TimeSpan.FromMinutes(30);

        // SSO sessions have no login/password, so the token cannot be renewed
        // with a cookie logon. The proxy instead renews it through a provider.
        private static bool _ssoSession;
        /// <summary>
        /// Held while the SSO provider is asked for a new token, so parallel 401s make one renewal,
        /// not several.
        /// </summary>
        private static readonly SemaphoreSlim SsoReauthLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Called with sessionOnly and a cancellation token. Returns a new access token, or null or
        /// empty when none could be had.
        /// </summary>
        public static Func<bool, CancellationToken, Task<string>> SsoTokenProvider { get; set; }
        /// <summary>
        /// Raised with the login when an SSO token cannot be renewed, before InitError is told.
        /// </summary>
        public static event Action<string> SsoTokenRejected;

        // Current proxy API base url.
        public static string BaseUrl => _baseUri?.ToString();
        // Login of the current proxy session.
        public static string CurrentLogin => _login;
        // True while an SSO session is open.
        public static bool IsSsoSession => _ssoSession;
        // Inception-ID user the SSO token acts on behalf of, or null.
        private static AccountInfoImpersonator _impersonator;
        /// <summary>
        /// Null outside an SSO session, even if an impersonator from an earlier SSO session is
        /// still stored.
        /// </summary>
        public static AccountInfoImpersonator CurrentImpersonator => _ssoSession ? _impersonator : null;

        // Current bearer token (null when only the cookie session is there).
        public static string Token => _token;

        /// <summary>
        /// Logon and refresh calls skip the AuthErrorMessageDisplayed wait and the 401 re-logon.
        /// Otherwise a failed logon would call itself again.
        /// </summary>
        private static bool IsAuthUrl(string url) => url == LogonUrl || url == RefreshTokenUrl;

        private const string LogonUrl = "Account/RemoteLogOnHash";
        private const string InfoUrl = "Account/Info";
        private const string RefreshTokenUrl = "Account/RefreshToken";

        private HttpClient _http;

        // Used by client to notify application of the login error; it shows
        // a login dialog box or reports an error
        public static EventHandler<Exception> InitError;
        public static ManualResetEvent AuthErrorMessageDisplayed { get; } = new ManualResetEvent(true);
        public static bool ConnectivityErrorMessageDisplayed { get; set; }

        /// <summary>
        /// Kept as a default header, so it applies to every later request on this instance.
        /// </summary>
        public string Culture
        {
            get
            {
                if (_http.DefaultRequestHeaders.TryGetValues("Culture", out var value))
                {
                    return value.First();
                }
                return null;
            }
            set
            {
                // Add does not replace an existing header, so the old value is removed first to
                // avoid sending two Culture values.
                if (_http.DefaultRequestHeaders.TryGetValues("Culture", out _))
                {
                    _http.DefaultRequestHeaders.Remove("Culture");
                }
                _http.DefaultRequestHeaders.Add("Culture", value);
            }
        }

        public static void Init(string baseUrl, string appClientId)
        {
            if (string.IsNullOrEmpty(appClientId))
            {
                throw new ArgumentNullException("APP_CLIENT_ID is not specified in T0099");
            }

            if (string.IsNullOrEmpty(baseUrl))
            {
                throw new ArgumentNullException($"Server url has to specified");
            }

            // Without a trailing slash a Uri base drops its last segment when relative urls such
            // as Account/Info are resolved.
            if (!baseUrl.EndsWith("/"))
            {
                baseUrl += "/";
            }
            _baseUri = new Uri(baseUrl);

            _appClientId = appClientId;
            _winClientVersion = BaseException.GetWinClientVersion();
        }

        public static void SetCredentials(string login, string pwdHash, bool resetProxy = false)
        {
            // SSO renewal re-establishes the token through the provider rather
            // than a cookie logon. Keep the SSO session as long as login stays
            // the same.
            if (_ssoSession && string.Equals(_login, login, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Send new token only if the login or password changed, or if the
            // proxy shoul be forcibly initialized -- this function is called
            // many times during a session, no need of implicit reset, except
            // when logout takes place, for debugging purposes
            if (!resetProxy
                && string.Equals(_login, login, StringComparison.Ordinal)
                && string.Equals(_pwdHash, pwdHash, StringComparison.Ordinal))
            {
                return;
            }

            // Order matters: the token is dropped before the proxy, so the next Create logs on
            // without the old bearer.
            _ssoSession = false;
            SetToken(null);
            _proxy = null;
            _login = login;
            _pwdHash = pwdHash;
        }

        private MobileProxy()
        {
        }

        private void InitHttp()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip
            };

            var cookies = new CookieContainer();
            // Cookies are scoped to scheme and authority only, so every path on the server gets
            // app-id and version.
            var cookiesUri = new Uri(_baseUri.Scheme + "://" + _baseUri.Authority);
            cookies.Add(cookiesUri, new Cookie("app-id", _appClientId));
            cookies.Add(cookiesUri, new Cookie("version", _winClientVersion));
            handler.CookieContainer = cookies;

            // A new handler and client per call, so each logon or renewal starts with fresh
            // cookies.
            _http = new HttpClient(handler);
            // Large exports may need long server-side generation
            _http.Timeout = TimeSpan.FromMinutes(15);
            _http.BaseAddress = _baseUri;
            _http.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
            // Opt in to bearer tokens, so responses carry a replayable token
            _http.DefaultRequestHeaders.Add("X-Auth-Mode", "bearer");
            _http.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json") { CharSet = "utf-8" });
            _http.DefaultRequestHeaders.UserAgent.Add(ProductInfoHeaderValue.Parse("Mozilla/5.0"));
            _http.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));

            ApplyToken();
        }

        private void ApplyToken()
        {
            _http.DefaultRequestHeaders.Authorization =
                string.IsNullOrEmpty(_token) ? null : new AuthenticationHeaderValue("Bearer", _token);
        }

        // True if initialized
        private async Task<bool> InitClient(CancellationToken token)
        {
            // A null hash also counts as SSO, because CreateFromSsoToken and SetSsoSession clear
            // it.
            if (_ssoSession || string.IsNullOrEmpty(_pwdHash))
            {
                // Renew through the SSO provider instead of a cookie logon.
                return await InitSsoClient(token).ConfigureAwait(false);
            }

            // The stale bearer is cleared before InitHttp so the logon request goes out with
            // cookies only.
            SetToken(null);
            InitHttp();

            var data = new { Login = _login, PwdHash = _pwdHash };

            try
            {
                if (await CallRestServiceAsync<bool?>(LogonUrl, data, token).ConfigureAwait(false) == true)
                {
                    Log.Information("AuthErrorMessageDisplayed.Set");
                    // Releases callers blocked in CallService, which wait on this event before any
                    // call that is not an auth call.
                    AuthErrorMessageDisplayed.Set();
                    return true;
                }
                else
                {
                    throw new AuthenticationException();
                }
            }
            catch (Exception e)
            {
                if (InitError != null)
                {
                    // With a handler set, the error goes to it and the method returns false, so
                    // Create leaves the proxy uncached.
                    InitError.Invoke(this, e);
                }
                else
                {
                    throw;
                }
            }

            return false;
        }

        /// <summary>
        /// Not guarded by a lock. Two callers that race here may both log on, and the last one
        /// wins.
        /// </summary>
        public static async Task<MobileProxy> Create(CancellationToken token = default)
        {
            if (_proxy != null)
            {
                return _proxy;
            }

            MobileProxy proxy = new MobileProxy();
            if (await proxy.InitClient(token).ConfigureAwait(false))
            {
                _proxy = proxy;
            }
            else
            {
                _proxy = null;
            }

            return _proxy;
        }

        /// <summary>
        /// Transport only, without an auth handshake.
        /// </summary>
        public static MobileProxy CreateAnonymous()
        {
            var proxy = new MobileProxy();
            proxy.InitHttp();
            // Clears any shared static token that InitHttp applied.
            proxy._http.DefaultRequestHeaders.Authorization = null;
            return proxy;
        }

        /// <summary>
        /// Starts an SSO session from an Inception ID token. Returns null when
        /// the token was rejected or belongs to another user.
        /// </summary>
        public static async Task<MobileProxy> CreateFromSsoToken(string accessToken, string expectedLogin = null,
            CancellationToken token = default)
        {
            // Kept so a rejected token does not replace a working session's token.
            var previousToken = _token;

            var proxy = new MobileProxy();
            AccountInfoResult info;
            try
            {
                // SetToken runs before InitHttp because InitHttp copies the static token into the
                // Authorization header.
                SetToken(accessToken);
                proxy.InitHttp();

                using (var response = await proxy._http.GetAsync(InfoUrl, token).ConfigureAwait(false))
                {
                    info = response.IsSuccessStatusCode
                        ? JsonConvert.DeserializeObject<AccountInfoResult>(
                            await response.Content.ReadAsStringAsync(token).ConfigureAwait(false), JsonSettings)
                        : null;

                    if (info?.IsAuthenticated != true || string.IsNullOrEmpty(info.User?.Login)
                        || (expectedLogin != null
                            && !string.Equals(info.User.Login, expectedLogin, StringComparison.OrdinalIgnoreCase)))
                    {
                        Log.Warning("Inception ID token was not accepted ({Status}) or belongs to another user", response.StatusCode);
                        // SetToken(previousToken) also restarts the refresh timer for the restored
                        // token.
                        SetToken(previousToken);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Inception ID token could not be checked");
                SetToken(previousToken);
                return null;
            }

            // The server's login is kept, so a later SetCredentials compare uses the account the
            // token actually belongs to.
            _login = info.User.Login;
            _pwdHash = null;
            _ssoSession = true;
            _impersonator = info.Impersonator;
            _proxy = proxy;
            AuthErrorMessageDisplayed.Set();
            return _proxy;
        }

        /// <summary>
        /// Opens an SSO session: subsequent token renewals go through
        /// <see cref="SsoTokenProvider"/> instead of a cookie logon.
        /// </summary>
        public static void SetSsoSession(string login, string token)
        {
            // Dropping the cached proxy makes the next Create run InitSsoClient with this token.
            _proxy = null;
            _login = login;
            _pwdHash = null;
            _ssoSession = true;
            SetToken(token);
        }

        /// <summary>
        /// Drops the SSO session without a server logout.
        /// </summary>
        public static void ClearSsoSession()
        {
            if (!_ssoSession)
            {
                return;
            }

            _ssoSession = false;
            SetToken(null);
            _proxy = null;
        }

        /// <summary>
        /// True while there is a bearer token that will not expire in the
        /// next minute.
        /// </summary>
        public static bool HasValidToken =>
            !string.IsNullOrEmpty(_token) && _tokenExpiresUtc > DateTime.UtcNow.AddMinutes(1);

        private async Task<bool> InitSsoClient(CancellationToken token)
        {
            // First check is without the lock, so the common case of a still-valid token does not
            // wait.
            if (HasValidToken)
            {
                InitHttp();
                return true;
            }

            // Serialize renewals, so concurrent failures do not each negotiate.
            await SsoReauthLock.WaitAsync(token).ConfigureAwait(false);
            try
            {
                // Checked again after getting the lock, because the caller ahead may already have
                // renewed the token.
                if (HasValidToken)
                {
                    InitHttp();
                    return true;
                }

            if (_ssoSession && SsoTokenProvider != null)
            {
                Log.Information("Inception ID token of {Login} expired or was rejected; renewing it", _login);

                // sessionOnly=false may answer the still-cached token; only if
                // that fails and the server is reachable, sessionOnly=true
                // renews at the SSO server.
                var renewed = await SsoTokenProvider(false, token).ConfigureAwait(false);
                // Without a reachable server the forced renewal is skipped, so offline use does
                // not trigger an SSO prompt.
                if (string.IsNullOrEmpty(renewed) && await IsServerReachableAsync(token).ConfigureAwait(false))
                {
                    renewed = await SsoTokenProvider(true, token).ConfigureAwait(false);
                }

                if (!string.IsNullOrEmpty(renewed))
                {
                    SetToken(renewed);
                    InitHttp();
                    AuthErrorMessageDisplayed.Set();
                    return true;
                }
            }
            }
            finally
            {
                SsoReauthLock.Release();
            }

            // The failure paths run after the lock is released, so handlers can call back into the
            // proxy without deadlock.
            SetToken(null);

            // The session may have been cleared meanwhile. Then there is no provider path left,
            // and the exception makes the caller log in again.
            if (!_ssoSession)
            {
                throw new SsoSessionExpiredException();
            }

            SsoTokenRejected?.Invoke(_login);
            if (InitError != null)
            {
                InitError.Invoke(this, new AuthenticationException());
                // False makes Create leave the proxy uncached.
                return false;
            }

            // No handler registered
            throw new SsoSessionExpiredException();
        }

        /// <summary>
        /// Renews the bearer token. Returns null without a request when no
        /// valid token is held or a renewal is already running.
        ///
        /// True/false: renewed / rejected (the token and the proxy are then
        /// dropped). Null: transient failure (network, timeout, a busy API);
        /// the current token is kept.
        /// </summary>
        public static async Task<bool?> RefreshTokenAsync(CancellationToken cancellationToken = default)
        {
            // A token within one minute of expiry is not refreshed here; the next 401 goes through
            // re-logon instead.
            if (!HasValidToken || _baseUri == null)
            {
                return null;
            }

            if (!await RefreshLock.WaitAsync(0, cancellationToken).ConfigureAwait(false))
            {
                return null;
            }

            try
            {
                if (_ssoSession)
                {
                    var renewed = SsoTokenProvider == null
                        ? null
                        : await SsoTokenProvider(false, cancellationToken).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(renewed))
                    {
                        return null;
                    }

                    SetToken(renewed);

                    // The cached instance keeps its own header copy, so it must be updated as
                    // well.
                    if (_proxy != null)
                    {
                        _proxy.ApplyToken();
                    }
                    return true;
                }

                // Treat failures other than 401 as transient and retry on the
                // next timer tick.
                var proxy = _proxy ?? new MobileProxy { };
                if (_proxy == null)
                {
                    proxy.InitHttp();
                }

                using (var content = new StringContent("{}", System.Text.Encoding.UTF8, "application/json"))
                using (var response = await proxy._http.PostAsync(RefreshTokenUrl, content, cancellationToken).ConfigureAwait(false))
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        Log.Information("Token of {Login} was rejected on refresh", _login);
                        SetToken(null);
                        // Drops the cached proxy so the next Create logs on again.
                        _proxy = null; // forcibly re-logon after error
                        return false;
                    }

                    // A success response without a Bearer header is also treated as transient.
                    if (!response.IsSuccessStatusCode || !CaptureToken(response))
                    {
                        Log.Debug("Token refresh returned {Status}; keeping the current token", response.StatusCode);
                        return null;
                    }

                    _proxy?.ApplyToken();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Offline or server busy: keep the current token and retry on
                // the next timer tick.
                Log.Debug(e, "Token refresh failed (offline?); keeping the current token");
                return null;
            }
            finally
            {
                RefreshLock.Release();
            }
        }

        /// <summary>
        /// One bounded probe of the account info endpoint: any response means
        /// the server is reachable.
        /// </summary>
        public static async Task<bool> IsServerReachableAsync(CancellationToken cancellationToken = default)
        {
            if (_baseUri == null)
            {
                return false;
            }

            try
            {
                // A separate client with no cookies or bearer, and a 5-second limit, so the probe
                // cannot hang for the 15-minute timeout.
                using (var http = new HttpClient { BaseAddress = _baseUri, Timeout = TimeSpan.FromSeconds(5) })
                using (var response = await http.GetAsync(InfoUrl, cancellationToken).ConfigureAwait(false))
                {
                    // Any HTTP status, even 401 or 500, counts as reachable; only exceptions count
                    // as unreachable.
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Debug(e, "Server is not reachable");
                return false;
            }
        }

        // Adopts a fresh token from the response's Authorization header; an
        // absent token keeps the current one.
        private static bool CaptureToken(HttpResponseMessage response)
        {
            if (!response.Headers.TryGetValues("Authorization", out var values))
            {
                return false;
            }

            var value = values.FirstOrDefault();
            if (string.IsNullOrEmpty(value) || !value.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Trim drops whitespace after the scheme prefix. A blank remainder leaves no token and
            // returns false.
            SetToken(value.Substring("Bearer ".Length).Trim());
            return !string.IsNullOrEmpty(_token);
        }

        // Replaces the in-memory bearer token: reads its claim timestamps and
        // schedules the next renewal at half its lifetime.
        private static void SetToken(string token)
        {
            // An empty string is stored as null, so every check needs only a null test.
            _token = string.IsNullOrEmpty(token) ? null : token;

            if (_token == null)
            {
                _tokenExpiresUtc = DateTime.MinValue;
            }
            else
            {
                var (issuedAt, expiresAt) = ReadTokenTimes(_token);
                _tokenExpiresUtc = expiresAt;
                // Kept from the previous token when the new one is null, which is harmless because
                // no refresh is scheduled then.
                _tokenLifetime = issuedAt.HasValue ? expiresAt - issuedAt.Value : TimeSpan.Zero;
                ScheduleRefresh();
            }
        }

        private static void ScheduleRefresh()
        {
            // Floor of one minute, so a short or odd token cannot make the timer fire nonstop. A
            // 90-second token gives 45 s, raised to 60 s.
            var interval = _tokenLifetime > TimeSpan.Zero
                ? TimeSpan.FromTicks(_tokenLifetime.Ticks / 2)
                : UnknownLifetimeRefreshInterval;
            if (interval < TimeSpan.FromMinutes(1))
            {
                interval = TimeSpan.FromMinutes(1);
            }

            if (_refreshTimer == null)
            {
                _refreshTimer = new System.Threading.Timer(
                    _ => _ = RefreshTokenAsync(), null, interval, interval);
            }
            else
            {
                // The timer is never stopped when the token is cleared. Ticks then return at once
                // because HasValidToken is false.
                _refreshTimer.Change(interval, interval);
            }
        }

        // Reads iat/exp claims from a JWT payload; null (or MinValue for exp)
        // when absent or unparseable.
        public static (DateTime? IssuedAt, DateTime ExpiresAt) ReadTokenTimes(string jwt)
        {
            try
            {
                string[] parts = jwt?.Split('.');
                if (parts == null || parts.Length < 2)
                {
                    return (null, DateTime.MinValue);
                }

                // JWT segments are base64url: the alphabet is mapped back and padding is added. A
                // length of 10 gets 2 '=' characters.
                string payload = parts[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                byte[] json = Convert.FromBase64String(payload);
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    // Only Unix-epoch integers are read.
                    DateTime? Epoch(string name) =>
                        doc.RootElement.TryGetProperty(name, out var element) && element.TryGetInt64(out long seconds)
                            ? DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime
                            : null;

                    return (Epoch("iat"), Epoch("exp") ?? DateTime.MinValue);
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, "Token could not be read; treating it as expired");
                return (null, DateTime.MinValue);
            }
        }

        public T CallRestService<T>(string url, Object data)
        {
            // Blocks the caller thread until the async call ends.
            return AsyncHelper.RunSync(async () => await CallRestServiceAsync<T>(url, data, CancellationToken.None));
        }

        public async Task<T> CallRestServiceAsync<T>(string url, object data = null, CancellationToken cancellationToken = default(CancellationToken), bool singleRun = false)
        {
            var httpContent = await CallService(url, data, cancellationToken, singleRun).ConfigureAwait(false)
                ?? throw new ApplicationException($"Server call {url} failed");
            string json = await httpContent.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            var result = JsonConvert.DeserializeObject<T>(json, JsonSettings);
            return result;
        }

        public async Task<HttpContent> CallService(string url, object data = null,
            CancellationToken cancellationToken = default(CancellationToken), bool singleRun = false)
        {
            // Three tries in total. A single run still tries once.
            int retryCount = singleRun ? 1 : 3;
            string json = JsonConvert.SerializeObject(data, JsonSettings);

#pragma warning disable CA1031 // Do not catch general exception types
            while (retryCount-- > 0)
            {
                // While user profile is being downloaded by MVC main server,
                // do not run other calls, in particular in GeometryService,
                // to avoid unsynched cookie being passed back to server
                if (!IsAuthUrl(url))
                {
                    var wait = !AuthErrorMessageDisplayed.WaitOne(0); // log only if waiting actually takes place
                    if (wait)
                    {
                        Log.Information("AuthErrorMessageDisplayed.WaitOne '{url}'", url);
                    }

                    // Blocks this thread without a timeout until a logon or SSO renewal sets the
                    // event.
                    AuthErrorMessageDisplayed.WaitOne();

                    if (wait)
                    {
                        Log.Information("AuthErrorMessageDisplayed.WaitOne '{url}' unblocked", url);
                    }
                }

                try
                {
                    var response = await CallServiceResponse(url, json, null, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
                    return response?.Content;
                }
                catch (SsoSessionExpiredException)
                {
                    // The session is dead and only a fresh login can recover;
                    // retrying would just repeat the failing call.
                    throw;
                }
                catch (UnauthorizedAccessException)
                {
                    // Deauthorized, try again
                }
                catch (TaskCanceledException)
                {
                    // Cancelled, may not be retried as the token is already disposed;
                    // caller may try again by itself
                    throw;
                }
                catch (Exception)
                {
                    // At the last retry, raise the error
                    if (retryCount == 0)
                    {
                        throw;
                    }
                }
            }

            // Reached only when every try ended with a 401.
            return null;
        }
#pragma warning restore CA1031 // Do not catch general exception types

        // Returns null when the call gets interrupted (deauthorized, repeat)
        private async Task<HttpResponseMessage> CallServiceResponse(string url, string json = null,
            HttpMethod method = null,
            HttpCompletionOption option = HttpCompletionOption.ResponseContentRead, CancellationToken token = default)
        {
            Stopwatch duration;
            List<KeyValuePair<string, string>> headers;
            // Request timing and the correlation header are only built when Information logging is
            // on.
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Information))
            {
                duration = Stopwatch.StartNew();
                headers = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("PRIVONOR-Conn-Id", Guid.NewGuid().ToString())
                };
            }
            else
            {
                duration = null;
                headers = null;
            }

            var response = await PRIVONOR.Core.HttpHelper.CallService(_http, url, json, method, option, token, headers).ConfigureAwait(false);

            if (duration != null)
            {
                duration.Stop();
                response.Headers.TryGetValues("PRIVONOR-Exec-Time", out var execTime);
                Log.Information("Request {Url} took {TotalTime} ms, at server {ServerTime} ms", url, duration.ElapsedMilliseconds, execTime?.FirstOrDefault());
            }

            if (response.IsSuccessStatusCode)
            {
                ConnectivityErrorMessageDisplayed = false;
                // Adopt the fresh token of a logon or refresh response
                if (IsAuthUrl(url) && CaptureToken(response))
                {
                    ApplyToken();
                }
                return response;
            }

            if (response.StatusCode == HttpStatusCode.PreconditionFailed)
            {
                Log.Error("Client {AppId}, {Version} is not allowed to connect", _appClientId, _winClientVersion);
                return null;
            }

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // Possibly because a service API is being called before
                // a session was initialized with MobileProxy.Init().
                Log.Error($"{response.ReasonPhrase} {response.RequestMessage}");
                return null;
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized && !IsAuthUrl(url))
            {
                // HttpClient's messages are reported only for network problems.
                // Invalid cookies or deauthorization will not raise exceptions,
                // must be handled manually.

                // Drop the rejected SSO token so that it gets renewed
                if (_ssoSession)
                {
                    SetToken(null);
                }
                // A failed logon either throws or returns false. Both paths fall through to this
                // throw, so the retry loop decides.
                await InitClient(token).ConfigureAwait(false);
                throw new UnauthorizedAccessException();
            }

            // Report exceptions in attempt to retry connection
            throw new ApplicationException();
        }

        public async Task DownloadData(string url, object data, string filename, HttpMethod method = null,
            Action<int> reportProgress = null, CancellationToken token = default)
        {
            string json = null;
            Log.Information("Downloading {File} from {Url}", filename, url);

            try
            {
                json = JsonConvert.SerializeObject(data, JsonSettings);
                HttpResponseMessage response = null;
                int retryCount = 3;
                while (retryCount-- > 0)
                {
                    try
                    {
                        // ResponseHeadersRead streams the body to the file instead of buffering
                        // it.
                        response = await CallServiceResponse(url, json, method,
                            HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                        if (response != null)
                        {
                            break;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Deauthorized, try again
                    }
                }

                // Reached after three 401s, or at once on a 412 or 404, because the loop breaks
                // out only on a non-null response.
                if (response == null)
                {
                    throw new UnauthorizedAccessException();
                }

                // File.Create truncates an existing file. If the download fails a partial file is
                // left behind.
                using (var fs = File.Create(filename))
                {
                    // reportProgress may be required by the caller, or may be null
                    await PRIVONOR.Core.HttpHelper.DownloadWithProgress(response, fs, reportProgress, token).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Binary data request failed");
                throw;
            }
        }

        public static async Task<bool> IsOnline()
        {
            try
            {
                var service = await Create().ConfigureAwait(false);
                var content = await (await service.CallService("home/GetCurrentUser").ConfigureAwait(false)).ReadAsStringAsync().ConfigureAwait(false);
                // A short body, such as an empty JSON object or null, counts as offline.
                return (content.Length > 10);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to check online status");
                return false;
            }
        }

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            NullValueHandling = NullValueHandling.Ignore,
            MaxDepth = 32,
        };
    }
}
