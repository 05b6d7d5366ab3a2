/*
 * Converts the module setting that lists products blocked per distributor between its stored XML
 * and a DTO. ParseSettings fills the DTO with every distributor and product from the enumeration
 * tables, sorted by name, as choices for editing. It then reads one row per item element.
 * GetXmlData writes the rows back as item elements under settings/items. Both directions use the
 * same attribute names and the yyyy-MM-dd format from the constants, so a row written by
 * GetXmlData parses back to the same ids and day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Settings
{
    public class DisableProductsForDistributorSettingProvider : BaseSettingsProvider<DisableProductsForDistributorModuleSettingDto>
    {
        /// <summary>
        /// The getter always returns this key and the setter discards any value, so assigning
        /// SettingsKey has no effect.
        /// </summary>
        public override string SettingsKey { get => "TO_DISABLE_PRODUCT_BY_WHOLESALER"; set { } }
        public override DisableProductsForDistributorModuleSettingDto ParseSettings(Common.Domain.ModuleSetting ms)
        {
            var ret = new DisableProductsForDistributorModuleSettingDto();
            // ParentId is null for a distributor without a parent; sorting by Name gives an
            // alphabetical list.
            ret.Distributors = Distributors.ET.Select(d => new DisableProductsForDistributorModuleSettingDto.DistributorSelectorDto { Id = d.Id, Name = d.Name, ParentId = d.Parent?.Id }).OrderBy(d => d.Name).ToList();
            // Each label is the name followed by the Sukl code in brackets, for example Name "A"
            // and Sukl "1" give "A (1)"; the list is sorted by that label.
            ret.Products = Products.ET.Select(p => new KeyValuePair<Guid, string>(p.Id, $"{p.Name} ({p.Sukl})")).OrderBy(kvp => kvp.Value).ToList();
            ret.Rows = new List<DisableProductsForDistributorModuleSettingDto.SettingRow>();

            // Root is expected to exist; a document without an items element yields zero rows
            // rather than an error.
            var items = ms.Data.Root.Element("items");
            if (items != null)
            {
                // DescendantNodes walks every depth, so an element nested inside an item also
                // becomes a row.
                foreach (var item in items.DescendantNodes().OfType<XElement>())
                {
                    var row = new DisableProductsForDistributorModuleSettingDto.SettingRow();
                    // Both id attributes are required: a missing one throws NullReferenceException
                    // and a non-Guid value throws FormatException, which stops the whole parse.
                    row.DistributorId = Guid.Parse(item.Attribute(DistributorIdKey).Value);
                    row.ProductId = Guid.Parse(item.Attribute(ProductIdKey).Value);
                    // Each date attribute is optional, and the row's date stays null when the
                    // attribute is absent.
                    if (item.Attribute(DateFromKey) != null)
                    {
                        // ParseExact with the invariant culture accepts only the exact
                        // year-month-day form; any added time part makes it throw FormatException.
                        row.DateFrom = DateTime.ParseExact(item.Attribute(DateFromKey).Value, DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (item.Attribute(DateToKey) != null)
                    {
                        row.DateTo = DateTime.ParseExact(item.Attribute(DateToKey).Value, DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    ret.Rows.Add(row);
                }
            }

            return ret;
        }

        private const string DistributorIdKey = "distributor-id";
        private const string ProductIdKey = "product-id";
        private const string DateFromKey = "date-from";
        private const string DateToKey = "date-to";
        private const string DateTimeFormat = "yyyy-MM-dd";

        protected override XDocument GetXmlData(DisableProductsForDistributorModuleSettingDto settings)
        {
            // Starting from an empty items container means a settings object with no rows still
            // produces a document that ParseSettings reads as zero rows.
            var xDoc = XDocument.Parse("<settings><items/></settings>");
            var items = xDoc.Root.Element("items");

            // A null Rows list is written as an empty items element.
            if (settings.Rows != null)
            {
                foreach (var item in settings.Rows)
                {
                    var el = new XElement("item");
                    el.Add(new XAttribute(DistributorIdKey, item.DistributorId));
                    el.Add(new XAttribute(ProductIdKey, item.ProductId));
                    if (item.DateFrom != null)
                    {
                        // Only the date part is written, so any time of day is dropped and parses
                        // back as midnight.
                        el.Add(new XAttribute(DateFromKey, item.DateFrom.Value.ToString(DateTimeFormat)));
                    }
                    if (item.DateTo != null)
                    {
                        el.Add(new XAttribute(DateToKey, item.DateTo.Value.ToString(DateTimeFormat)));
                    }
                    items.Add(el);
                }
            }

            return xDoc;
        }
    }
}
