/*
 * Tests the auth clients over an in-memory HttpMessageHandler, so no network is used. It covers
 * the permissions client's bearer token and ETag handling, how error responses map to an exception
 * code and message, and path escaping plus 404 handling in the registry client.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using PRIVONOR.Auth.Client;
using PRIVONOR.Auth.Contracts;
using PRIVONOR.Auth.Contracts.Messages;

namespace Dalnetix.Tests.PrivonorAuth;

public class AuthTests
{
    /// <summary>
    /// Stub handler that records each request in Last before returning the answer built from it, so
    /// tests can inspect what the client sent.
    /// </summary>
    class Handler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        public HttpRequestMessage? Last;
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            Last = request;
            return Task.FromResult(answer(request));
        }
    }

    /// <summary>
    /// The trailing slash makes relative request paths resolve under the base address, as in
    /// "/connect/permissions".
    /// </summary>
    static HttpClient Client(Handler h) => new(h) { BaseAddress = new Uri("http://authority.test/") };

    /// <summary>
    /// ReasonPhrase is the enum name, so fallback messages such as "409 Conflict" can be asserted
    /// exactly.
    /// </summary>
    static HttpResponseMessage Json(HttpStatusCode status, string body, string mediaType = "application/json") =>
        new(status) { Content = new StringContent(body, Encoding.UTF8, mediaType), ReasonPhrase = status.ToString() };

    [Fact]
    public async Task Permissions_client_sends_token_and_etag_and_keeps_cache_on_304()
    {
        var sub = Guid.NewGuid();
        // Answers 304 whenever the request carries If-None-Match; otherwise it answers 200 with
        // ETag "v1" and a permissions body.
        var handler = new Handler(r => r.Headers.IfNoneMatch.Count > 0
            ? new HttpResponseMessage(HttpStatusCode.NotModified)
            : WithETag(Json(HttpStatusCode.OK, $$"""{"sub":"{{sub}}","tenant":"acme","env":"prod","tuid":"{{Guid.Empty}}","roles":[{"key":"admin","definitionId":"{{Guid.Empty}}","application":"crm"}]}""")));
        var client = new PermissionsClient(Client(handler));

        var fresh = await client.GetAsync("tok");
        Assert.Equal("Bearer tok", handler.Last!.Headers.Authorization!.ToString());
        Assert.Equal(new Uri("http://authority.test/connect/permissions"), handler.Last.RequestUri);
        Assert.False(fresh.NotModified);
        Assert.Equal("\"v1\"", fresh.ETag);
        Assert.Equal((sub, "admin"), (fresh.Permissions!.Sub, fresh.Permissions.Roles.Single().Key));

        // Passing the stored ETag makes the client send If-None-Match. The 304 result has no
        // permissions and no ETag header, so the "v1" in the result is the value passed in.
        var cached = await client.GetAsync("tok", fresh.ETag);
        Assert.True(cached.NotModified);
        Assert.Null(cached.Permissions);
        Assert.Equal("\"v1\"", cached.ETag);
    }

    static HttpResponseMessage WithETag(HttpResponseMessage r)
    {
        r.Headers.ETag = new System.Net.Http.Headers.EntityTagHeaderValue("\"v1\"");
        return r;
    }

    /// <summary>
    /// A problem+json body yields its code and the message "code: title". A non-problem 409 falls
    /// back to "conflict". An unparsable 503 body falls back to "http_" plus the status number.
    /// Both fallbacks append the status number and reason.
    /// </summary>
    [Theory]
    [InlineData(HttpStatusCode.Conflict, "application/problem+json", """{"title":"T","code":"capacity_reached"}""", "capacity_reached", "capacity_reached: T")]
    [InlineData(HttpStatusCode.Conflict, "text/plain", "oops", "conflict", "conflict: 409 Conflict")]
    [InlineData(HttpStatusCode.ServiceUnavailable, "application/problem+json", "{not json", "http_503", "http_503: 503 ServiceUnavailable")]
    public async Task Errors_carry_the_problem_code_or_a_status_code(HttpStatusCode status, string mediaType, string body, string code, string message)
    {
        var client = new PermissionsClient(Client(new Handler(_ => Json(status, body, mediaType))));

        var ex = await Assert.ThrowsAsync<AuthApiException>(() => client.GetAsync("tok"));

        Assert.Equal((code, status, message), (ex.Code, ex.StatusCode!.Value, ex.Message));
    }

    [Fact]
    public async Task Registry_enroll_escapes_the_code_and_maps_404_to_null()
    {
        var handler = new Handler(_ => new HttpResponseMessage(HttpStatusCode.NotFound));

        // The code is escaped as one path segment, so "/" and "?" become %2F and %3F. A 404 yields
        // null instead of an exception.
        Assert.Null(await new AuthRegistryClient(Client(handler)).EnrollAsync("a/b?c"));
        Assert.Equal("/api/registry/enroll/a%2Fb%3Fc", handler.Last!.RequestUri!.AbsolutePath);
    }
}
