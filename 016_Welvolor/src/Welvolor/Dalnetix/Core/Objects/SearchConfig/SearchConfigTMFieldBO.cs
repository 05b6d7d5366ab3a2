/*
 * Saves a search config field with its filters to an XML node and reads it back. saveUserConfigXml
 * calls the base class first, then writes caption, description and attributes, plus one child node
 * per id in each id list. loadFromUserConfigXml reads the same names and calls the base class
 * last, returning its result. Ids read from XML are appended to whatever the lists already hold.
 */
using System;
using System.Xml;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql.SearchConfig;


namespace welvolor.dalnetix.Core.Objects.SearchConfig
{
    /// <summary>
    /// Business object for search config Template field.
    /// </summary>
    public class SearchConfigTMFieldBO : SearchConfigFieldBO
    {
        public SearchConfigTMFieldBO(SearchConfigVO pParentConfig)
        {
            // Builds a fresh field value object tied to the given parent config.
            Values = new SearchConfigTMFieldVO(pParentConfig);
        }

        public SearchConfigTMFieldBO()
        {
            
        }

        // Construct BO using value object as params.
        public SearchConfigTMFieldBO(SearchConfigTMFieldVO pVo)
            : base(pVo)
        {
        }

        public new SearchConfigTMFieldVO Values
        {
            // Hides the base Values and casts the shared base field, so _vo has to hold a
            // SearchConfigTMFieldVO or the getter throws.
            get { return (SearchConfigTMFieldVO) _vo; }
            set { _vo = value; }
        }

        public override void saveUserConfigXml(XmlNode pFieldNode)
        {
            // The base writes its own data first, and the field-specific data is added to the same
            // node after it.
            base.saveUserConfigXml(pFieldNode);
            XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "caption", Values.Caption);
            XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "description", Values.Description);
            XmlHelper.setNodeAttribute(pFieldNode, "field-type", SearchConfigTMFieldVO.mapTMFieldTypeToStr(Values.FieldType));

            // Called once per cost center, each id as its own cost-center-id child node; the id
            // lists below follow the same pattern.
            foreach (Guid cost_center_id in Values.CostCenterList)
            {
                XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "cost-center-id", cost_center_id.ToString(), true);
            }
            foreach (Guid type_id in Values.TypeIds)
            {
                XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "type-id", type_id.ToString(), true);                
            }
            foreach (Guid state_id in Values.StateIds)
            {
                XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "state-id", state_id.ToString(), true);
            }

            XmlHelper.setNodeAttribute(pFieldNode, "date-from", Values.DateFrom);
            XmlHelper.setNodeAttribute(pFieldNode, "date-to", Values.DateTo);

            // The flag is stored as "yes" or "no", the form getNodeYesNoAttributeValue reads on
            // load.
            XmlHelper.setNodeAttribute(pFieldNode, "CountExpesesFromAllEmployeOfInstitution", Values.ExpensesFromAllEmployeOfInstitution ? "yes" : "no");

            foreach (Guid field_id in Values.FieldIds)
            {
                XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "field-id", field_id.ToString(), true);
            }
            foreach (Guid product_id in Values.ProductIds)
            {
                XmlHelper.setNodeSubNodeCDataValue(pFieldNode, "product-id", product_id.ToString(), true);
            }

            XmlHelper.setNodeAttribute(pFieldNode, "aggregate", Values.Aggregate);

        }

        public override bool loadFromUserConfigXml(XmlNode pFieldNode)
        {
            Values.Key = XmlHelper.getNodeStringAttributeValue(pFieldNode, "key");
            Values.Caption = XmlHelper.getNodeSubNodeValue(pFieldNode, "caption");
            Values.Description = XmlHelper.getNodeSubNodeValue(pFieldNode, "description");
            Values.FieldType = SearchConfigTMFieldVO.mapStrToTMFieldType(XmlHelper.getNodeStringAttributeValue(pFieldNode, "field-type"));            
            Values.DateFrom = XmlHelper.getNodeDateTimeAttributeValue(pFieldNode, "date-from");            
            Values.DateTo = XmlHelper.getNodeDateTimeAttributeValue(pFieldNode, "date-to");

            XmlNodeList lNodeList;
            lNodeList = pFieldNode.SelectNodes("type-id");
            
            foreach(XmlNode lItem in lNodeList)
            {
                // new Guid throws FormatException on text that is not a valid Guid, which ends the
                // load.
                Values.TypeIds.Add(new Guid(lItem.InnerText));
            }

            lNodeList = pFieldNode.SelectNodes("state-id");
            foreach (XmlNode lItem in lNodeList)
            {
                Values.StateIds.Add(new Guid(lItem.InnerText));
            }

            lNodeList = pFieldNode.SelectNodes("cost-center-id");
            foreach (XmlNode lItem in lNodeList)
            {
                Values.CostCenterList.Add(new Guid(lItem.InnerText));
            }

            //Ak nemame nacitany rozsiahly zoznam ostáv pre tuto BOtku zachova zakladnu funkcionalitu kde sa nacitava len jedna organizacna jednotka
            if (Values.CostCenterList.Count == 0)
                Values.CostCenterList.Add(XmlHelper.getNodeGuidAttributeValue(pFieldNode, "cost-center-id"));


            Values.ExpensesFromAllEmployeOfInstitution = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "CountExpesesFromAllEmployeOfInstitution");


            lNodeList = pFieldNode.SelectNodes("field-id");
            foreach (XmlNode lItem in lNodeList)
            {
                Values.FieldIds.Add(new Guid(lItem.InnerText));
            }

            Values.Aggregate = SearchConfigTMFieldVO.MapStrToAggregateFunction(XmlHelper.getNodeStringAttributeValue(pFieldNode, "aggregate"));

            //blok je tam kvoli validnosti konfigurakcnych subromov od 4.8.160+
            try
            {
                // A missing type node, or text that does not name a member of the enum (matched
                // case-insensitively), leaves SalesDataType at sales_sum; Enum.Parse throws on a
                // bad name, and the catch sets that default.
                var mNode = pFieldNode.SelectSingleNode("type");
                if (mNode == null)
                    Values.SalesDataType = SearchConfigTMFieldVO.TM_SalesDataType.sales_sum;
                else
                    Values.SalesDataType = (SearchConfigTMFieldVO.TM_SalesDataType)Enum.Parse(typeof(SearchConfigTMFieldVO.TM_SalesDataType), mNode.InnerText, true);
                
            }
            catch (Exception)
            {
                Values.SalesDataType = SearchConfigTMFieldVO.TM_SalesDataType.sales_sum;
            }

            // Product ids are read back from the product-id nodes written by saveUserConfigXml.
            lNodeList = pFieldNode.SelectNodes("product-id");
            foreach (XmlNode lItem in lNodeList)
            {
                Values.ProductIds.Add(new Guid(lItem.InnerText));
            }

            // Runs the base load last, and its result is the method's result.
            return base.loadFromUserConfigXml(pFieldNode);
        }
    }
}
