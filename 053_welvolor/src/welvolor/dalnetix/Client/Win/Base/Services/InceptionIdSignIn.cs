using Duende.IdentityModel.OidcClient.Browser;
using PRIVONOR.Auth.Client;
using Duende.IdentityModel.OidcClient;
using PRIVONOR.Configuration;
using Seltevan.Common.Utils;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace welvolor.dalnetix.Client.Win.Base.Services;

/// <summary>
/// OpenID Connect sign-in against Inception ID using the system browser and a loopback redirect.
/// </summary>
public static partial class InceptionIdSignIn
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(InceptionIdSignIn));

    /// <summary>Public OIDC client id.</summary>
    public const string ClientId = "crm-win";

    /// <summary>Loopback redirect the local listener serves.</summary>
    public const string RedirectUri = "http://localhost:53900/";

    /// <summary>Requested scopes, including offline_access for refresh tokens.</summary>
    private const string Scope = "openid profile offline_access crm.mobile";

    public static Uri Authority
    {
        get
        {
            var url = ApplicationHelper.getAppConfigSetting("auth-url", "https://auth.signin.example/");
            // The trailing slash is made exactly one so that relative paths such as
            // "connect/revoke" are appended rather than replacing the last segment.
            return new Uri(url.TrimEnd('/') + "/");
        }
    }

    /// <summary>
    /// Runs one browser sign-in against the configured Inception ID server and waits for the
    /// loopback listener to receive the redirect. The optional <paramref name="timeout"/> abandons
    /// the listener when the user walks away; the succeed/fail/cancel outcome surfaces on the
    /// returned Result rather than as an exception.
    /// </summary>
    public static async Task<Result> SignInAsync(
        string enrollmentCode,
        string loginHint = null,
        TimeSpan? timeout = null,
        Action onBrowserReturned = null,
        CancellationToken cancellationToken = default,
        bool switchAccount = false)
    {
        var callbackPage = BuildCallbackPage(SharedStringsHelper.Text(
            "Login_BrowserReturnToApp",
            "You can close this window and return to the application."));

        var client = new OidcLoginClient(
            Authority.ToString(),
            ClientId,
            RedirectUri,
            new LoopbackBrowser(callbackPage, timeout ?? TimeSpan.FromMinutes(5), onBrowserReturned),
            Scope,
            RedirectUri);

        try
        {
            var result = await client.LoginAsync(
                tenant: enrollmentCode,
                loginHint: loginHint,
                ct: cancellationToken,
                switchAccount: switchAccount).ConfigureAwait(false);

            if (result.IsError)
            {
                // An error counts as cancelled when the caller's token fired or the client
                // reported UserCancel; the description is preferred over the error code as the
                // message.
                var cancelled = cancellationToken.IsCancellationRequested || result.Error == "UserCancel";
                Log.Information("Inception ID sign-in did not succeed: {Error} {Description}", result.Error, result.ErrorDescription);
                return new Result(false, null, null, null, result.ErrorDescription ?? result.Error, cancelled);
            }

            return new Result(true, result.AccessToken, result.RefreshToken, result.IdentityToken, null, false);
        }
        catch (OperationCanceledException)
        {
            return new Result(false, null, null, null, "Sign-in cancelled.", true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Inception ID sign-in failed");
            return new Result(false, null, null, null, ex.Message, false);
        }
    }

    /// <summary>
    /// Exchanges a stored refresh token for a new access token (and possibly a rotated refresh
    /// token), without opening the browser.
    /// </summary>
    public static async Task<Result> RefreshAsync(string refreshToken, CancellationToken cancellationToken = default)
    {
        try
        {
            var client = new OidcLoginClient(
                Authority.ToString(),
                ClientId,
                RedirectUri,
                new LoopbackBrowser(string.Empty, TimeSpan.Zero, null),
                Scope);

            var result = await client.RefreshAsync(refreshToken, cancellationToken).ConfigureAwait(false);

            if (result.IsError)
            {
                return new Result(false, null, null, null, result.Error, false);
            }

            // When the server does not rotate the refresh token, the old one is kept so that the
            // caller can store it again.
            return new Result(true, result.AccessToken, result.RefreshToken ?? refreshToken, result.IdentityToken, null, false);
        }
        catch (Exception ex)
        {
            // Logged only at Debug level, because a failure here is often just being offline.
            Log.Debug(ex, "Inception ID token refresh failed (offline?)");
            return new Result(false, null, null, null, ex.Message, false);
        }
    }

    /// <summary>
    /// Revokes a refresh token at the Inception ID server (RFC 7009). Best effort: a failure is
    /// logged and otherwise ignored.
    /// </summary>
    public static async Task RevokeAsync(string refreshToken)
    {
        if (string.IsNullOrEmpty(refreshToken))
        {
            return;
        }

        try
        {
            // Ten-second limit so that signing out does not wait long on an unreachable server.
            // The response status is not checked.
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            using var response = await http.PostAsync(
                new Uri(Authority, "connect/revoke"),
                new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["client_id"] = ClientId,
                    ["token"] = refreshToken,
                    ["token_type_hint"] = "refresh_token",
                })).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Log.Information(ex, "Inception ID refresh token could not be revoked");
        }
    }

    /// <summary>
    /// Reads the tenant user id (<c>tuid</c> claim) from a token's payload.
    /// </summary>
    public static string TenantUserIdOf(string jwt)
    {
        return ReadPayload(jwt, root => root.TryGetProperty("tuid", out var tuid) ? tuid.GetString() : null);
    }

    /// <summary>True for a token carrying an actor (<c>act</c>) claim.</summary>
    public static bool IsImpersonation(string jwt)
    {
        return ReadPayload(jwt, root => root.TryGetProperty("act", out _) ? "1" : null) != null;
    }

    private static string ReadPayload(string jwt, Func<JsonElement, string> read)
    {
        try
        {
            // Only the second dot-separated part, the payload, is read; the signature is not
            // verified, so these values are for display and routing only.
            var parts = jwt?.Split('.');
            if (parts == null || parts.Length < 2)
            {
                return null;
            }

            // Base64url to standard Base64, with padding up to a multiple of 4: a length of 10
            // gets 2 '=' and a length of 12 gets none.
            var b64 = parts[1].Replace('-', '+').Replace('_', '/');
            b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
            using var doc = JsonDocument.Parse(Convert.FromBase64String(b64));
            return read(doc.RootElement);
        }
        catch (Exception)
        {
            // Any malformed token yields null, so callers get no claim instead of an exception.
            return null;
        }
    }

    /// <summary>
    /// The enrollment code the app was published under: bundle id
    /// <c>com.{customer}.{product}.{country}</c> maps to code <c>{country}-{customer}</c>.
    /// Returns null (no suggestion) for bundle ids that do not follow the scheme.
    /// </summary>
    [GeneratedRegex(@"^com\.(?<customer>[a-z0-9_-]+)\.[a-z0-9_-]+\.(?<country>[a-z]{2,3})(?<test>-test)?$", RegexOptions.IgnoreCase)]
    private static partial Regex BundleId();

    public static string EnrollmentCodeOf(string appClientId)
    {
        var match = BundleId().Match(appClientId?.Trim() ?? "");
        if (!match.Success)
        {
            return null;
        }

        // "com.acme.crm.cz-test" becomes "cz-acme0": country, then customer, with "0" added for
        // test builds, all in lowercase.
        return (match.Groups["country"].Value + "-" + match.Groups["customer"].Value + (match.Groups["test"].Success ? "0" : "")).ToLowerInvariant();
    }

    /// <summary>
    /// The message is HTML-encoded because it comes from localized text; after half a second the
    /// page script tries to close its own tab.
    /// </summary>
    private static string BuildCallbackPage(string message)
    {
        var text = WebUtility.HtmlEncode(message);
        return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + text + "</title>"
            + "<style>body{font-family:'Segoe UI',sans-serif;display:flex;align-items:center;justify-content:center;height:90vh;margin:0;color:#333;font-size:1.1em}</style>"
            + "</head><body><p>" + text + "</p>"
            + "<script>setTimeout(function(){window.open('','_self');window.close();},500);</script>"
            + "</body></html>";
    }

    public sealed record Result(bool Success, string AccessToken, string RefreshToken, string IdToken, string Error, bool Cancelled = false);

    /// <summary>
    /// Hands the authorize URL to the system browser, then serves one redirect on a loopback
    /// listener and reports it back to the client.
    /// </summary>
    private sealed class LoopbackBrowser : IBrowser
    {
        private string _callbackPage;
        private TimeSpan _timeout;
        private Action _onReturned;

        public LoopbackBrowser(string callbackPage, TimeSpan timeout, Action onReturned)
        {
            _callbackPage = callbackPage;
            _timeout = timeout;
            _onReturned = onReturned;
        }
        

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            using var listener = new HttpListener();
            // The prefix is the redirect URI, so it must end with '/'; HttpListener rejects
            // prefixes without one.
            listener.Prefixes.Add(options.EndUrl);

            try
            {
                // Fails when the port is taken or the URL cannot be reserved; this is reported as
                // an HttpError result.
                listener.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Could not listen on {RedirectUri} for the Inception ID sign-in", options.EndUrl);
                
                return new BrowserResult
                {
                    ResultType = BrowserResultType.HttpError,
                    Error = "Could not start a local listener for the sign-in."
                };
            }

            try
            {
                // The browser is not allowed to set a process to the foreground on its own, so being
                // switched to it straight away can leave the sign-in window behind the application.
                // Granting any process the right to do so once makes the switch go through.
                AllowSetForegroundWindow(ASFW_ANY);

                // UseShellExecute is required to open a URL in the default browser on .NET Core
                // and later.
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Could not open the default browser for the Inception ID sign-in");
                return new BrowserResult
                {
                    ResultType = BrowserResultType.HttpError,
                    Error = "Could not open the default browser."
                };
            }

            var getContextTask = listener.GetContextAsync();
            // The linked source lets the delay stop both on caller cancellation and after the
            // context arrives, so the timer does not linger.
            using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var finished = await Task.WhenAny(
                getContextTask,
                Task.Delay(_timeout, timeoutCts.Token)).ConfigureAwait(false);
            await timeoutCts.CancelAsync().ConfigureAwait(false);

            // Not receiving the context first means a caller cancel or the timeout; the listener
            // is disposed on return, which ends the pending GetContextAsync.
            if (!ReferenceEquals(finished, getContextTask))
            {
                return new BrowserResult
                {
                    ResultType = cancellationToken.IsCancellationRequested ? BrowserResultType.UserCancel : BrowserResultType.Timeout
                };
            }

            // Only the first request on the port is served; a favicon or other request arriving
            // first would be taken as the redirect.
            var context = await getContextTask.ConfigureAwait(false);
            using (var response = context.Response)
            {
                var bytes = Encoding.UTF8.GetBytes(_callbackPage);
                response.ContentType = "text/html; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                await response.OutputStream.WriteAsync(bytes, cancellationToken).ConfigureAwait(false);
            }

            _onReturned?.Invoke();
            // The full redirect URL, including its query with code and state, is handed to the
            // OIDC client for validation.
            return new BrowserResult { ResultType = BrowserResultType.Success, Response = context.Request.Url!.ToString() };
        }

        private const int ASFW_ANY = -1;

        [DllImport("user32.dll")]
        private static extern bool AllowSetForegroundWindow(int dwProcessId);
    }
}
