/*
 * Sales data search criteria that write and read themselves as XML through IXmlSerializable.
 * WriteXml emits scalar settings as elements, nests the target group id under TargetGroup and Id,
 * writes the two optional ids only when set and each id list only when it has entries. ReadXml
 * matches elements by name, so their order does not matter, and any setting without an element
 * keeps what the instance already held, such as the constructor defaults.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData
{
    using Dalnetix.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class SalesDataSearchDto : IXmlSerializable
    {
        /// <summary>
        /// Eight digits of year, month and day with no separators; WriteContent formats every
        /// DateTime with it, so any time of day is lost on a write-then-read round trip.
        /// </summary>
        private const string DateFormat = "yyyyMMdd";

        /// <summary>
        /// SelectedPeriods and Distributors start empty, while GeoUnits, Products, Brands,
        /// InstitutionTypes and TOStates stay null; WriteListContent treats null and empty alike.
        /// </summary>
        public SalesDataSearchDto()
        {
            SelectedPeriods = new List<Guid>();
            Distributors = new List<Guid>();
            GroupByTerritory = SalesDataTerritoryType.District;
            GroupByForm = SalesDataFormType.Brand;
            TargetGroupView = SalesDataTargetGroupViewType.None;
            CountOrPrice = "count";
        }

        /// <summary>
        /// Derived from GroupPeriod and never serialized, so it follows whatever GroupPeriod is
        /// read back.
        /// </summary>
        public bool IsRange => GroupPeriod == SalesPeriodType.Range;

        public List<Guid> SelectedPeriods { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public SalesPeriodType GroupPeriod { get; set; }

        public SalesDataFormType GroupByForm { get; set; }

        public SalesDataTerritoryType GroupByTerritory { get; set; }

        public List<Guid> GeoUnits { get; set; }

        public List<Guid> Products { get; set; }

        public List<Guid> Brands { get; set; }

        public bool InstitutionDetail { get; set; }

        public bool MergeReplacedInstitutions { get; set; }

        public List<Guid> TOStates { get; set; }

        public Guid TargetGroupId { get; set; }

        public SalesDataTargetGroupViewType TargetGroupView { get; set; }

        public bool ShowInstitutionWithoutSales { get; set; }

        public string CountOrPrice { get; set; }

        public List<Guid> Distributors { get; set; }

        public SalesDataWarehouseGrouping DistributorGrouping { get; set; }

        public List<Guid> InstitutionTypes { get; set; }

        public bool ShowDiscount { get; set; }

        public SalesDataPlanType Plan { get; set; }

        public bool NegativeSales { get; set; }

        public Guid? SelectedOrgUnit { get; set; }

        public Guid? SelectedUser { get; set; }

        public string FullText { get; set; }

        /// <summary>
        /// IXmlSerializable expects null here; the layout is defined by ReadXml and WriteXml alone.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var readNext = true;
            // When readNext is false the short-circuit skips Read, so the node a handled element
            // left the reader on is inspected; the loop ends only when Read reports the end of
            // input.
            while (!readNext || reader.Read())
            {
                readNext = true;
                // Self-closing elements are skipped, leaving the matching property unchanged.
                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    // ReadElementContentAsString in each case moves the reader past the element,
                    // onto the next node, so that node is examined before reading again.
                    reader.MoveToContent();
                    // Cleared before the switch because every handled case has already moved past
                    // its element; the default case sets it back.
                    readNext = false;
                    switch (reader.Name)
                    {
                        case "CountOrPrice":
                            CountOrPrice = reader.ReadElementContentAsString();
                            break;
                        case "DateFrom":
                            // Accepts the compact DateFormat, an ISO-style time with seconds, or
                            // the same with a UTC offset; with DateTimeStyles.None an offset value
                            // is converted to local time, and other text throws FormatException.
                            DateFrom = DateTime.ParseExact(
                                reader.ReadElementContentAsString(),
                                new[] { DateFormat, "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:sszzz" },
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None);
                            break;
                        case "DateTo":
                            DateTo = DateTime.ParseExact(
                                reader.ReadElementContentAsString(),
                                new[] { DateFormat, "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:sszzz" },
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None);
                            break;
                        case "DistributorGrouping":
                            DistributorGrouping = EnumHelper.ReadElementContentAsEnum<SalesDataWarehouseGrouping>(reader);
                            break;
                        case "ShowDiscount":
                            // bool.Parse accepts True or False in any case, matching what WriteXml
                            // writes through ToString, and throws on text such as 1 or 0.
                            ShowDiscount = bool.Parse(reader.ReadElementContentAsString());
                            break;
                        case "ShowInstitutionWithoutSales":
                            ShowInstitutionWithoutSales = bool.Parse(reader.ReadElementContentAsString());
                            break;
                        case "TargetGroupView":
                            TargetGroupView = EnumHelper.ReadElementContentAsEnum<SalesDataTargetGroupViewType>(reader);
                            break;
                        case "GroupByTerritory":
                            GroupByTerritory = EnumHelper.ReadElementContentAsEnum<SalesDataTerritoryType>(reader);
                            break;
                        case "GroupByForm":
                            GroupByForm = EnumHelper.ReadElementContentAsEnum<SalesDataFormType>(reader);
                            break;
                        case "GroupPeriod":
                            GroupPeriod = EnumHelper.ReadElementContentAsEnum<SalesPeriodType>(reader);
                            break;
                        case "Plan":
                            Plan = EnumHelper.ReadElementContentAsEnum<SalesDataPlanType>(reader);
                            break;
                        case "InstitutionDetail":
                            InstitutionDetail = bool.Parse(reader.ReadElementContentAsString());
                            break;
                        // The id is nested as TargetGroup/Id. When there is no Id child, continue
                        // moves on and TargetGroupId stays as it was.
                        case "TargetGroup":
                            if (!reader.ReadToDescendant("Id"))
                            {
                                continue;
                            }
                            // Throws FormatException on malformed text; the hyphenated form
                            // WriteXml produces parses back.
                            TargetGroupId = new Guid(reader.ReadElementContentAsString());
                            break;
                        // Must stay identical to the name WriteXml uses for NegativeSales, or the
                        // value is silently not read.
                        case "negative-sales":
                            NegativeSales = bool.Parse(reader.ReadElementContentAsString());
                            break;
                        case "SelectedPeriods":
                            // Replaces the constructor's list and leaves the reader on the
                            // SelectedPeriods end element, which the next pass passes over as a
                            // non-element.
                            SelectedPeriods = ReadIdList(reader);
                            break;
                        case "GeoUnits":
                            GeoUnits = ReadIdList(reader);
                            break;
                        case "Products":
                            Products = ReadIdList(reader);
                            break;
                        case "Brands":
                            Brands = ReadIdList(reader);
                            break;
                        case "Distributors":
                            Distributors = ReadIdList(reader);
                            break;
                        case "InstitutionTypes":
                            InstitutionTypes = ReadIdList(reader);
                            break;
                        case "TOStates":
                            TOStates = ReadIdList(reader);
                            break;
                        case "SelectedOrgUnit":
                            // Present only when WriteXml had a value, so a missing element leaves
                            // the id null.
                            SelectedOrgUnit = new Guid(reader.ReadElementContentAsString());
                            break;
                        case "SelectedUser":
                            SelectedUser = new Guid(reader.ReadElementContentAsString());
                            break;
                        case "FullText":
                            FullText = reader.ReadElementContentAsString();
                            break;
                        // Unrecognised elements are not skipped whole: Read steps into their
                        // children, and a child whose name matches a case is read as that setting.
                        default:
                            readNext = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the text of each non-empty Id element until the end element named like the list
        /// header, ignoring wrapper names. Example: GeoUnits holding two GeoUnitVO elements, each
        /// with an Id, yields those two Guids in document order.
        /// </summary>
        private static List<Guid> ReadIdList(XmlReader reader)
        {
            // Captured first because Name changes as the reader moves through the children.
            var valueName = reader.Name;
            var list = new List<Guid>();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == valueName)
                {
                    break;
                }
                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement && reader.Name == "Id")
                {
                    // Reading the content moves past Id; in WriteListContent's layout the next
                    // node closes the wrapper or is whitespace, so the loop's Read skips nothing
                    // needed.
                    list.Add(new Guid(reader.ReadElementContentAsString()));
                }
            }
            return list;
        }

        /// <summary>
        /// Opens one element per path entry, writes the value as text, then closes as many, so
        /// TargetGroup and Id give an Id inside TargetGroup. DateTime uses DateFormat; other values
        /// use ToString, giving enum names and True or False.
        /// </summary>
        private static void WriteContent(XmlWriter writer, object value, params string[] paths)
        {
            foreach (var item in paths)
            {
                writer.WriteStartElement(item);
            }

            var content = value is DateTime dateTime
                ? dateTime.ToString(DateFormat)
                : value.ToString();

            writer.WriteString(content);

            for (var i = 0; i < paths.Length; i++)
            {
                writer.WriteEndElement();
            }
        }

        private static void WriteListContent(XmlWriter writer, List<Guid> list, string header, string elementName)
        {
            // Writing nothing here means an empty GeoUnits reads back as null, and an empty
            // Distributors reads back as the constructor's empty list.
            if (list == null || !list.Any())
            {
                return;
            }
            writer.WriteStartElement(header);
            foreach (var item in list)
            {
                // Each item becomes header, elementName, then Id, the shape ReadIdList scans.
                WriteContent(writer, item, elementName, "Id");
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Through XmlSerializer the enclosing element is written by the serializer, so only child
        /// elements are produced here.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            WriteContent(writer, CountOrPrice, "CountOrPrice");
            WriteContent(writer, DistributorGrouping, "DistributorGrouping");
            WriteContent(writer, ShowDiscount, "ShowDiscount");
            WriteContent(writer, ShowInstitutionWithoutSales, "ShowInstitutionWithoutSales");
            WriteContent(writer, TargetGroupView, "TargetGroupView");
            WriteContent(writer, GroupByTerritory, "GroupByTerritory");
            WriteContent(writer, GroupByForm, "GroupByForm");
            WriteContent(writer, InstitutionDetail, "InstitutionDetail");
            WriteContent(writer, Plan, "Plan");
            // Nested so ReadXml's search for an Id descendant of TargetGroup finds it.
            WriteContent(writer, TargetGroupId, "TargetGroup", "Id");
            WriteContent(writer, DateFrom, "DateFrom");
            WriteContent(writer, DateTo, "DateTo");
            WriteContent(writer, GroupPeriod, "GroupPeriod");
            WriteContent(writer, NegativeSales, "negative-sales");
            if (SelectedOrgUnit.HasValue)
            {
                WriteContent(writer, SelectedOrgUnit.Value, "SelectedOrgUnit");
            }
            if (SelectedUser.HasValue)
            {
                WriteContent(writer, SelectedUser.Value, "SelectedUser");
            }

            // Only the header names must match ReadXml's cases; ReadIdList ignores the item
            // wrapper names.
            WriteListContent(writer, GeoUnits, "GeoUnits", "GeoUnitVO");
            WriteListContent(writer, Products, "Products", "ProductVO");
            WriteListContent(writer, Brands, "Brands", "ProductBrandVO");
            WriteListContent(writer, Distributors, "Distributors", "DistributorVO");
            WriteListContent(writer, InstitutionTypes, "InstitutionTypes", "InstitutionTypeVO");
            WriteListContent(writer, SelectedPeriods, "SelectedPeriods", "PeriodVO");
            WriteListContent(writer, TOStates, "TOStates", "TOState");
        }
    }
}
