/*
 * Reads the transfer-order stock whitelist from this module setting's XML and exposes it as a list
 * that is built on first access. Load walks the "whitelists" element and turns each element
 * beneath it into one StockMinimalWhiteList, parsing its attributes into typed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public class StockMinimalWhiteListModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// Attribute names read from each whitelist element; Load parses their values.
        /// </summary>
        const string InstitutionElement = "institution-nif";
        const string ProductElement = "product-id";
        const string ReservedPiecesElement = "reserved-pieces";
        const string ValidFromElement = "valid-from";
        const string ValidToElement = "valid-to";

        List<StockMinimalWhiteList> _whiteList;

        public override string SettingsKey => "TO_STOCK_MINIMAL_WHITELIST";

        public List<StockMinimalWhiteList> WhiteList
        {
            get
            {
                // Null means "not yet loaded"; after the first call the getter returns the same
                // list without reading the XML again.
                if (_whiteList == null)
                {
                    Load();
                }
                return _whiteList;
            }
        }

        void Load()
        {
            // The list is created before the early return, so a missing "whitelists" element gives
            // an empty list that is cached just like a filled one.
            _whiteList = new List<StockMinimalWhiteList>();

            if ((Data.Root.Element("whitelists") == null))
            {
                return;
            }

            // DescendantNodes reaches elements at any depth, not only direct children, so each
            // nested element also becomes an entry.
            foreach (var white in Data.Root.Element("whitelists").DescendantNodes().OfType<XElement>())
            { 
                var newElement = new StockMinimalWhiteList();
                newElement.InstitutionICO = white.Attribute(InstitutionElement)?.Value;
                // An absent or unparsable attribute fails TryParse and leaves that property at its
                // default, but the entry is still added. DateTime.TryParse below uses the current
                // culture.
                if (Guid.TryParse(white.Attribute(ProductElement)?.Value, out var productId))
                {
                    newElement.ProductId = productId;
                }

                if (int.TryParse(white.Attribute(ReservedPiecesElement)?.Value, out var reserved))
                {
                    newElement.PiecesReserved = reserved;
                }

                if (DateTime.TryParse(white.Attribute(ValidFromElement)?.Value, out var validFrom))
                {
                    newElement.ValidFrom = validFrom;
                }

                if (DateTime.TryParse(white.Attribute(ValidToElement)?.Value, out var validTo))
                {
                    newElement.ValidTo = validTo;
                }

                _whiteList.Add(newElement);
            }
        }
    }
}
