using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// The Authority answered a management call with an error. Carries the HTTP status
/// and, when the body was an RFC 7807 ProblemDetails, its machine <see cref="Code"/>
/// — so callers can branch on <c>Code</c> (e.g. "capacity_reached", "in_use")
/// instead of parsing message text.
/// </summary>
public sealed class AuthApiException(string code, HttpStatusCode status, string message)
    : HttpRequestException(message, inner: null, status)
{
    /// <summary>
    /// The machine error code from the <c>code</c> extension member (e.g.
    /// "capacity_reached"); falls back to a status-derived code when the body
    /// carried none.
    /// </summary>
    public string Code { get; } = code;

    internal static async Task EnsureSuccessAsync(HttpResponseMessage response, CancellationToken ct)
    {
        if (response.IsSuccessStatusCode) return;

        Problem? problem = null;
        // Only problem+json bodies are parsed; any other error body leaves the code and message
        // derived from the status.
        if (response.Content.Headers.ContentType?.MediaType == "application/problem+json")
        {
            try { problem = await response.Content.ReadFromJsonAsync<Problem>(ct).ConfigureAwait(false); }
            catch (System.Text.Json.JsonException) { /* malformed body — fall back to the status */ }
        }

        // A server-supplied code always wins; otherwise, for example, a 409 gives "conflict" and a
        // 503 gives "http_503".
        var code = problem?.Code ?? response.StatusCode switch
        {
            HttpStatusCode.BadRequest => "validation",
            HttpStatusCode.Unauthorized => "unauthorized",
            HttpStatusCode.Forbidden => "forbidden",
            HttpStatusCode.NotFound => "not_found",
            HttpStatusCode.Conflict => "conflict",
            _ => "http_" + (int)response.StatusCode,
        };
        // Detail is preferred over title; with neither, the message reads like "404 Not Found".
        var detail = problem?.Detail ?? problem?.Title ?? $"{(int)response.StatusCode} {response.ReasonPhrase}";
        // The message is prefixed with the code, for example "conflict: <detail>", so logs show it
        // without reading Code.
        throw new AuthApiException(code, response.StatusCode, $"{code}: {detail}");
    }

    /// <summary>The subset of the Authority's ProblemDetails body this client reads.</summary>
    private sealed record Problem(
        [property: JsonPropertyName("title")] string? Title,
        [property: JsonPropertyName("detail")] string? Detail,
        [property: JsonPropertyName("code")] string? Code);
}
