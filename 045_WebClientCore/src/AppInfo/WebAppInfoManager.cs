/*
 * Supplies this web client's own app identity and the list of app and version pairs it accepts,
 * both read from the AccessRestrictions configuration section. WebAppInfoManager caches its bundle
 * id in a static field on first use. It pairs that id with the version of an assembly found by
 * type name. WebAppManagerStrategy splits the accepted ids and versions and stores every pairing
 * in Infos.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Dalnetix.Core.Server;
using PRIVONOR.Configuration;

namespace WebClient.Core.AppInfo
{
    public class WebAppInfoManager : BaseAppInfoManager
    {
        /// <summary>
        /// Shared by every instance. Null means not read yet, so if the section has no MyBundleId
        /// it is bound again on each call.
        /// </summary>
        private static string m_appid = null;
        public override string GetAppId()
        {
            if (m_appid == null)
            {
                var settings = new AppInfoSettings();
                AppConfiguration.Configuration.GetSection(AppInfoSettings.SectionName).Bind(settings);
                m_appid = settings.MyBundleId;
            }

            return m_appid;
        }

        public override Dalnetix.Core.Server.AppInfo GetVersion()
        {
            Dalnetix.Core.Server.AppInfo ai = new Dalnetix.Core.Server.AppInfo();
            try
            {
                // Type.GetType returns null when the type cannot be loaded. The
                // NullReferenceException that follows is caught below, which gives the "?.?.?.?"
                // version.
                Assembly asm = System.Type.GetType("WebClient.Mobile.Controllers.AccountController, WebClient.Mobile").Assembly;

                ai.Version = asm.GetName().Version.ToString();
            }
            catch
            {
                ai.Version = "?.?.?.?";
            }

            ai.AppId = GetAppId();

            return ai;
        }
    }

    public class WebAppManagerStrategy : BaseAppManagerStrategy
    {
        public WebAppManagerStrategy()
        {
            AppInfoSettings settings = new AppInfoSettings();
            AppConfiguration.Configuration.GetSection(AppInfoSettings.SectionName).Bind(settings);

            char[] splitchars = new char[] { ',' };
            var bundleids = settings.AcceptedBundleIds.Split(splitchars, System.StringSplitOptions.RemoveEmptyEntries);
            var vers = settings.AcceptedVersions.Split(splitchars, System.StringSplitOptions.RemoveEmptyEntries);

            // Builds the cross product of trimmed ids and versions. Ids "a, b" with versions
            // "1.0,2.0" give (a,1.0), (a,2.0), (b,1.0) and (b,2.0).
            Infos =
                    (from id in bundleids
                     select
                      new
                      {
                          appid = id.Trim()
                      } into o
                     from ver in vers
                     select
                      new
                      {
                          o,
                          ver
                      } into o
                     select
                      new
                      {
                          o,
                          version = o.ver.Trim()
                      }).Select(o => new Dalnetix.Core.Server.AppInfo
                      {
                          AppId = o.o.o.appid,
                          Version = o.version
                      }).ToList();
        }
    }
}
