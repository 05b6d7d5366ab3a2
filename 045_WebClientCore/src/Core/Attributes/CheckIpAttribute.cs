/*
 * Only lets a request reach the action when its remote address is in the semicolon-separated
 * "IpSafeList" setting. Any other request is stopped with 403 Forbidden. IPv4 addresses that
 * arrive mapped into IPv6 are converted first, so an IPv4 entry in the list still matches them.
 */
using System.Net;
using PRIVONOR.Configuration;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace WebClient.Core.Core.Attributes;

public class CheckIpAttribute : ActionFilterAttribute
{
    /// <summary>
    /// Static, so the setting is read once per process and shared by every use of the attribute. A
    /// missing setting is stored as an empty string.
    /// </summary>
    private static string _safelist;

    public CheckIpAttribute()
    {
    }

    public string[] SafeList
    {
        get
        {
            if (_safelist == null)
            {
                _safelist = AppConfiguration.Configuration["IpSafeList"];
            }

            if (_safelist == null)
            {
                _safelist = string.Empty;
            }

            // An empty setting splits into one empty entry that never parses, so every request is
            // forbidden.
            return _safelist.Split(';');
        }
    }

    public override void OnActionExecuting(ActionExecutingContext context)
    {
        var remoteIp = context.HttpContext.Connection.RemoteIpAddress;
        var isValid = true;

        if (remoteIp != null)
        {
            if (remoteIp.IsIPv4MappedToIPv6) remoteIp = remoteIp.MapToIPv4();
        }

        foreach (var address in SafeList)
        {
            if (IPAddress.TryParse(address.Trim(), out var testIp) && testIp.Equals(remoteIp))
            {
                isValid = false;
                break;
            }
        }

        if (isValid)
        {
            context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
            return;
        }

        base.OnActionExecuting(context);
    }
}
