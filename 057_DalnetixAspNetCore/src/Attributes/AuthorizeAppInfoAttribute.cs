using Microsoft.AspNetCore.Authorization;

namespace Dalnetix.AspNetCore.Attributes
{
    public class AuthorizeAppInfoAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Policy name to use.
        /// </summary>
        internal static string AppInfoPolicyName = "AppInfo";

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizeAppInfoAttribute"/> class.
        /// </summary>
        public AuthorizeAppInfoAttribute()
        {
            // Points at the policy registered by AddAppInfoPolicy, which must be added for this
            // attribute to work.
            Policy = AppInfoPolicyName;
        }
    }
}
