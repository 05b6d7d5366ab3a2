/*
 * Authorizes a request by checking the app id and version sent by the client against
 * IAppInfoManager. HandleRequirementAsync reads both values through GetHeader and succeeds when
 * DoCheck accepts them. Otherwise it fails the requirement and writes a 412 response with a
 * plain-text message.
 */
using System;
using System.Threading.Tasks;
using Dalnetix.Core;
using Dalnetix.Core.Server;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Serilog;

namespace Dalnetix.AspNetCore.Attributes
{
    
    [Obsolete]
    public class AppInfoHandler : AuthorizationHandler<AppInfoRequirement>
    {

        private static readonly ILogger Log = Serilog.Log.ForContext<AppInfoHandler>();
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IAppInfoManager _appInfoManager;
        
        public AppInfoHandler(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
           // This comes from the service locator, not constructor injection, so an IAppInfoManager
           // must be resolvable when the handler is built.
           _appInfoManager = ServiceLocator.Locator.Get<IAppInfoManager>();
        }
        
        protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context, AppInfoRequirement requirement)
        {
            var httpContext = _httpContextAccessor.HttpContext;
            var appId = GetHeader(httpContext.Request, "app-id");
            // The value stored under the key "version" is what DoCheck receives as Version.
            var bundleId = GetHeader(httpContext.Request, "version");

            Log.Information("auth appid {0}, bundleid {1}", appId, bundleId);
                
            if (_appInfoManager.DoCheck(new AppInfo{Version = bundleId, AppId = appId}))
            {
                context.Succeed(requirement);
            }
            else
            {
                context.Fail();
                httpContext.Response.StatusCode = 412;
                var bytes = System.Text.Encoding.UTF8.GetBytes("Incompatible version or bundle id.");
                await httpContext.Response.Body.WriteAsync(bytes, 0, bytes.Length);
            }
        }

        private static string GetHeader(HttpRequest request, string name)
        {
            // The lookup order is cookie, then header, then form field, and the first non-empty
            // value wins. Example: a cookie version=1.2 and a header version=1.3 yield "1.2".
            if (request.Cookies.ContainsKey(name))
            {
                var cookie = request.Cookies[name];
                if (!string.IsNullOrEmpty(cookie))
                {
                    return cookie;
                }
            }

            if (request.Headers.ContainsKey(name))
            {
                // Headers hold StringValues, and several values for one name convert to one
                // comma-joined string.
                var header = request.Headers[name];
                if (!string.IsNullOrEmpty(header))
                {
                    return header;
                }
            }

            if (request.HasFormContentType)
            {
                var form = request.Form[name];
                if (!string.IsNullOrEmpty(form))
                {
                    return form;
                }
            }

            // A name found nowhere yields an empty string, not null, so DoCheck gets non-null
            // values.
            return string.Empty;
        }
    }
}
