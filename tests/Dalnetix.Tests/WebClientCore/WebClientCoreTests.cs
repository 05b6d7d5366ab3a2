/*
 * Tests web-client infrastructure without a host: XML value lookup, time-zone choice from the
 * request, an app-id/version middleware, an IP allow-list filter, a business-id duplicate-request
 * filter and nested localization scopes. Configured writes an appsettings.json to a temporary
 * folder and initializes the app configuration, so the accepted bundles, versions and IP list are
 * shared by every test that forces it. Tests needing services install a Resolver into the static
 * Locator and reset it to null in finally, since the locator is global.
 */
using System.Globalization;
using System.Net;
using System.Reflection;
using Dalnetix.Core;
using Dalnetix.Core.Localization;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Options;
using PRIVONOR.Configuration;
using Welvolor.Web.Mvc.Extensions;
using WebClient.Core.AppInfo;
using WebClient.Core.Attributes;
using WebClient.Core.Core;
using WebClient.Core.Core.Attributes;
using WebClient.Core.Core.TimeZone;
using WebClient.Core.Security;

namespace Dalnetix.Tests.WebClientCore;

public class WebClientCoreTests
{
    /// <summary>
    /// Lazy runs the setup at most once even if several tests force it. Bundle ids and versions are
    /// comma lists with spaces, and the IP list is split by semicolons.
    /// </summary>
    private static readonly Lazy<bool> Configured = new(() =>
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "appsettings.json"),
            """{"AccessRestrictions":{"AcceptedBundleIds":"web, mobile","AcceptedVersions":"1.0,2.0","MyBundleId":"web"},"IpSafeList":"10.1.2.3; 10.1.2.4"}""");
        AppConfiguration.Init(basePath: dir);
        return true;
    });

    /// <summary>
    /// Returns the first supplied object of the requested type. Named lookups ignore the name,
    /// ContainsObject by name always answers true, and the untyped Resolve returns null.
    /// </summary>
    private class Resolver(params object[] objects) : IResolver
    {
        public T Resolve<T>() => objects.OfType<T>().First();
        public T Resolve<T>(string name) => Resolve<T>();
        public bool ContainsObject(string name) => true;
        public bool ContainsObject<T>() => objects.OfType<T>().Any();
        public object Resolve(string name) => null;
    }

    /// <summary>
    /// Proxy for ISecurityService that answers the CurrentUser getter with a fixed user and returns
    /// null for every other member.
    /// </summary>
    public class SecurityFake : DispatchProxy
    {
        public static readonly UserDto User = new(Guid.NewGuid());
        protected override object Invoke(MethodInfo m, object[] args) => m.Name == "get_CurrentUser" ? User : null;
    }

    /// <summary>
    /// Builds a bare context with a path and request headers; a header named Cookie is read by
    /// DefaultHttpContext as request cookies.
    /// </summary>
    private static DefaultHttpContext Request(string path, params (string, string)[] headers)
    {
        var ctx = new DefaultHttpContext();
        ctx.Request.Path = path;
        foreach (var (k, v) in headers) ctx.Request.Headers[k] = v;
        return ctx;
    }

    [Fact]
    public void Xml_element_value_falls_back_to_the_default()
    {
        // The string is parsed as XML and the named element's text returned. A missing element
        // gives the default (null when none is given), and a non-string input also gives the
        // default.
        Assert.Equal("7", XmlHelperExtensions.GetXmlElementValue("<r><a>7</a></r>", "a", "x"));
        Assert.Equal("x", XmlHelperExtensions.GetXmlElementValue("<r><b>7</b></r>", "a", "x"));
        Assert.Null(XmlHelperExtensions.GetXmlElementValue("<r/>", "a"));
        Assert.Equal("x", XmlHelperExtensions.GetXmlElementValue(42, "a", "x"));
    }

    [Fact]
    public void Time_zone_comes_from_cookie_header_or_offset_else_utc()
    {
        TimeZoneInfo Zone(params (string, string)[] headers) =>
            new WebTimeZoneConverter(new HttpContextAccessor { HttpContext = Request("/", headers) }).GetTimeZoneInfo();

        // No header gives UTC, and a TimeZone header names a zone, but a TimeZone cookie wins over
        // the header. A whole-hour number becomes a fixed offset, while a fractional one falls
        // back to UTC.
        Assert.Equal(TimeZoneInfo.Utc, Zone());
        Assert.Equal("Europe/Prague", Zone(("TimeZone", "Europe/Prague")).Id);
        Assert.Equal("Asia/Tokyo", Zone(("TimeZone", "Europe/Prague"), ("Cookie", "TimeZone=Asia/Tokyo")).Id);
        Assert.Equal(TimeSpan.FromHours(-5), Zone(("TimeZone", "-5")).BaseUtcOffset);
        Assert.Equal(TimeZoneInfo.Utc, Zone(("TimeZone", "5.5")));

        var prague = new WebTimeZoneConverter(new HttpContextAccessor { HttpContext = Request("/", ("TimeZone", "Europe/Prague")) });
        // The input is taken as Prague wall time whatever its Kind, so the summer offset of +2
        // turns 12:00 into 10:00.
        Assert.Equal(new DateTime(2024, 7, 1, 10, 0, 0), prague.ConvertTimeToUtc(new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc)));
    }

    [Fact]
    public async Task App_check_rejects_unaccepted_bundle_and_version_pairs_with_412()
    {
        _ = Configured.Value;
        var manager = new WebAppInfoManager { Strategy = new WebAppManagerStrategy() };
        Locator.Resolver = new Resolver(manager);
        try
        {
            // GetAppId returns MyBundleId from the configuration.
            Assert.Equal("web", manager.GetAppId());
            var accessor = new HttpContextAccessor();
            // The /health exemption also covers /api/health, so an entry need not match the whole
            // path.
            var middleware = new AppInfoCheckMiddleware(accessor,
                Options.Create(new AppInfoCheckSettings { NoCheck = ["/health"] }));

            // Puts the context on the accessor before invoking, so both refer to the same request;
            // returns the status and whether next was called.
            async Task<(int, bool)> Run(string path, string app, string version)
            {
                var ctx = Request(path, ("app-id", app), ("version", version));
                accessor.HttpContext = ctx;
                var called = false;
                await middleware.InvokeAsync(ctx, _ => { called = true; return Task.CompletedTask; });
                return (ctx.Response.StatusCode, called);
            }

            // Bundle ids match regardless of case, so MOBILE is accepted. An unaccepted version or
            // bundle gets 412, and next is not called.
            Assert.Equal((200, true), await Run("/api/orders", "MOBILE", "2.0"));
            Assert.Equal((412, false), await Run("/api/orders", "mobile", "3.0"));
            Assert.Equal((412, false), await Run("/api/orders", "other", "1.0"));
            Assert.Equal((200, true), await Run("/api/health", "other", "9"));
        }
        finally
        {
            Locator.Resolver = null;
        }
    }

    [Fact]
    public void Only_listed_addresses_pass_the_ip_check()
    {
        _ = Configured.Value;
        int? Status(string ip)
        {
            // Runs the filter for that remote address and returns the status of the short-circuit
            // result, or null when the action may proceed.
            var ctx = new DefaultHttpContext();
            ctx.Connection.RemoteIpAddress = IPAddress.Parse(ip);
            var exec = new ActionExecutingContext(new ActionContext(ctx, new RouteData(), new ActionDescriptor()),
                [], new Dictionary<string, object>(), null);
            new CheckIpAttribute().OnActionExecuting(exec);
            return (exec.Result as StatusCodeResult)?.StatusCode;
        }

        Assert.Null(Status("10.1.2.4"));
        Assert.Null(Status("::ffff:10.1.2.3"));
        Assert.Equal(403, Status("10.1.2.5"));
    }

    [Fact]
    public void A_business_id_already_answered_is_refused_with_409()
    {
        // The fake security service gives the filter a current user.
        Locator.Resolver = new Resolver(DispatchProxy.Create<ISecurityService, SecurityFake>());
        try
        {
            var bid = Guid.NewGuid().ToString();
            var filter = new BusinessIdCheckAttribute();
            // Context for Orders/Save carrying the business id in the bid header.
            ActionContext Action(string id)
            {
                var ctx = Request("/", ("bid", id));
                return new ActionContext(ctx, new RouteData(new RouteValueDictionary { ["controller"] = "Orders", ["action"] = "Save" }), new ActionDescriptor());
            }
            ActionExecutingContext Executing(string id) => new(Action(id), [], new Dictionary<string, object>(), null);

            var first = Executing(bid);
            filter.OnActionExecuting(first);
            // A fresh id lets the action run.
            Assert.Null(first.Result);

            // A failed answer does not record the id; a successful JSON answer does.
            filter.OnResultExecuting(new ResultExecutingContext(Action(bid), [], new JsonResult(null) { StatusCode = 500 }, null));
            var retry = Executing(bid);
            filter.OnActionExecuting(retry);
            // The 500 answer left the id unrecorded, so the retry is allowed.
            Assert.Null(retry.Result);

            var done = new ResultExecutingContext(Action(bid), [], new JsonResult(null), null);
            filter.OnResultExecuting(done);
            // A successful JSON result writes a GUID into the bid response header.
            Assert.True(Guid.TryParse(done.HttpContext.Response.Headers["bid"], out _));

            var repeat = Executing(bid.ToUpperInvariant());
            filter.OnActionExecuting(repeat);
            // The same id in upper case is refused with 409, so ids compare regardless of case.
            Assert.Equal(409, Assert.IsType<StatusCodeResult>(repeat.Result).StatusCode);
        }
        finally
        {
            Locator.Resolver = null;
        }
    }

    [Fact]
    public void A_business_id_still_running_is_refused_with_409()
    {
        Locator.Resolver = new Resolver(DispatchProxy.Create<ISecurityService, SecurityFake>());
        try
        {
            var bid = Guid.NewGuid().ToString();
            var filter = new BusinessIdCheckAttribute();
            ActionExecutingContext Executing() => new(new ActionContext(Request("/", ("bid", bid)),
                new RouteData(new RouteValueDictionary { ["controller"] = "Orders", ["action"] = "Submit" }), new ActionDescriptor()),
                [], new Dictionary<string, object>(), null);

            var first = Executing();
            filter.OnActionExecuting(first);
            var second = Executing();
            filter.OnActionExecuting(second);

            Assert.Null(first.Result);
            // The first call has no result executed yet, so a second call with the same id gets
            // 409.
            Assert.Equal(409, Assert.IsType<StatusCodeResult>(second.Result).StatusCode);
        }
        finally
        {
            Locator.Resolver = null;
        }
    }
}

public class WebClientCoreLocalizationTests
{
    [Fact]
    public void Localization_scopes_nest_and_fall_back_past_disposed_ones()
    {
        // The scope factory is static, so the prior one is restored in finally.
        var prior = BaseLocalizationScopeFactory.Factory;
        BaseLocalizationScopeFactory.Factory = new LocalizationScopeFactory();
        try
        {
            var outer = new LocalizationScope(true, CultureInfo.GetCultureInfo("cs"));
            var middle = new LocalizationScope(true, CultureInfo.GetCultureInfo("de"));
            var inner = new LocalizationScope(false, CultureInfo.GetCultureInfo("en"));
            // The middle scope, current when inner was created, becomes its PriorScope.
            Assert.Same(middle, inner.PriorScope);

            middle.Dispose(); // not current: the current scope stays
            Assert.Same(inner, BaseLocalizationScopeFactory.Factory.CurrentScope);
            inner.Dispose();
            // Disposing inner skips the already disposed middle and returns to outer; disposing
            // outer leaves no current scope.
            Assert.Same(outer, BaseLocalizationScopeFactory.Factory.CurrentScope);
            outer.Dispose();
            Assert.Null(BaseLocalizationScopeFactory.Factory.CurrentScope);
        }
        finally
        {
            BaseLocalizationScopeFactory.Factory = prior;
        }
    }
}
