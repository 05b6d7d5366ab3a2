/*
 * Builds the settings for a custom daily order summary from three elements under the root: a list
 * of order-state Guids, a promo-only flag and a label key. Each value is read by its own helper
 * from the same document. The state list and the flag fall back to an empty list and false when
 * their elements are absent, while the label key must be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Settings
{
    public class OrderCustomDaySummaryProvider : BaseSettingsProvider<OrderCustomDaySummaryDto>
    {
        public const string IncludeOrderStatesKey = "order-states-ids";
        public const string IncludePromoProductsOnlyKey = "include-promo-products-only";
        public const string LabelKeyKey = "label-key";

        public override OrderCustomDaySummaryDto ParseSettings(Common.Domain.ModuleSetting ms)
        {
            return new OrderCustomDaySummaryDto
            {
                IncludeOrderStateIds = ParseOrderStates(ms.Data),
                IncludePromoProductsOnly = ParsePromoProductsOnly(ms.Data),
                LabelKey = ParseLabelKey(ms.Data),
            };
        }

        /// <summary>
        /// Returns an empty list when the order-states-ids element is absent; a malformed Guid in
        /// any key throws FormatException.
        /// </summary>
        private IList<Guid> ParseOrderStates(XDocument doc)
        {
            IList<Guid> ret = new List<Guid>();
            var orderStates = doc.Root.Element(IncludeOrderStatesKey);
            if (orderStates != null)
            {
                // Elements reads only direct key children, unlike the descendant walks in the
                // other providers.
                var keys = orderStates.Elements("key").ToList();
                if (orderStates != null)
                {
                    foreach (var key in keys)
                    {
                        ret.Add(new Guid(key.Value));
                    }
                }
            }

            return ret;
        }

        private bool ParsePromoProductsOnly(XDocument doc)
        {
            var elem = doc.Root.Element(IncludePromoProductsOnlyKey);
            // An absent element means false; a present element must contain "true" or "false" in
            // any case, otherwise bool.Parse throws FormatException.
            return elem != null ? bool.Parse(elem.Value) : false;
        }

        private string ParseLabelKey(XDocument doc)
        {
            // The label-key element is required: if it is absent, Element returns null and reading
            // Value throws NullReferenceException.
            return doc.Root.Element(LabelKeyKey).Value;
        }
    }
}
