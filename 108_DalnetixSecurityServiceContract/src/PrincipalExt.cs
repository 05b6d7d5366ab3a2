/*
 * Extension that reads a user name from a principal, preferring claims over Identity.Name;
 * BaseWebSessionlessIdentityStorage calls it when building cache keys.
 */
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Security.Claims;
using System.Security.Principal;

namespace Dalnetix.Security.Service.Contract
{
    public static class PrincipalExt
    {
        public static string JwtIssuer
        {
            get { return "PRIVONORAuthServer"; }
        }

        public static string GetName(this IPrincipal principal) {

            // Returning an empty string rather than null lets GetKey treat a missing principal as
            // having no key.
            if (principal == null) return string.Empty;

            var cp = principal as ClaimsPrincipal;
            if (cp != null)
            {
                // A principal whose iss claim equals JwtIssuer uses the name claim, and other
                // claims principals use NameIdentifier; both fall back to Identity.Name.
                if (JwtIssuer.Equals(cp.FindFirst("iss")?.Value))
                {
                    return cp.FindFirst("name")?.Value ?? principal.Identity.Name;
                }
                else
                {
                    return cp.FindFirst(ClaimTypes.NameIdentifier)?.Value ?? principal.Identity.Name;
                }
            }
            return principal.Identity.Name;
        }
    }
}
