/*
 * Reads a module setting stored under a fixed key and turns its XML data into typed values:
 * product and distributor pairs with validity windows, a source path, notification addresses and a
 * list of state ids. The product list and the state list are each built on first read from the
 * setting's Data document. They are then kept in fields, so later reads return the same list
 * objects without parsing again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class DisabledProductForWholesaler
    {
        public Guid ProductId { get; set; }
        public Guid DistributorId { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }


    public class DisableProductByWholesalerModuleSetting : ModuleSettingVO
    {
        private List<DisabledProductForWholesaler> _disabledProducts = null;

        public override string SettingsKey { get { return "TO_DISABLE_PRODUCT_BY_WHOLESALER"; } }

        public List<DisabledProductForWholesaler> DisabledProducts
        {
            get
            {
                // A null field means the list is not loaded yet. LoadProducts replaces it with a
                // list that may be empty but is not null.
                if (_disabledProducts == null)
                {
                    LoadProducts();
                }
                return _disabledProducts;
            }
        }

        public string SourcePath { get { return GetValue("source-path"); } }
        /// <summary>
        /// ToList runs on every read, so callers get a new list each time and changes made to it
        /// are not kept.
        /// </summary>
        public List<string> EmailNotify { get { return GetKeyListValue("email-notify").ToList(); } }

        private void LoadProducts()
        {
            // The list is assigned before the items check, so a setting without an items element
            // yields an empty list.
            _disabledProducts = new List<DisabledProductForWholesaler>();
            if (Data.Root.Element("items") == null) return;
            // DescendantNodes walks every element nested anywhere under items, not only direct
            // children, and each one becomes an entry.
            foreach (var el in Data.Root.Element("items").DescendantNodes().OfType<System.Xml.Linq.XElement>())
            {
                DisabledProductForWholesaler prd = new DisabledProductForWholesaler();


                // Each attribute is optional. When one is missing or does not parse, its field
                // keeps the default (Guid.Empty for ids, DateTime.MinValue for dates), and the
                // entry is still added.
                var atDId = el.Attribute("distributor-id");
                Guid dId;
                if (atDId != null && Guid.TryParse(atDId.Value, out dId))
                {
                    prd.DistributorId = dId;
                }
                var atId = el.Attribute("product-id");
                Guid id;
                if (atId != null && Guid.TryParse(atId.Value, out id))
                {
                    prd.ProductId = id;
                }

                var atFrm = el.Attribute("valid-from");
                DateTime from;
                if (atFrm != null && DateTime.TryParse(atFrm.Value, out from))
                {
                    prd.ValidFrom = from;
                }

                var atTo = el.Attribute("valid-to");
                DateTime to;
                if (atTo != null && DateTime.TryParse(atTo.Value, out to))
                {
                    prd.ValidTo = to;
                }

                _disabledProducts.Add(prd);

            }
        }

        private List<Guid> _clearPiecesWhenBlockedInStates = null;
        public List<Guid> ClearPiecesWhenBlockedInStates
        {
            get
            {
                if (_clearPiecesWhenBlockedInStates != null)
                    return _clearPiecesWhenBlockedInStates;

                // Each listed value goes to the Guid constructor, so a value that is not a GUID
                // throws FormatException on first read and the field stays null.
                _clearPiecesWhenBlockedInStates = GetKeyListValue("clear-pieces-when-blocked-for-state")
                    .Select(x => new Guid(x)).ToList();
                return _clearPiecesWhenBlockedInStates;

            }
        }
    }
}
