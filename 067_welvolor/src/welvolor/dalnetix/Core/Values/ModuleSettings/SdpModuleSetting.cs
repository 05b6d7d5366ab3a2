/*
 * Maps the SDP settings block to a list of report subscriptions that are tied to sales export. The
 * base helper GetComplex locates the "reports-after-sales-export" data and passes each entry's XML
 * element to SdpReportSubscription.Create.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class SdpModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "SDP_SETTING";
            }
        }

        public List<SdpReportSubscription> ReportsAfterSalesExport
        {
            get { return GetComplex<SdpReportSubscription>("reports-after-sales-export", SdpReportSubscription.Create); }
        }

        public class SdpReportSubscription
        {
            public string Name { get; set; }
            public int MinPeriodLength { get; set; }
            public Guid RsSettingId { get; set; }
            public Guid SubscriptionId { get; set; }

            /// <summary>
            /// Each attribute is optional; a missing one leaves its default (Name null,
            /// MinPeriodLength 0, the Guid properties Guid.Empty).
            /// </summary>
            public static SdpReportSubscription Create(XElement root)
            {
                var entity = new SdpReportSubscription();

                var att = root.Attribute("name");
                if (att != null)
                    entity.Name = att.Value;

                att = root.Attribute("min-period");
                if (att != null)
                    entity.MinPeriodLength = int.Parse(att.Value);

                att = root.Attribute("rs-setting-id");
                if (att != null)
                    entity.RsSettingId = new Guid(att.Value);

                att = root.Attribute("subscription-id");
                if (att != null)
                    entity.SubscriptionId = new Guid(att.Value);

                return entity;
            }
        }
    }
}
