/*
 * A marker requirement with no data, checked by AppInfoHandler.
 */
using Microsoft.AspNetCore.Authorization;

namespace Dalnetix.AspNetCore.Attributes
{
    public class AppInfoRequirement : IAuthorizationRequirement
    {
    }
}
