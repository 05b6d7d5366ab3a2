/*
 * Reports a fixed application name and type, the executing assembly's version, and the signed-in
 * user's id as text. The user comes from the security service, which is fetched from the service
 * locator on each call.
 */
using System;
using PRIVONOR.Configuration.ApplicationInfo;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.Audit
{
    public class AppInfo : BasicAppInfoProvider
    {
        public override string GetApplicationName()
        {
            return "Mobile.Web";
        }

        public override string GetApplicationType()
        {
            return "Web";
        }

        public override string GetCurrentUserId()
        {
            ISecurityService service = Locator.Get<ISecurityService>("SecurityService");
            // Returns null when nobody is signed in, and AuditService's overloads that read the
            // user id then write no audit.
            if (service.CurrentUser == null)
            {
                return null;
            }
            return service.CurrentUser.Id.ToString();
        }

        public override string GetVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
