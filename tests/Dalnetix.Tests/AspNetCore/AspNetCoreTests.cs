/*
 * Exercises the ASP.NET Core helpers: PagedList arithmetic, the roles policy provider, AES-GCM key
 * ring encryption, and select lists. It also covers how LoggingMiddleware maps exceptions to
 * status codes. Run pushes one exception through the middleware with a readable body, so a test
 * can inspect what was written.
 */
using System.Security.Cryptography;
using System.Xml.Linq;
using Dalnetix.AspNetCore;
using Dalnetix.AspNetCore.Attributes;
using Dalnetix.AspNetCore.DataProtection;
using Dalnetix.AspNetCore.Extensions;
using Dalnetix.AspNetCore.Middlewares;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Dalnetix.Tests.AspNetCore;

public class AspNetCoreTests
{
    [Fact]
    public void PagedList_works_out_the_page_figures()
    {
        // The page index is zero-based. Index 2 of size 20 over 45 items starts at 2*20+1 = 41 and
        // ends at 45. With ceiling(45/20) = 3 pages it is the last page, so there is no next page.
        var page = new PagedList<int>(Enumerable.Range(41, 5), 2, 20, 45);
        Assert.Equal((3, 41, 45, true, false, 5), (page.PageCount, page.FirstItemOnPage, page.LastItemOnPage, page.IsLastPage, page.HasNextPage, page.Count));
        // A page size of 0 still gives one page when there is an item, no items give zero pages,
        // and a negative index throws.
        Assert.Equal(1, new PagedList<int>([1], 0, 0, 1).PageCount);
        Assert.Equal(0, new PagedList<int>([], 0, 20, 0).PageCount);
        Assert.Throws<ArgumentOutOfRangeException>(() => new PagedList<int>([], -1, 20, 5));
    }

    [Fact]
    public async Task Roles_policy_is_read_back_from_the_attribute_name()
    {
        var provider = new ERolesAuthorizationPolicyProvider(Options.Create(new AuthorizationOptions()));

        // Role names are trimmed when read back, and a policy name not built by ERolesAttribute
        // yields null.
        var policy = await provider.GetPolicyAsync(new ERolesAttribute("admin", " sales ").Policy);

        Assert.Equal(new[] { "admin", "sales" }, Assert.IsType<ERolesRequirements>(Assert.Single(policy.Requirements)).Roles);
        Assert.Null(await provider.GetPolicyAsync("Other"));
    }

    [Fact]
    public void Key_ring_elements_decrypt_with_the_same_secret_only()
    {
        // 64 hex digits give the 32-byte key. The name also takes part in decryption, since the
        // same key under another name fails.
        var secret = DataProtectionSecret.FromHex(new string('a', 64), "web");
        var encrypted = new AesGcmXmlEncryptor(secret.Key).Encrypt(XElement.Parse("<key id='1'><v>s3cret</v></key>"));
        Assert.DoesNotContain("s3cret", encrypted.EncryptedElement.ToString());

        XElement Decrypt(DataProtectionSecret s) =>
            new AesGcmXmlDecryptor(new ServiceCollection().AddSingleton(s).BuildServiceProvider()).Decrypt(encrypted.EncryptedElement);

        Assert.Equal("s3cret", Decrypt(DataProtectionSecret.FromHex(new string('a', 64), "web")).Element("v").Value);
        Assert.ThrowsAny<CryptographicException>(() => Decrypt(DataProtectionSecret.FromHex(new string('a', 64), "mobile")));
    }

    [Theory]
    [InlineData("abcd")]
    [InlineData("zz")]
    public void Master_key_must_be_32_hex_bytes(string hex)
    {
        // Both a too-short hex string and non-hex text throw InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => DataProtectionSecret.FromHex(hex, "web"));
    }

    private static async Task<HttpContext> Run(Exception thrown, bool ajax)
    {
        var context = new DefaultHttpContext();
        context.Response.Body = new MemoryStream();
        // The X-Requested-With header marks the request as ajax, which gets a JSON body with the
        // message.
        if (ajax) context.Request.Headers["X-Requested-With"] = "XMLHttpRequest";
        await new LoggingMiddleware().InvokeAsync(context, _ => throw thrown);
        return context;
    }

    [Fact]
    public async Task Errors_become_status_codes_with_a_json_body_for_ajax()
    {
        var denied = await Run(new UnauthorizedAccessException("no"), ajax: true);
        Assert.Equal(401, denied.Response.StatusCode);
        Assert.Contains("\"message\":\"no\"", System.Text.Encoding.UTF8.GetString(((MemoryStream)denied.Response.Body).ToArray()));

        // A cancelled request gets 499 and nothing is written to the body.
        var dropped = await Run(new OperationCanceledException(), ajax: false);
        Assert.Equal((499, 0L), (dropped.Response.StatusCode, dropped.Response.Body.Length));

        var context = new DefaultHttpContext();
        // Any other exception sets 500 and is rethrown to the caller.
        await Assert.ThrowsAsync<InvalidOperationException>(() => new LoggingMiddleware().InvokeAsync(context, _ => throw new InvalidOperationException()));
        Assert.Equal(500, context.Response.StatusCode);
    }

    [Fact]
    public void Select_lists_mark_the_selected_values()
    {
        var items = new[] { ("A", "Alpha"), ("B", "Beta") };

        // The selected value "b" matches the key "B" regardless of case.
        Assert.Equal(new[] { false, true }, items.GetSelectList(i => i.Item1, i => i.Item2, "b").Select(i => i.Selected));

        // With no selected values, the extra leading item is added in front of the two and is
        // itself selected.
        var withEmpty = items.GetSelectList(i => i.Item1, i => i.Item2, new List<string>(), ("", "-")).ToList();
        Assert.Equal(("", true), (withEmpty[0].Value, withEmpty[0].Selected));
        Assert.Equal(3, withEmpty.Count);
    }
}
