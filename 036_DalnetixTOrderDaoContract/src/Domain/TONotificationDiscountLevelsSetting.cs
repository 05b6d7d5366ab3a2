/*
 * Wraps a module setting stored under TRANSFERORDERS_NOTIF_LIMITS and exposes it as typed values.
 * Two group ids and a template string are read through base class helpers, and per-product
 * discount limits are parsed straight from the setting's XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    public class TONotificationDiscountLevelsSetting: ModuleSetting
    {

        private const string UserGroupAKey = "user-group-a";
        private const string UserGroupBKey = "user-group-b";
        private const string ProductLimitsKey = "product-limits";
        private const string ProductIdKey = "product-id";
        private const string MaxDiscountGroupAKey = "max-discount-group-a";
        private const string MaxDiscountGroupBKey = "max-discount-group-b";
        private const string NotificationTemplateKey = "notification-template";


        public override string SettingsKey
        {
            get { return "TRANSFERORDERS_NOTIF_LIMITS"; }
        }

        public TONotificationDiscountLevelsSetting(ModuleSetting ms) : base(ms)
        {
        }

        public Guid UserGroupA
        {
            get { return GetGuidValue(UserGroupAKey); }
        }

        public Guid UserGroupB
        {
            get { return GetGuidValue(UserGroupBKey); }
        }

        public string NotificationTemplate
        {
            get { return GetValue(NotificationTemplateKey); }
        }

        public IEnumerable<Tuple<Guid, decimal, decimal>> ProductLimits
        {
            get
            {
                // Only a product-limits element directly under the root is used; when it is absent
                // the getter returns an empty list, so it never returns null.
                var arrayEl = Data.Root.Element(ProductLimitsKey);
                if (arrayEl != null)
                {
                    // Every element nested at any depth becomes one tuple of (product id, group A
                    // limit, group B limit). The query is deferred, so parsing reruns on each
                    // enumeration. A missing attribute throws NullReferenceException and a
                    // malformed id throws FormatException. Decimals parse with the current
                    // culture, e.g. max-discount-group-a="5" gives 5.
                    return arrayEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new Tuple<Guid, decimal, decimal>(
                        Guid.Parse(keyEl.Attribute(ProductIdKey).Value),
                        Convert.ToDecimal(keyEl.Attribute(MaxDiscountGroupAKey).Value),
                        Convert.ToDecimal(keyEl.Attribute(MaxDiscountGroupBKey).Value)));
                }
                IEnumerable<Tuple<Guid, decimal, decimal>> result = new List<Tuple<Guid, decimal, decimal>>();
                return result;
            }
        }


    }
}
