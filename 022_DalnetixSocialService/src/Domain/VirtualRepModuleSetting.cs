/*
 * Reads the virtual-rep module settings from the XML held by a wrapped ModuleSetting. TokenServer
 * and MeetServer choose among repeated elements by an optional env attribute, depending on whether
 * the app runs in production. When no element qualifies they fall back to the base GetValue
 * lookup, while Customer reads its key directly. VirtualRepSettingsProvider builds one of these
 * each time it parses settings.
 */
using System;
using System.Xml.XPath;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System.Xml.Linq;
using PRIVONOR.Configuration;

namespace Dalnetix.Social.Service.Domain
{
    public class VirtualRepModuleSetting : ModuleSetting
    {
        public const string TokenServerKey = "token-server";
        public const string MeetServerKey = "meet-server";
        public const string CustomerKey = "customer";
        public override string SettingsKey => "VREP_SETTINGS";

        /// <summary>
        /// Only the Data of ms is taken over; the wrapper reads everything from it.
        /// </summary>
        public VirtualRepModuleSetting(ModuleSetting ms)
        {
            this.Data = ms.Data;
        }

        public string TokenServer
        {
            get
            {
                // Elements yields every direct child of the root named token-server in document
                // order, and the first accepted element wins.
                var tokenelements = this.Data.Root.Elements(TokenServerKey);
                if (tokenelements == null)
                {
                    return null;
                }
                var prod = AppConfiguration.IsProduction;
                foreach (var ele in tokenelements)
                {
                    var attr = ele.Attribute("env");
                    string attrvalue = null;
                    if (attr != null)
                    {
                        attrvalue = attr.Value;
                    }
                    // Example: in production, an element with env missing, empty or live in any
                    // case is accepted, and env=test is skipped. Outside production only env=live
                    // is skipped, so an element without env serves both environments.
                    if (prod)
                    {
                        if (!string.IsNullOrEmpty(attrvalue)
                            && !"live".Equals(attrvalue, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        return ele.Value;
                    }
                    else
                    {
                        if ("live".Equals(attrvalue, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        return ele.Value;
                    }
                }
                // Reached when no element was accepted, for example a production run whose only
                // token-server element has env=test.
                return GetValue(TokenServerKey);
            }
        }

        public string MeetServer
        {
            get
            {
                // Same selection as TokenServer, applied to meet-server elements;
                // VirtualRepSettingsProvider replaces an empty result with a default.
                var tokenelements = this.Data.Root.Elements(MeetServerKey);
                if (tokenelements == null)
                {
                    return null;
                }
                var prod = AppConfiguration.IsProduction;
                foreach (var ele in tokenelements)
                {
                    var attr = ele.Attribute("env");
                    string attrvalue = null;
                    if (attr != null)
                    {
                        attrvalue = attr.Value;
                    }
                    if (prod)
                    {
                        if (!string.IsNullOrEmpty(attrvalue) 
                            && !"live".Equals(attrvalue, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        return ele.Value;
                    }
                    else
                    {
                        if ("live".Equals(attrvalue, StringComparison.InvariantCultureIgnoreCase)) {
                            continue;
                        }
                        return ele.Value;
                    }
                }
                return GetValue(MeetServerKey);
            }
        }
        /// <summary>
        /// Customer has no env handling; an empty value makes VirtualRepSettingsProvider use the
        /// application id instead.
        /// </summary>
        public string Customer => GetValue(CustomerKey);
    }
}
