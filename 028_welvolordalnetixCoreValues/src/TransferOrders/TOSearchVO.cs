/*
 * Holds the filter settings for a transfer-order search and converts them to and from XML by hand
 * through IXmlSerializable. WriteXml emits one child element per setting, leaving out Owners,
 * States and Periods when they are empty and the two number strings when they are null. ReadXml
 * looks each section up by element name, so the order of the elements does not matter. On read,
 * every section has its own try/catch, so a malformed section falls back to an empty list, null,
 * false or a boundary date without affecting the others. Element names and formats must stay
 * matched between the two methods for a written search to read back the same.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.SearchObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.TransferOrder;
using System.Globalization;
using Dalnetix.Common.Service.Contract.Dto;
using SalesData = Dalnetix.Common.Service.Contract.Dto.SalesData;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    /// <summary>
    /// The settings are plain properties with no validation. Only IsRange is derived from other
    /// state, and it is never written to XML.
    /// </summary>
    public class TOSearchVO : IXmlSerializable
    {
        public List<UserVO> Owners { get; set; }
        /// <summary>
        /// States is an untyped list. WriteXml casts every entry to TOtemplateInstanceStateTypeVO
        /// in its foreach, so adding an object of any other type makes writing throw an
        /// InvalidCastException.
        /// </summary>
        [XmlArrayItem("TOtemplateInstanceStateTypeVO", typeof(TOtemplateInstanceStateTypeVO))]
        public ArrayList States { get; set; }
        /// <summary>
        /// Only the day survives serialization, because WriteXml keeps dd/MM/yyyy and drops the
        /// time of day. A missing or unparsable value reads back as DateTime.MinValue here and as
        /// DateTime.MaxValue for DateTo.
        /// </summary>
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public InstitutionVO Institution { get; set; }
        public List<ConditionItem> Conditions { get; set; }
        public List<ProductBrandVO> Brands { get; set; }
        public List<TOtemplateVO> Templates { get; set; }
        public List<DistributorVO> Distributors { get; set; }
        public List<PeriodVO> SelectedPeriods { get; set; }
        public SalesData.SalesPeriodType GroupPeriod { get; set; }
        public bool ShowEmptyProducts { get; set; }
        public List<ProductVO> Products { get; set; }
        public bool ShowAreaRelations { get; set; }
        public OrgUnitVO OrgUnit { get; set; }
        public List<TOtemplateFSMTypeVO> FSMTypes { get; set; }
        /// <summary>
        /// ReadXml assigns DistributorNumber and OrderNumber only when their element exists, so a
        /// missing element leaves the current value in place. WriteXml omits them when they are
        /// null, so null stays null on a fresh instance.
        /// </summary>
        public string DistributorNumber { get; set; }
        public string OrderNumber { get; set; }

        /// <summary>
        /// This is true only for SalesPeriodType.Range. It is recomputed from GroupPeriod each time
        /// and is not serialized itself.
        /// </summary>
        public bool IsRange
        {
            get { return GroupPeriod == SalesData.SalesPeriodType.Range; }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Returning null means no schema is supplied for this type.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // With a null reader every property keeps its current value, including the defaults of
            // a new instance.
            if (reader == null)
                return;

            // Every section below reads the direct children of this one element by name.
            XElement root = SerializationHelper.GetRootElement(reader);

            try
            {
                // The list is created before the loop. If any template fails to parse (a bad Guid,
                // or a missing TOtemplateTypeVO or TOtemplateFSMTypeVO), the catch replaces the
                // partly filled list with an empty one, so one bad template drops them all. A
                // missing Templates element also ends in the catch, because Element returns null
                // and the following call throws.
                Templates = new List<TOtemplateVO>();
                foreach (XElement xTemplate in root.Element("Templates").Elements("TOtemplateVO"))
                {
                    TOtemplateVO template = new TOtemplateVO();
                    template.Id = new Guid(xTemplate.Element("Id").Value);
                    template.Name = SerializationHelper.ParseString(xTemplate, "Name");
                    XElement xTOtemplateType = xTemplate.Element("TOtemplateTypeVO");
                    template.Type = new TOtemplateTypeVO();
                    template.Type.Id = new Guid(xTOtemplateType.Element("Id").Value);
                    template.Type.SortNo = SerializationHelper.ParseInt(xTOtemplateType, "SortNo");
                    template.Type.TypeKey = SerializationHelper.ParseString(xTOtemplateType, "TypeKey");
                    template.Type.TypeName = SerializationHelper.ParseString(xTOtemplateType, "TypeName");
                    template.Type.BeTypeNumber = SerializationHelper.ParseInt(xTOtemplateType, "BeTypeNumber");
                    xTOtemplateType = xTemplate.Element("TOtemplateFSMTypeVO");
                    template.TOtemplateFSMType = new TOtemplateFSMTypeVO();
                    template.TOtemplateFSMType.Id = new Guid(xTOtemplateType.Element("Id").Value);
                    template.TOtemplateFSMType.SortNo = SerializationHelper.ParseInt(xTOtemplateType, "SortNo");
                    template.TOtemplateFSMType.TypeKey = SerializationHelper.ParseString(xTOtemplateType, "TypeKey");
                    template.TOtemplateFSMType.TypeName = SerializationHelper.ParseString(xTOtemplateType, "TypeName");
                    template.TOtemplateFSMType.BeTypeNumber = SerializationHelper.ParseInt(xTOtemplateType, "BeTypeNumber");
                    Templates.Add(template);
                }
            }
            catch
            {
                Templates = new List<TOtemplateVO>();
            }

            try
            {
                Brands = new List<ProductBrandVO>();
                // As with templates, a missing Brands element or a brand without
                // ProductBrandTypeVO throws into the catch and leaves Brands empty.
                foreach (XElement xBrand in root.Element("Brands").Elements("ProductBrandVO"))
                {
                    ProductBrandVO brand = new ProductBrandVO();
                    brand.Id = new Guid(xBrand.Element("Id").Value);
                    brand.ProductBrandName = SerializationHelper.ParseString(xBrand, "ProductBrandName");
                    XElement xProductBrandType = xBrand.Element("ProductBrandTypeVO");
                    brand.Type = new ProductBrandTypeVO();
                    brand.Type.Id = new Guid(xProductBrandType.Element("Id").Value);
                    brand.Type.SortNo = SerializationHelper.ParseInt(xProductBrandType, "SortNo");
                    brand.Type.TypeKey = SerializationHelper.ParseString(xProductBrandType, "TypeKey");
                    brand.Type.TypeName = SerializationHelper.ParseString(xProductBrandType, "TypeName");
                    brand.Type.BeTypeNumber = SerializationHelper.ParseInt(xProductBrandType, "BeTypeNumber");
                    Brands.Add(brand);
                }
            }
            catch
            {
                Brands = new List<ProductBrandVO>();
            }

            try
            {
                Conditions = new List<ConditionItem>();
                // A missing Conditions element throws here, and the catch leaves an empty list.
                foreach (XElement xCondition in root.Element("Conditions").Elements("ConditionItem"))
                {
                    ConditionItem condition = new ConditionItem();
                    condition.Condition = SerializationHelper.ParseString(xCondition, "Condition");
                    condition.ConditionValue1 = SerializationHelper.ParseString(xCondition, "ConditionValue1");
                    condition.ConditionValue2 = SerializationHelper.ParseString(xCondition, "ConditionValue2");
                    condition.ItemDisplayName = SerializationHelper.ParseString(xCondition, "ItemDisplayName");
                    condition.ItemKey = SerializationHelper.ParseString(xCondition, "ItemKey");
                    Conditions.Add(condition);
                }
            }
            catch
            {
                Conditions = new List<ConditionItem>();
            }

            try
            {
                XElement xInfo = root.Element("Institution");
                // The lowercase id matches what WriteXml writes. WriteXml always writes an
                // Institution element, which is empty when Institution is null, so this check
                // leaves Institution unassigned for an empty element instead of throwing.
                if (xInfo != null && xInfo.Element("id") != null)
                {
                    Institution = new InstitutionVO();
                    Institution.Id = new Guid(xInfo.Element("id").Value);
                    Institution.CompanyName = xInfo.Element("CompanyName").Value;
                    Institution.Dic = xInfo.Element("DIC").Value;
                    Institution.IBAN = xInfo.Element("IBAN").Value;
                    // An empty VDL becomes -1. For example, a null VDL is written by
                    // int?.ToString() as an empty string and therefore reads back as -1, not null.
                    // A non-numeric value throws, and the catch sets Institution to null.
                    Institution.VDL = new int?(xInfo.Element("VDL").Value != string.Empty ? System.Int32.Parse(xInfo.Element("VDL").Value) : -1);

                    // xInfo is reused to point at the type child. If that element lacks a child or
                    // holds a non-numeric SortNo, the parse throws and the catch discards the
                    // whole Institution, not just its type.
                    xInfo = xInfo.Element("InstitutionTypeVO");
                    if (xInfo != null)
                    {
                        Institution.Type = new InstitutionTypeVO(new Guid(xInfo.Element("Id").Value));
                        Institution.Type.SortNo = System.Int32.Parse(xInfo.Element("SortNo").Value);
                        Institution.Type.TypeKey = xInfo.Element("TypeKey").Value;
                        Institution.Type.TypeName = xInfo.Element("TypeName").Value;
                        Institution.Type.BeTypeNumber = System.Int32.Parse(xInfo.Element("BeTypeNumber").Value);
                    }
                }
            }
            catch
            {
                Institution = null;
            }

            try
            {
                // Parsed as dd/MM/yyyy with the current culture, matching WriteXml. For example,
                // 05/03/2024 means 5 March in the written form.
                DateFrom = DateTime.ParseExact(root.Element("DateFrom").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            }
            catch
            {
                DateFrom = DateTime.MinValue;
            }

            try
            {
                // A missing or unreadable DateTo becomes DateTime.MaxValue. Together with the
                // DateFrom default, an absent range is open at both ends.
                DateTo = DateTime.ParseExact(root.Element("DateTo").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            }
            catch
            {
                DateTo = DateTime.MaxValue;
            }
            try
            {
                Owners = new List<UserVO>();
                // Unlike Templates, a missing Owners element is an expected case, because WriteXml
                // leaves it out when the list is empty. It yields an empty list without going
                // through the catch.
                if (root.Element("Owners") != null)
                {
                    foreach (XElement xItem in root.Element("Owners").Elements("UserVO"))
                    {
                        UserVO user = new UserVO();
                        user.Id = new Guid(xItem.Element("Id").Value);
                        user.UserName = SerializationHelper.ParseString(xItem, "UserName");
                        XElement xPers = xItem.Element("Person");
                        PersonVO pers = new PersonVO();
                        pers.Id = new Guid(xPers.Element("Id").Value);
                        pers.SortName = xPers.Element("SortName").Value;
                        user.Person = pers;
                        // The org-unit entries are added to the person. Malformed ones still throw
                        // and empty the owner list.
                        foreach (XElement xBeOrgUnit in xPers.Element("OrgUnits").Elements("BEOrgUnitVO"))
                        {
                            BEOrgUnitVO bou = new BEOrgUnitVO { Id = new Guid(xBeOrgUnit.Element("Id").Value) };
                            XElement xOrgUnit = xBeOrgUnit.Element("OrgUnit");
                            bou.OrgUnit = new OrgUnitVO();
                            bou.OrgUnit.Id = new Guid(xOrgUnit.Element("Id").Value);
                            bou.OrgUnit.OrgUnitName = xOrgUnit.Element("OrgUnitName").Value;
                            // WriteXml does not write this back-reference; it is rebuilt here from
                            // the enclosing Person.
                            bou.Person = pers;
                            pers.OrgUnits.Add(bou);
                        }
                        Owners.Add(user);
                    }
                }
            }
            catch
            {
                Owners = new List<UserVO>();
            }

            try
            {
                States = new ArrayList();
                XElement xStates = root.Element("States");
                // States is optional for the same reason as Owners: WriteXml omits the element
                // when the list is null or empty.
                if (xStates != null)
                {
                    foreach (XElement xState in xStates.Elements("TOtemplateInstanceStateTypeVO"))
                    {
                        TOtemplateInstanceStateTypeVO state = new TOtemplateInstanceStateTypeVO();
                        state.Id = new Guid(xState.Element("Id").Value);
                        state.SortNo = SerializationHelper.ParseInt(xState, "SortNo");
                        state.TypeKey = SerializationHelper.ParseString(xState, "TypeKey");
                        state.TypeName = SerializationHelper.ParseString(xState, "TypeName");
                        state.BeTypeNumber = SerializationHelper.ParseInt(xState, "BeTypeNumber");
                        States.Add(state);
                    }
                }
            }
            catch
            {
                States = new ArrayList();
            }

            try
            {
                Distributors = new List<DistributorVO>();
                XElement xDistributors = root.Element("Distributors");
                if (xDistributors != null)
                {
                    foreach (XElement xDistributor in xDistributors.Elements("DistributorVO"))
                    {
                        DistributorVO d = new DistributorVO();
                        d.Id = new Guid(xDistributor.Element("Id").Value);
                        // The element names DistributorName, DistributorKey and
                        // DistributorSalesDataId differ from the property names Name, Key and
                        // SalesDataId, and they must match what WriteXml writes.
                        d.Name = SerializationHelper.ParseString(xDistributor, "DistributorName");
                        d.Key = SerializationHelper.ParseString(xDistributor, "DistributorKey");
                        d.SalesDataId = SerializationHelper.ParseInt(xDistributor, "DistributorSalesDataId");
                        Distributors.Add(d);
                    }
                }
            }
            catch
            {
                Distributors = new List<DistributorVO>();
            }

            try
            {
                SelectedPeriods = new List<PeriodVO>();
                // The list is stored under the element Periods rather than SelectedPeriods, and
                // WriteXml omits it when the list is empty.
                XElement xPeriods = root.Element("Periods");
                if (xPeriods != null)
                {
                    foreach (XElement xPeriod in xPeriods.Elements("PeriodVO"))
                    {
                        PeriodVO period = new PeriodVO();
                        period.Id = new Guid(xPeriod.Element("Id").Value);
                        period.Name = SerializationHelper.ParseString(xPeriod, "Name");
                        // Period dates use the invariant culture on both sides, unlike the
                        // top-level DateFrom and DateTo, and they keep the time of day.
                        period.DateFrom = DateTime.Parse(xPeriod.Element("DateFrom").Value, CultureInfo.InvariantCulture);
                        // Either DateTo or DateTO is accepted. If both are missing, reading Value
                        // on null throws and every period is discarded.
                        period.DateTo = DateTime.Parse((xPeriod.Element("DateTo") ?? xPeriod.Element("DateTO")).Value, CultureInfo.InvariantCulture);
                        SelectedPeriods.Add(period);
                    }
                }
            }
            catch
            {
                SelectedPeriods = new List<PeriodVO>();
            }

            try
            {
                // The element holds the enum name as written by GroupPeriod.ToString() in
                // WriteXml.
                GroupPeriod = SerializationHelper.ParseEnum<SalesData.SalesPeriodType>(root, "GroupPeriod");
            }
            catch
            {
                // A missing or unknown GroupPeriod falls back to NotSpecified, which makes IsRange
                // false.
                GroupPeriod = SalesData.SalesPeriodType.NotSpecified;
            }

            try
            {
                // The flag element names are hyphenated and differ from the property names;
                // ShowAreaRelations, for example, is stored as show-org-unit-relation.
                ShowEmptyProducts = SerializationHelper.ParseBool(root, "show-empty-products");
            }
            catch
            {
                ShowEmptyProducts = false;
            }

            try
            {
                Products = new List<ProductVO>();
                XElement xProducts = root.Element("Products");
                if (xProducts != null)
                {
                    foreach (XElement xProduct in xProducts.Elements("ProductVO"))
                    {
                        ProductVO p = new ProductVO();
                        p.Id = new Guid(xProduct.Element("Id").Value);
                        p.ProductName = SerializationHelper.ParseString(xProduct, "ProductName");
                        XElement xProductType = xProduct.Element("ProductTypeVO");
                        p.Type = new ProductTypeVO();
                        // An empty type Id leaves Type as a fresh ProductTypeVO with default
                        // values instead of throwing, so every product read back has a non-null
                        // Type.
                        if (!string.IsNullOrEmpty(xProductType.Element("Id").Value))
                        {
                            p.Type.Id = new Guid(xProductType.Element("Id").Value);
                            p.Type.SortNo = SerializationHelper.ParseInt(xProductType, "SortNo");
                            p.Type.TypeKey = SerializationHelper.ParseString(xProductType, "TypeKey");
                            p.Type.TypeName = SerializationHelper.ParseString(xProductType, "TypeName");
                            p.Type.BeTypeNumber = SerializationHelper.ParseInt(xProductType, "BeTypeNumber");
                        }
                        Products.Add(p);
                    }
                }
            }
            catch
            {
                Products = new List<ProductVO>();
            }

            try
            {
                ShowAreaRelations = SerializationHelper.ParseBool(root, "show-org-unit-relation");
            }
            catch
            {
                ShowAreaRelations = false;
            }

            try
            {
                XElement xOrgUnit = root.Element("org-unit-relation");
                // The org unit is stored as a bare Guid string. When OrgUnit is null, WriteXml
                // writes an empty string, and this check then leaves OrgUnit unassigned. Only the
                // Id is restored, not the name or any other field.
                if (xOrgUnit != null && !string.IsNullOrEmpty(xOrgUnit.Value))
                {
                    OrgUnit = new OrgUnitVO(new Guid(xOrgUnit.Value));
                }
            }
            catch
            {
                OrgUnit = null;
            }

            try
            {
                // Each entry is written as FSMType with its TypeName under Name, so Name is mapped
                // back to TypeName here. Whether or not the element is present, FSMTypes ends up
                // as a non-null list.
                if (root.Element("FSMTypes") != null)
                {
                    FSMTypes = new List<TOtemplateFSMTypeVO>();
                    foreach (XElement xFSMType in root.Element("FSMTypes").Elements("FSMType"))
                    {
                        TOtemplateFSMTypeVO fsmType = new TOtemplateFSMTypeVO
                        {
                            Id = new Guid(xFSMType.Element("Id").Value),
                            TypeName = SerializationHelper.ParseString(xFSMType, "Name"),
                            SortNo = SerializationHelper.ParseInt(xFSMType, "SortNo"),
                            TypeKey = SerializationHelper.ParseString(xFSMType, "TypeKey"),
                            BeTypeNumber = SerializationHelper.ParseInt(xFSMType, "BeTypeNumber"),
                        };
                        FSMTypes.Add(fsmType);
                    }
                }
                else
                    FSMTypes = new List<TOtemplateFSMTypeVO>();
            }
            catch
            {
                FSMTypes = new List<TOtemplateFSMTypeVO>();
            }

            try
            {
                // An empty DistributorNumber element reads as an empty string, not null.
                if (root.Elements().Any(x => x.Name == "DistributorNumber"))
                    DistributorNumber =
                        root.Element("DistributorNumber").Value;
            }
            catch
            {
                DistributorNumber = string.Empty;
            }

            try
            {
                // OrderNumber follows the same rule: it is set only when its element is present.
                if (root.Elements().Any(x => x.Name == "OrderNumber"))
                    OrderNumber =
                        root.Element("OrderNumber").Value;
            }
            catch
            {
                OrderNumber = string.Empty;
            }
        }

        /// <summary>
        /// Writes the settings as sibling elements under whatever element the caller has already
        /// opened, without opening a root of its own. Conditions, Products, Templates and
        /// Distributors are iterated without a null check, so they must be non-null before writing,
        /// as ReadXml leaves them.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // The Institution element is written even when Institution is null. It is then an
            // empty element, which ReadXml skips because it has no id child.
            writer.WriteStartElement("Institution");
            if (Institution != null)
            {
                writer.WriteElementString("id", Institution.Id.ToString());
                writer.WriteElementString("CompanyName", Institution.CompanyName);
                writer.WriteElementString("DIC", Institution.Dic);
                writer.WriteElementString("IBAN", Institution.IBAN);
                writer.WriteElementString("VDL", Institution.VDL.ToString());
                if (Institution.Type != null)
                {
                    writer.WriteStartElement("InstitutionTypeVO");
                    writer.WriteElementString("Id", Institution.Type.Id.ToString());
                    writer.WriteElementString("SortNo", Institution.Type.SortNo.ToString());
                    writer.WriteElementString("TypeKey", Institution.Type.TypeKey);
                    writer.WriteElementString("TypeName", Institution.Type.TypeName);
                    writer.WriteElementString("BeTypeNumber", Institution.Type.BeTypeNumber.ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Conditions");
            foreach (ConditionItem item in Conditions)
            {
                writer.WriteStartElement("ConditionItem");
                writer.WriteElementString("Condition", item.Condition);
                writer.WriteElementString("ConditionValue1", item.ConditionValue1);
                writer.WriteElementString("ConditionValue2", item.ConditionValue2);
                writer.WriteElementString("ItemDisplayName", item.ItemDisplayName);
                writer.WriteElementString("ItemKey", item.ItemKey);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(("Brands"));
            if (Brands != null)
            {
                foreach (ProductBrandVO brand in Brands)
                {
                    writer.WriteStartElement("ProductBrandVO");
                    writer.WriteElementString("Id", brand.Id.ToString());
                    writer.WriteElementString("ProductBrandName", brand.ProductBrandName);
                    writer.WriteStartElement("ProductBrandTypeVO");
                    // Each brand needs a non-null Type, because its fields are written without a
                    // null check.
                    writer.WriteElementString("Id", brand.Type.Id.ToString());
                    writer.WriteElementString("SortNo", brand.Type.SortNo.ToString());
                    writer.WriteElementString("TypeKey", brand.Type.TypeKey);
                    writer.WriteElementString("TypeName", brand.Type.TypeName);
                    writer.WriteElementString("BeTypeNumber", brand.Type.BeTypeNumber.ToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Products");
            foreach (ProductVO p in Products)
            {
                writer.WriteStartElement("ProductVO");
                writer.WriteElementString("Id", p.Id.ToString());
                writer.WriteElementString("ProductName", p.ProductName);
                writer.WriteStartElement("ProductTypeVO");
                // The null-conditional calls keep a product without a Type writable, and ReadXml
                // treats an empty type Id as no type.
                writer.WriteElementString("Id", p.Type?.Id.ToString());
                writer.WriteElementString("SortNo", p.Type?.SortNo.ToString());
                writer.WriteElementString("TypeKey", p.Type?.TypeKey);
                writer.WriteElementString("TypeName", p.Type?.TypeName);
                writer.WriteElementString("BeTypeNumber", p.Type?.BeTypeNumber.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(("Templates"));
            foreach (TOtemplateVO template in Templates)
            {
                writer.WriteStartElement("TOtemplateVO");
                writer.WriteElementString("Id", template.Id.ToString());
                writer.WriteElementString("Name", template.Name);
                writer.WriteStartElement("TOtemplateTypeVO");
                // Each template needs non-null Type and TOtemplateFSMType, because both are
                // dereferenced directly.
                writer.WriteElementString("Id", template.Type.Id.ToString());
                writer.WriteElementString("SortNo", template.Type.SortNo.ToString());
                writer.WriteElementString("TypeKey", template.Type.TypeKey);
                writer.WriteElementString("TypeName", template.Type.TypeName);
                writer.WriteElementString("BeTypeNumber", template.Type.BeTypeNumber.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("TOtemplateFSMTypeVO");
                writer.WriteElementString("Id", template.TOtemplateFSMType.Id.ToString());
                writer.WriteElementString("SortNo", template.TOtemplateFSMType.SortNo.ToString());
                writer.WriteElementString("TypeKey", template.TOtemplateFSMType.TypeKey);
                writer.WriteElementString("TypeName", template.TOtemplateFSMType.TypeName);
                writer.WriteElementString("BeTypeNumber", template.TOtemplateFSMType.BeTypeNumber.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Owners, States and Periods are left out entirely when they are null or empty, and
            // ReadXml maps a missing element to an empty list. Each owner needs a non-null Person,
            // and every org unit of that person needs a non-null OrgUnit.
            if (Owners != null && Owners.Count > 0)
            {
                writer.WriteStartElement("Owners");
                foreach (UserVO user in Owners)
                {
                    writer.WriteStartElement("UserVO");
                    writer.WriteElementString("Id", user.Id.ToString());
                    writer.WriteElementString("UserName", user.UserName);
                    writer.WriteStartElement("Person");
                    writer.WriteElementString("Id", user.Person.Id.ToString());
                    writer.WriteElementString("SortName", user.Person.SortName);
                    writer.WriteStartElement("OrgUnits");
                    foreach (BEOrgUnitVO bou in user.Person.OrgUnits)
                    {
                        writer.WriteStartElement("BEOrgUnitVO");
                        writer.WriteElementString("Id", bou.Id.ToString());
                        writer.WriteStartElement("OrgUnit");
                        writer.WriteElementString("Id", bou.OrgUnit.Id.ToString());
                        writer.WriteElementString("OrgUnitName", bou.OrgUnit.OrgUnitName);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Written with the same dd/MM/yyyy pattern and current culture that ReadXml parses
            // with, so changing one format requires changing the other.
            writer.WriteElementString("DateFrom", DateFrom.ToString("dd/MM/yyyy"));
            writer.WriteElementString("DateTo", DateTo.ToString("dd/MM/yyyy"));

            if (States != null && States.Count > 0)
            {
                writer.WriteStartElement("States");
                foreach (TOtemplateInstanceStateTypeVO state in States)
                {
                    writer.WriteStartElement("TOtemplateInstanceStateTypeVO");
                    writer.WriteElementString("Id", state.Id.ToString());
                    writer.WriteElementString("SortNo", state.SortNo.ToString());
                    writer.WriteElementString("TypeKey", state.TypeKey);
                    writer.WriteElementString("TypeName", state.TypeName);
                    writer.WriteElementString("BeTypeNumber", state.BeTypeNumber.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Distributors");
            // Distributors is always written, even when empty, unlike Owners and States.
            foreach (DistributorVO d in Distributors)
            {
                writer.WriteStartElement("DistributorVO");
                writer.WriteElementString("Id", d.Id.ToString());
                writer.WriteElementString("DistributorName", d.Name);
                writer.WriteElementString("DistributorKey", d.Key);
                writer.WriteElementString("DistributorSalesDataId", d.SalesDataId.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            if (SelectedPeriods != null && SelectedPeriods.Count > 0)
            {
                writer.WriteStartElement("Periods");
                foreach (PeriodVO period in SelectedPeriods)
                {
                    writer.WriteStartElement("PeriodVO");
                    writer.WriteElementString("Id", period.Id.ToString());
                    writer.WriteElementString("Name", period.Name);
                    writer.WriteElementString("DateFrom", period.DateFrom.ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString("DateTo", period.DateTo.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // IsRange is not written, because it is recomputed from this value after reading.
            writer.WriteElementString("GroupPeriod", GroupPeriod.ToString());
            writer.WriteElementString("show-empty-products", ShowEmptyProducts ? "true" : "false");
            writer.WriteElementString("show-org-unit-relation", ShowAreaRelations ? "true" : "false");
            writer.WriteElementString("org-unit-relation", OrgUnit == null ? "" : OrgUnit.Id.ToString());

            // FSMTypes is written whenever it is non-null, including as an empty element for an
            // empty list.
            if (FSMTypes != null)
            {
                writer.WriteStartElement("FSMTypes");
                foreach (var fsmType in FSMTypes)
                {
                    writer.WriteStartElement("FSMType");
                    writer.WriteElementString("Id", fsmType.Id.ToString());
                    writer.WriteElementString("Name", fsmType.TypeName);
                    writer.WriteElementString("SortNo", fsmType.SortNo.ToString());
                    writer.WriteElementString("TypeKey", fsmType.TypeKey);
                    writer.WriteElementString("BeTypeNumber", fsmType.BeTypeNumber.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // A null DistributorNumber or OrderNumber is skipped, while an empty string is written
            // as an empty element and reads back as an empty string.
            if (DistributorNumber != null)
                writer.WriteElementString("DistributorNumber", DistributorNumber);

            if (OrderNumber != null)
                writer.WriteElementString("OrderNumber", OrderNumber);
        }

        #endregion
    }
}
