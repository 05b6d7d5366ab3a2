/*
 * Checks on each request that the calling app's id, version and platform are accepted before the
 * rest of the pipeline runs. The three values come from a cookie, a header or a form field and are
 * stored in AppInfoContext for the request. Unless the path filter skips the check, they are
 * passed to IAppInfoManager.DoCheck. A rejected request gets status 412 and a short text body and
 * does not reach the next middleware.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Server;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using Serilog;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace WebClient.Core.Core
{
	public class AppInfoCheckSettings
	{
		public static readonly string Section = "AppInfoCheck";

		public IList<string> NoCheck { get; set; }

		public IList<string> Check { get; set; }
	}

	public class AppInfoCheckMiddleware : IMiddleware
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<AppInfoCheckMiddleware>();

		private readonly IHttpContextAccessor _httpContextAccessor;
		private readonly IAppInfoManager  _appInfoManager;
		private readonly IList<string> _nocheckparts;
		private readonly IList<string> _checkparts;

		/// <summary>
		/// The manager comes from the service locator, not from dependency injection. Either
		/// settings list stays null when its option is not configured, which turns off that part of
		/// the path filter.
		/// </summary>
		public AppInfoCheckMiddleware(IHttpContextAccessor httpContextAccessor, IOptions<AppInfoCheckSettings> options)
		{
			_httpContextAccessor = httpContextAccessor;
			_appInfoManager = ServiceLocator.Locator.Get<IAppInfoManager>();
			if (options?.Value?.NoCheck != null)
			{
				_nocheckparts = options.Value.NoCheck;
			}
			if (options?.Value?.Check != null)
			{
				_checkparts = options.Value.Check;
			}
		}

		public async Task InvokeAsync(HttpContext context, RequestDelegate next)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}


			HttpContext httpContext = this._httpContextAccessor.HttpContext;

			string appid = GetHeader(httpContext.Request, "app-id");
			string version = GetHeader(httpContext.Request, "version");
			string platform = GetHeader(httpContext.Request, "app-plt");

			Log.Information("auth appid {0}, bundleid {1}", appid, version);

			// save app info to threadlocal storage (till end request)
			AppInfoContext.Set(new Dalnetix.Core.Server.AppInfo(appid, version, platform));

			// check compatible versions only for webclients, do not make check for method, where version not specified 
			if (!SkipCheck(context) && !_appInfoManager.DoCheck(new Dalnetix.Core.Server.AppInfo(appid, version, platform)))
			{
				httpContext.Response.StatusCode = 412; // precondition failed
				var msg = Encoding.UTF8.GetBytes("Incompatible version or bundle id.");
				await httpContext.Response.Body.WriteAsync(msg, 0, msg.Length);
				return;
			}

			await next?.Invoke(context);
		}

		/// <summary>
		/// Returns true to skip the check. A configured Check list acts as an allow list, then
		/// NoCheck excludes paths; both match case-insensitive substrings. With Check ["/api"] and
		/// NoCheck ["/api/public"], "/home" and "/API/public/x" are skipped and "/api/orders" is
		/// checked.
		/// </summary>
		private bool SkipCheck(HttpContext context)
		{
			string path = context.Request.Path.Value;
			if (_checkparts != null)
			{
				bool check = false;
				foreach (var item in _checkparts)
				{
					// ">= 0" counts a match at any index, so an entry such as "/api" matching at
					// the very start is counted.
					if (path.IndexOf(item, StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						check = true;
					}
				}
				if (!check)
				{
					return true;
				}
			}
			if (_nocheckparts != null)
			{
				foreach (var item in _nocheckparts)
				{
					if (path.IndexOf(item, StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A cookie wins over a header, and a header over a form field. The first non-empty value
		/// is returned, and a name found nowhere gives an empty string, not null.
		/// </summary>
		private static string GetHeader(HttpRequest request, string name)
		{
			string retval = request.Cookies[name];
			if (!string.IsNullOrEmpty(retval))
			{
				return retval;
			}

			retval = request.Headers[name];
			if (!string.IsNullOrEmpty(retval))
			{
				return retval;
			}

			// Reading Form on a request without a form content type throws, so the form is tried
			// only for form posts.
			if (request.HasFormContentType)
			{
				retval = request.Form[name];
				if (!string.IsNullOrEmpty(retval))
				{
					return retval;
				}
			}

			return string.Empty;
		}

		public void Dispose()
		{
		}

	}
}
