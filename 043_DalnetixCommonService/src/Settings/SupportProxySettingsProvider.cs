/*
 * Reads support-proxy settings from a module setting's XML and fills a SupportProxySettings with
 * the token server and customer. SupportModuleSetting wraps the stored XML and picks token-server
 * and meet-server entries by their env attribute, depending on whether the application runs in
 * production, falling back to GetValue when no entry matches. The provider's ParseSettings uses
 * that wrapper and falls back to the application id from AppInfoManager when no customer is
 * configured; LoadSettings applies the same fallback to DefaultSettings before the base load.
 */
using System;

using Dalnetix.Common.Domain;

using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Common.Service.Contract.Settings;

using System.Xml.Linq;

using Dalnetix.Common.Business.Settings;


using Dalnetix.Core.Server;
using PRIVONOR.Configuration;

namespace Dalnetix.Common.Service.Settings
{
    public class SupportModuleSetting : ModuleSetting
    {
        public override string SettingsKey => "VREP_SETTINGS";

        /// <summary>
        /// Only the XML Data is taken from the given setting; SettingsKey comes from this class.
        /// </summary>
        public SupportModuleSetting(ModuleSetting ms)
        {
            this.Data = ms.Data;
        }

        public const string TokenServerKey = "token-server";

        public const string MeetServerKey = "meet-server";
        public const string CustomerKey = "customer";

        public string TokenServer
        {
            get
            {
                var el = this.Data.Root.Elements(TokenServerKey);
                if (el == null) return null;
                bool isProd = AppConfiguration.IsProduction;
                // In production the first element with no env, an empty env or env live in any
                // case wins; elsewhere the first element whose env is not live wins. E.g. entries
                // env=test then env=live give the test value outside production and the live value
                // in production.
                foreach (var e in el)
                {
                    var envAttr = e.Attribute("env");
                    string env = null;
                    if (envAttr != null)
                    {
                        env = envAttr.Value;
                    }

                    if (isProd)
                    {
                        if (!string.IsNullOrEmpty(env) && !"live".Equals(env, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        else
                        {
                            return e.Value;
                        }

                    }
                    else if (!"live".Equals(env, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return e.Value;
                    }

                }

                // Reached when no element matched: none exist, or in production all are tagged for
                // another environment, or outside production all are live.
                return GetValue(TokenServerKey);
            }
        }

        /// <summary>
        /// Uses the same environment selection as TokenServer, applied to meet-server elements.
        /// </summary>
        public string MeetServer
        {
            get
            {
                var el = this.Data.Root.Elements(MeetServerKey);
                if (el == null) return null;
                bool isProd = AppConfiguration.IsProduction;
                foreach (var e in el)
                {
                    var envAttr = e.Attribute("env");
                    string env = null;
                    if (envAttr != null)
                    {
                        env = envAttr.Value;
                    }

                    if (isProd)
                    {
                        if (!string.IsNullOrEmpty(env) && !"live".Equals(env, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        else
                        {
                            return e.Value;
                        }

                    }
                    else if (!"live".Equals(env, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return e.Value;
                    }

                }

                return GetValue(MeetServerKey);
            }
        }

        public string Customer { get { return GetValue(CustomerKey); } }
    }

    public class SupportProxySettingsProvider : BaseSettingsProvider<SupportProxySettings>
    {
        public IAppInfoManager AppInfoManager { get; set; }

        public override SupportProxySettings ParseSettings(ModuleSetting ms)
        {
            var g = new SupportModuleSetting(ms);

            var rr = new SupportProxySettings();

            rr.TokenServer = g.TokenServer;

            // An empty or missing customer entry falls back to the application id.
            if (string.IsNullOrEmpty(g.Customer))
            {
                rr.Customer = AppInfoManager.GetAppId();
            }
            else
            {
                rr.Customer = g.Customer;
            }

            return rr;

        }

        public override ModuleSetting LoadSettings()
        {
            // A null DefaultSettings is skipped; otherwise defaults without a customer get the
            // application id before the base load runs.
            if (DefaultSettings != null && string.IsNullOrEmpty(DefaultSettings.Customer))
            {
                DefaultSettings.Customer = AppInfoManager.GetAppId();
            }

            return base.LoadSettings();
        }
    }
}
