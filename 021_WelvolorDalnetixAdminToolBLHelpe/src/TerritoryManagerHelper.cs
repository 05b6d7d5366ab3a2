/*
 * Converts admin-tool column configurations between XML text and ATConfigVO objects, and reads
 * field group definitions from a separate XML layout. parseConfig first loads lookup lists from
 * the static business-object references into static caches. ParseXmlConfig then reads the config
 * root's flags and hands every field element to parseItem, which picks an origin and item type
 * from the key prefix and the field-type attribute and fills names from those caches.
 * serializeConfig goes the other way: it builds a fresh document in the shared commonXmlDoc,
 * writes root flags, one field element per item and the specialization filter, then stores the XML
 * text back on the VO. Boolean attributes travel as the strings yes and no, and the business
 * objects must be assigned before parseConfig runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.VO.TerritoryManager;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using System.Globalization;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;

namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    public class TerritoryManagerHelper
    {
        #region Constants

        /// <summary>
        /// Element and attribute names of the config XML. Some share a value on different elements:
        /// column-key is used for filters and conditions, key for fields and filters, and type for
        /// both sales data and transfer-order items. CALCULATED and FT_CALCULATED are the same
        /// string.
        /// </summary>
        private const string AGGREGATE = "aggregate";
        private const string ALLOW_EDIT = "allow-edit";
        private const string BRAND_ID = "brand-id";
        private const string CALCULATED = "calculated";
        private const string CAPTION = "caption";
        private const string CC_ID = "cost-center-id";
        private const string CND_COLUMN_KEY = "column-key";
        private const string CND_COMPARE_VALUE = "compare-value";
        private const string CND_OPERATOR = "operator";
        private const string COLINDEX = "colposindex";
        private const string COLORCOLUMN = "columnDefiningRowColor"; 
        private const string CONDITION = "condition";
        private const string CONFIG = "config";
        private const string CONTRACT = "contract";
        private const string CONTRACT_TYPE = "cotype";
        private const string CONTRACT_STATE = "costate";
        /// <summary>
        /// The attribute name is used as it stands; reading and writing both go through this
        /// constant, so any change must match the stored XML.
        /// </summary>
        private const string COUNT_EXPENSES = "CountExpesesFromAllEmployeOfInstitution";
        private const string DATE_FROM = "date-from";
        private const string DATE_TO = "date-to";
        private const string DEFAULT = "default";
        private const string DESCR = "descr";
        private const string DESCRIPTION = "description";
        private const string EQUATION = "equation";
        private const string EXPENSE_DIARY = "expense-diary";
        private const string EXTENDED = "extended";
        private const string FIELD = "field";
        private const string FIELD_ID = "field-id";
        private const string FIELD_TYPE = "field-type";
        private const string FIELDS = "fields";
        private const string FILTERS = "filters";
        private const string FILTER = "filter";
        private const string FLT_COLUMN_KEY = "column-key";
        private const string FLT_LOGIC_OPERATOR = "logical-operator";
        private const string FLT_KEY = "key";   
        private const string GROUPBY_INDEX = "groupby-index";
        private const string HIDEEMPTYROWS = "hideEmptyRows";
        private const string HIDDEN = "hidden";
        private const string FIXED = "fixed";
        private const string HIDDENFROMGRID = "hiddenFromGrid";
        private const string INCLUDE_SECOND = "include-second";
        private const string INCLUDE_THIRD = "include-third";
        private const string KEY = "key";
        private const string OLD_VERSION_ID = "oldVersionId";
        private const string PRODUCT_ID = "product-id";
        private const string SALES_DATA = "sales-data";
        /// <summary>
        /// Written as field-type for distributor and cycle plan columns. Parsing never reads it
        /// back, because those columns are recognised by their DC_ and CPI_ key prefixes.
        /// </summary>
        private const string FldTypeDistributor = "Distributor";
        private const string FldTypeCyclePlan = "cycleplan";
        private const string SDTYPE = "type";
        private const string SHORT_NAME = "short-name";
        private const string SHOW_ALL_CONTRACTS = "showAllContracts";
        private const string SHOW_ALL_EXPENSES = "showAllExpenses";
        private const string SHOW_IN_WINCLIENT = "showInWinClient";
        private const string SPECIALIZATION_ID = "specialization-id";
        private const string SPECIALIZATIONS = "specializations";
        private const string STATE_ID = "state-id";
        private const string TERRITORYMANAGEMENT = "Territory Management";
        private const string TGONLY = "targetGroupOnly";
        private const string TGSEARCHONLY = "onlyForTGSearch";
        private const string TYPE_ID = "type-id";
        private const string VALUE_TYPE = "value-type";
        private const string VERSION_FOR_PRINT = "versionForPrint";
        private const string FT_CALCULATED = "calculated";
        private const string WIDTH = "width";
        private const string EDIT_BASED_ON = "edit-based-on";
        private const string ACTIVITY_FREQUENCY = "activity-frequency";
        private const string ACTIVITY_TYPE = "activity-type";
        private const string ACTIVITY_REPORT_ID = "activity-report-id";
        private const string TRANSFER_ORDERS = "transfer-orders";

        #endregion Constants

        /// <summary>
        /// Document that serializeConfig creates and that serializeItem, serializeSpec,
        /// createAttribute and createNode build nodes in. An XmlDocument only accepts nodes it
        /// created itself, so all helpers use this one instance. It is null until the first
        /// serializeConfig call.
        /// </summary>
        private static XmlDocument commonXmlDoc;

        /// <summary>
        /// Lookup caches loaded by parseConfig and read by parseItem and the parse* helpers to
        /// match keys and GUIDs to names. They stay set between calls and each parseConfig call
        /// replaces them. Calling ParseXmlConfig on its own relies on an earlier parseConfig having
        /// loaded them.
        /// </summary>
        private static List<FieldGroupVO> fields;
        private static List<DFFieldGroupVO> profiles;
        private static List<ClientInfoFieldVO> clientFields;
        private static List<ExpenseTypeVO> expTypes;
        private static List<COTypeVO> ctrTypes;
        private static List<CostCenterVO> costCenters;
        private static List<StateVO> states;
        /// <summary>
        /// Kept apart from states: parseTOState looks up transfer-order states here, while
        /// parseState uses the contract state list.
        /// </summary>
        private static List<StateVO> transferOrderStates;
        private static List<SpecializationVO> specializations;
        private static List<ProductBrandVO> brands;
        private static List<ProductVO> products;
        private static List<DistributorItemFieldVO> distributors;
        private static List<CyclePlanItemFieldVO> cyclePlanItems;

        /// <summary>
        /// Tells parseVO whether the GUID is read from an attribute of the node or from its inner
        /// text.
        /// </summary>
        private enum Location
        {
            Attribute,
            Value
        }
        #region Public Interface
        /// <summary>
        /// Business objects that parseConfig pulls the lookup lists from; they must be assigned
        /// before the first parseConfig call.
        /// </summary>
        public static ITerritoryManagerBO TerritoryManagerBO;
        public static IStateMachineBO StateMachineBO;
        public static ICoreDataBO CoreDataBO;
        public static ISalesDataBO SalesDataBO;
        #endregion Public Interface


        /// <summary>
        /// Loads every lookup cache, then parses pVO.XmlData into pVO and returns the same object.
        /// With no XML it returns at once, and the caches keep whatever an earlier call loaded.
        /// pVO.Type selects which field groups and profiles are loaded, so keys in the XML are
        /// matched against the lists for that config type.
        /// </summary>
        public static ATConfigVO parseConfig(ATConfigVO pVO)
        {
            if (string.IsNullOrEmpty(pVO.XmlData))
            {
                return pVO;
            }

            fields = TerritoryManagerBO.GetFieldsWithWinConfigs(pVO.Type);

            profiles = TerritoryManagerBO.ListProfiles(pVO.Type);
            clientFields = TerritoryManagerBO.GetClientInfoFields();
            expTypes = TerritoryManagerBO.listExpenseTypes();
            ctrTypes = TerritoryManagerBO.listContractTypes();
            costCenters = TerritoryManagerBO.listCCs();
            // Contract states and transfer-order states come from two state machines into two
            // caches; item parsing picks the list by item type.
            states = StateMachineBO.ListStates("STATEMACHINE_CONTRACTS");
            transferOrderStates = StateMachineBO.ListStates("STATEMACHINE_TRANSFERORDERS");
            specializations = CoreDataBO.ListSpecializations(true);
            brands = SalesDataBO.ListBrands(false, true);
            products = SalesDataBO.ListProducts(System.Guid.Empty, Guid.Empty, false, true, false, false);
            distributors = TerritoryManagerBO.GetDistributorFields();
            cyclePlanItems = TerritoryManagerBO.GetCyclePlanFields();

            // Runs only after every cache is set, since parseItem reads them while matching keys.
            pVO = ParseXmlConfig(pVO);
            return pVO;
        }



        /// <summary>
        /// Collects one item per field element. The // path searches the whole document, not only
        /// below pNode, so field elements anywhere are taken in document order. That order becomes
        /// the order of pVO.Items.
        /// </summary>
        private static List<ATConfigItemVO> parseItems(XmlNode pNode)
        {
            List<ATConfigItemVO> result = new List<ATConfigItemVO>();

            XmlNodeList nodes = pNode.SelectNodes("//" + FIELD);
            foreach (XmlNode node in nodes)
            {
                ATConfigItemVO item = parseItem(node);
                if (item != null)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Counts field elements in the given XML. The root must be a config element, or
        /// SelectSingleNode returns null and this throws; the // path then counts every field
        /// element in the document. With XmlResolver null, external resources such as a DTD are not
        /// fetched while loading.
        /// </summary>
        public static int CountConfigs(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(new StringReader(xml));
            return xmlDoc.SelectSingleNode(CONFIG).SelectNodes("//" + FIELD).Count;
        }

        /// <summary>
        /// Reads the config element's attributes into pVO, then its items and specializations. Each
        /// flag is set only when its attribute is present, so a missing attribute leaves the VO's
        /// current value. A present value other than yes or no throws from mapYesNoToBool. A root
        /// not named config leaves node null, and the first attribute access throws.
        /// </summary>
        public static ATConfigVO ParseXmlConfig(ATConfigVO pVO)
        {
            if (string.IsNullOrEmpty(pVO.XmlData))
            {
                return pVO;
            }

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.Load(new StringReader(pVO.XmlData));
            XmlNode node = xDoc.SelectSingleNode(CONFIG);

            if (node.Attributes[DEFAULT] != null)
            {
                pVO.IsDefault = mapYesNoToBool(node.Attributes[DEFAULT]);
            }

            if (node.Attributes[SHOW_ALL_EXPENSES] != null)
            {
                pVO.ShowAllExpenses = mapYesNoToBool(node.Attributes[SHOW_ALL_EXPENSES]);
            }

            if (node.Attributes[VERSION_FOR_PRINT] != null)
            {
                pVO.IsForPrint = mapYesNoToBool(node.Attributes[VERSION_FOR_PRINT]);
            }

            if (node.Attributes[SHOW_ALL_CONTRACTS] != null)
            {
                pVO.ShowAllContracts = mapYesNoToBool(node.Attributes[SHOW_ALL_CONTRACTS]);
            }

            if (node.Attributes[TGONLY] != null)
            {
                pVO.TargetGroupOnly = mapYesNoToBool(node.Attributes[TGONLY]);
            }

            if (node.Attributes[HIDEEMPTYROWS] != null)
            {
                pVO.HideEmptyRows = mapYesNoToBool(node.Attributes[HIDEEMPTYROWS]);
            }
            if (node.Attributes[COLORCOLUMN] != null)
            {
                pVO.ColorDefiningColumnKey = node.Attributes[COLORCOLUMN].Value;
            }

            // Items are replaced, not merged, so any items already on pVO are dropped.
            pVO.Items = parseItems(node);

            // serializeConfig writes specializations inside a filters element; the // search finds
            // it there or anywhere else in the document.
            XmlNode specsNode = xDoc.SelectSingleNode("//" + SPECIALIZATIONS);
            if (specsNode != null)
            {
                parseSpecializations(pVO, specsNode);
            }

            return pVO;
        }

        /// <summary>
        /// Builds one column from a field element in three phases. First come the common attributes
        /// and filters, then the origin and base type chosen from the key, then, for typed items, a
        /// subclass VO built from the item and filled from child elements. The key, hidden,
        /// allow-edit and width attributes are required; a missing one throws, and so does a width
        /// that is not an integer. The returned object is ATConfigItemVO or a subclass, chosen by
        /// item.Type.
        /// </summary>
        private static ATConfigItemVO parseItem(XmlNode pNode)
        {
            ATConfigItemVO item = new ATConfigItemVO();
            // The key is read first; a field element without it throws here, before anything else
            // is parsed.
            item.Key = pNode.Attributes[KEY].Value;



            // Dates are parsed with en-US rules, so the same text reads the same on any machine
            // culture. serializeItem writes them with the same culture.
            CultureInfo englishInfo = new CultureInfo("en-US");
            item.Hidden = mapYesNoToBool(pNode.Attributes[HIDDEN]);
            if (pNode.Attributes[FIXED] != null)
            {
                item.FixedInGrid = mapYesNoToBool(pNode.Attributes[FIXED]);
            }
            if (pNode.Attributes[HIDDENFROMGRID] != null)
            {
                item.HiddenFromGrid = mapYesNoToBool(pNode.Attributes[HIDDENFROMGRID]);
            }
            if (pNode.Attributes[COLINDEX] != null)
            {
                // The stored index is read back here, but serializeItem writes the item's list
                // position instead. After a save the indexes are therefore 0, 1, 2 and so on in
                // item order.
                item.ColumnPositionIndex = int.Parse(pNode.Attributes[COLINDEX].Value);
            }
            item.AllowEdit = mapYesNoToBool(pNode.Attributes[ALLOW_EDIT]);

            if (pNode.Attributes[EDIT_BASED_ON] != null)
            {
                item.EditCondition = pNode.Attributes[EDIT_BASED_ON].Value;
            }
            if (pNode.Attributes[SHORT_NAME] != null)
            {
                item.ShortName = pNode.Attributes[SHORT_NAME].Value;
            }
            // int.Parse throws on text that is not an integer. serializeItem writes Width with
            // ToString, so saved values read back.
            item.Width = int.Parse(pNode.Attributes[WIDTH].Value);
            if (pNode.Attributes[DATE_FROM] != null)
            {
                item.DateFrom = DateTime.Parse(pNode.Attributes[DATE_FROM].Value, englishInfo);
            }
            if (pNode.Attributes[DATE_TO] != null)
            {
                item.DateTo = DateTime.Parse(pNode.Attributes[DATE_TO].Value, englishInfo);
            }

            if (pNode.Attributes[COUNT_EXPENSES] != null)
            {
                item.CountExpensesForEmployees = mapYesNoToBool(pNode.Attributes[COUNT_EXPENSES]);
            }

            // There are three outcomes: a number sets GroupByIndex, an empty string sets
            // GroupByIndexIsEmpty, and any other text, such as x, sets neither. serializeItem
            // writes the first two back the same way, so an empty attribute survives a round trip.
            if (pNode.Attributes[GROUPBY_INDEX] != null)
            {
                int groupByNum;
                string gIndex = pNode.Attributes[GROUPBY_INDEX].Value;
                if (int.TryParse(gIndex, out groupByNum))
                {
                    item.GroupByIndex = groupByNum;
                }
                else if (gIndex == string.Empty)
                {
                    item.GroupByIndexIsEmpty = true;
                }
            }

            // A relative name in SelectNodes only matches direct children, so filter elements
            // nested deeper in the field are not read. Each filter and condition starts from the
            // VO defaults, and only the attributes present overwrite them.
            XmlNodeList filterList = pNode.SelectNodes(FILTER);
            if (filterList != null)
            {
                foreach (XmlNode filterNode in filterList)
                {
                    XmlAttributeCollection attrCollection = filterNode.Attributes;

                    ATConfigItemVO.GridColumnFilter columnFilter = new ATConfigItemVO.GridColumnFilter();
                    item.Filters.Add(columnFilter);

                    if (attrCollection[FLT_COLUMN_KEY] != null)
                    {
                        columnFilter.ColumnKey = attrCollection[FLT_COLUMN_KEY].Value;
                    }

                    if (attrCollection[FLT_LOGIC_OPERATOR] != null)
                    {
                        columnFilter.LogicalOperator = attrCollection[FLT_LOGIC_OPERATOR].Value;
                    }

                    if (attrCollection[FLT_KEY] != null)
                    {
                        columnFilter.Key = attrCollection[FLT_KEY].Value;
                    }

                    XmlNodeList conditionList = filterNode.SelectNodes(CONDITION);
                    if (conditionList != null)
                    {
                        foreach (XmlNode cndNode in conditionList)
                        {
                            XmlAttributeCollection cndAttrCollection = cndNode.Attributes;

                            ATConfigItemVO.ColumnFilterCondition condition = new ATConfigItemVO.ColumnFilterCondition();
                            columnFilter.Conditions.Add(condition);

                            if (cndAttrCollection[CND_COLUMN_KEY] != null)
                            {
                                condition.ColumnKey = cndAttrCollection[CND_COLUMN_KEY].Value;
                            }

                            if (cndAttrCollection[CND_COMPARE_VALUE] != null)
                            {
                                condition.CompareValue = (cndAttrCollection[CND_COMPARE_VALUE].Value);
                            }

                            if (cndAttrCollection[CND_OPERATOR] != null)
                            {
                                condition.Operator = (cndAttrCollection[CND_OPERATOR].Value);
                            }
                        }
                    }
                }
            }

            // The checks run in order and the first match wins. TM_ or CALC_ marks a territory
            // management column, DF_ a profile column, DC_ a distributor column and CPI_ a cycle
            // plan column. Other keys are looked up in client fields, then in field groups, and
            // last tried as a _LABEL variant. A key matching none keeps the defaults of a new
            // ATConfigItemVO.
            if (item.Key.StartsWith("TM_") || item.Key.StartsWith("CALC_"))
            {
                item.Origin = ATConfigItemVO.ItemOrigin.TM;
            }
            else if (item.Key.StartsWith("DF_"))
            {
                item.Origin = ATConfigItemVO.ItemOrigin.Profile;
                // Top-level profile groups are searched first, then their child groups. If neither
                // holds the key, the column is kept and only named Profile not found. populate's
                // return value replaces item.
                if (profiles.Exists(vo => vo.Fields.Exists(subVO => subVO.Key == item.Key)))
                {
                    DFFieldGroupVO grp = profiles.Find(vo => vo.Fields.Exists(subVO => subVO.Key == item.Key));
                    DFFieldVO dfVO = grp.Fields.Find(subVO => subVO.Key == item.Key);
                    item = dfVO.populate(item);
                }
                else if (profiles.Exists(vo => vo.ChildGrps.Exists(subVO => subVO.Fields.Exists(subVO2 => subVO2.Key == item.Key))))
                {
                    DFFieldGroupVO grp = profiles.Find(vo => vo.ChildGrps.Exists(subVO => subVO.Fields.Exists(subVO2 => subVO2.Key == item.Key))).ChildGrps.Find(vo => vo.Fields.Exists(subVO => subVO.Key == item.Key));
                    DFFieldVO dfVO = grp.Fields.Find(subVO => subVO.Key == item.Key);
                    item = dfVO.populate(item);
                }
                else
                {
                    item.Name = "Profile not found";
                }
            }
            else if (item.Key.StartsWith("DC_"))
            {
                // With no matching distributor field, populate is skipped. The type is still set
                // to Distributor, so serializeItem writes the distributor field-type.
                DistributorItemFieldVO distrVO = distributors.FirstOrDefault(_distributor => item.Key == _distributor.Key);

                if (distrVO != null)
                    distrVO.populate(item);
                item.Type = ATConfigItemVO.ItemType.Distributor; 
            }
            else if (item.Key.StartsWith("CPI_"))
            {
                // As with distributors, an unknown CPI_ key is still typed CyclePlan.
                CyclePlanItemFieldVO cpi = cyclePlanItems.FirstOrDefault(cpi => item.Key == cpi.Key);

                if (cpi != null)
                    cpi.populate(item);
                item.Type = ATConfigItemVO.ItemType.CyclePlan;
            }
            else if (clientFields.Exists(vo => vo.Key == item.Key))
            {
                // Client fields are checked before field groups, so a key present in both takes
                // its data from the client field.
                ClientInfoFieldVO feeFieldVO = clientFields.Find(vo => vo.Key == item.Key);
                item = feeFieldVO.populate(item);
            }
            else if (fields.Exists(vo => vo.Fields.Exists(subVO => subVO.Key == item.Key)))
            {
                FieldGroupVO grp = fields.Find(vo => vo.Fields.Exists(subVO => subVO.Key == item.Key));
                FieldVO fldVO = grp.Fields.Find(subVO => subVO.Key == item.Key);
                item = fldVO.Populate(item);
            }
            else if (item.Key.Contains("_LABEL"))
            {
                // The key is cut at the first _LABEL; for example ADDR_LABEL gives ADDR. If ADDR
                // is a known field, the label column takes that field's data, with (description)
                // appended to its name and description. Otherwise the item keeps only its common
                // attributes.
                string realKey = item.Key.Remove(item.Key.IndexOf("_LABEL"));
                if (fields.Exists(vo => vo.Fields.Exists(subVO => subVO.Key == realKey)))
                {
                    FieldGroupVO grp = fields.Find(vo => vo.Fields.Exists(subVO => subVO.Key == realKey));
                    FieldVO fldVO = grp.Fields.Find(subVO => subVO.Key == realKey);
                    item = fldVO.Populate(item);
                    item.Description = item.Description + "(description)";
                    item.Name = item.Name + "(description)";
                }
            }

            // Only TM and profile columns take text from the field element itself. For profile
            // columns only the description is read, so their name stays as the profile lookup set
            // it, or Profile not found.
            if (item.Origin == ATConfigItemVO.ItemOrigin.TM)
            {
                // A TM node must carry field-type and a caption element or this throws. An
                // unlisted field-type leaves the type as it was set above.
                switch (pNode.Attributes[FIELD_TYPE].Value)
                {
                    case "calculated":
                        item.Type = ATConfigItemVO.ItemType.Calculated;
                        break;
                    case CONTRACT:
                        // An absent extended attribute or no gives a plain contract, and yes gives
                        // an extended one; any other value throws. serializeItem always writes
                        // extended for both contract kinds.
                        if (pNode.Attributes[EXTENDED] == null || !mapYesNoToBool(pNode.Attributes[EXTENDED]))
                        {
                            item.Type = ATConfigItemVO.ItemType.Contract;
                        }
                        else
                        {
                            item.Type = ATConfigItemVO.ItemType.ExtendedContract;
                        }
                        break;
                    case EXPENSE_DIARY:
                        item.Type = ATConfigItemVO.ItemType.ExpenseDiary;
                        break;
                    case CONTRACT_TYPE:
                        item.Type = ATConfigItemVO.ItemType.ContractType;
                        break;
                    case CONTRACT_STATE:
                        item.Type = ATConfigItemVO.ItemType.ContractState;
                        break;
                    case SALES_DATA:
                        item.Type = ATConfigItemVO.ItemType.SalesData;
                        break;
                    case ACTIVITY_FREQUENCY:
                        item.Type = ATConfigItemVO.ItemType.Frequency;
                        break;
                    case TRANSFER_ORDERS:
                        item.Type = ATConfigItemVO.ItemType.TransferOrder;
                        break;
                }

                // The caption text replaces any name set earlier, and every TM column gets the
                // same fixed group name.
                item.Name = pNode.SelectSingleNode(CAPTION).InnerText;

                item.GroupName = TERRITORYMANAGEMENT;

                if (pNode.SelectSingleNode(DESCRIPTION) != null)
                    item.Description = pNode.SelectSingleNode(DESCRIPTION).InnerText;
            }
            else if (item.Origin == ATConfigItemVO.ItemOrigin.Profile)
            {
                if (pNode.SelectSingleNode(DESCRIPTION) != null)
                    item.Description = pNode.SelectSingleNode(DESCRIPTION).InnerText;
            }

            // Typed items are rebuilt as a subclass through its constructor taking the item, then
            // filled from child elements. Each child holds a GUID as text, and new Guid throws on
            // text that is not one. Any type without a case here, such as Distributor or
            // CyclePlan, returns the plain item.
            switch (item.Type)
            {
                case ATConfigItemVO.ItemType.ExpenseDiary:
                {
                    ExpenseDiaryItemVO vo = new ExpenseDiaryItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(TYPE_ID))
                    {
                        vo.ExpenseTypes.Add(parseExpenseType(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(CC_ID))
                    {
                        vo.CostCenters.Add(parseCC(sNode));
                    }

                    return vo;
                }
                case ATConfigItemVO.ItemType.Contract:
                {
                    ContractItemVO vo = new ContractItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(TYPE_ID))
                    {
                        vo.ContractTypes.Add(parseContractType(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(CC_ID))
                    {
                        vo.CostCenters.Add(parseCC(sNode));
                    }

                    // Contract items resolve their states against the contract state list;
                    // transfer orders use parseTOState below.
                    foreach (XmlNode sNode in pNode.SelectNodes(STATE_ID))
                    {
                        vo.States.Add(parseState(sNode));
                    }

                    return vo;
                }
                case ATConfigItemVO.ItemType.ExtendedContract:
                {
                    ExtendedContractItemVO vo = new ExtendedContractItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(TYPE_ID))
                    {
                        vo.ContractTypes.Add(parseContractType(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(CC_ID))
                    {
                        vo.CostCenters.Add(parseCC(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(STATE_ID))
                    {
                        vo.States.Add(parseState(sNode));
                    }

                    // Extended contracts need an aggregate attribute and a field-id child holding
                    // a GUID; a missing one throws.
                    vo.AggregateFunctionKey = pNode.Attributes[AGGREGATE].Value;
                    vo.ContractItemId = new Guid(pNode.SelectSingleNode(FIELD_ID).InnerText);
                    return vo;
                }
                case ATConfigItemVO.ItemType.ContractType:
                {
                    ContractTypeItemVO vo = new ContractTypeItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(TYPE_ID))
                    {
                        vo.ContractTypes.Add(parseContractType(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(CC_ID))
                    {
                        vo.CostCenters.Add(parseCC(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(STATE_ID))
                    {
                        vo.ContractStates.Add(parseState(sNode));
                    }

                    return vo;
                }
                case ATConfigItemVO.ItemType.ContractState:
                {
                    ContractStateItemVO vo = new ContractStateItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(TYPE_ID))
                    {
                        vo.ContractTypes.Add(parseContractType(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(CC_ID))
                    {
                        vo.CostCenters.Add(parseCC(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(STATE_ID))
                    {
                        vo.ContractStates.Add(parseState(sNode));
                    }

                    return vo;
                }
                case ATConfigItemVO.ItemType.Calculated:
                {
                    CalculatedItemVO vo = new CalculatedItemVO(item);
                    // The equation child is required. value-type must match an enum name exactly,
                    // including case. Any other value, or no attribute, gives the enum's default
                    // instead of an error.
                    vo.Equation = pNode.SelectSingleNode(EQUATION).InnerText;
                    if (pNode.Attributes[VALUE_TYPE] != null &&
                            Enum.IsDefined(typeof(ATConfigItemVO.CalcValueType), pNode.Attributes[VALUE_TYPE].Value))
                    {
                        vo.ValueType = (ATConfigItemVO.CalcValueType)Enum.Parse(typeof(ATConfigItemVO.CalcValueType), pNode.Attributes[VALUE_TYPE].Value);
                    }
                    else
                    {
                        vo.ValueType = default(ATConfigItemVO.CalcValueType);
                    }
                    return vo;
                }
                case ATConfigItemVO.ItemType.SalesData:
                {
                    SalesDataItemVO vo = new SalesDataItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(BRAND_ID))
                    {
                        vo.Brands.Add(parseBrand(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(PRODUCT_ID))
                    {
                        vo.Products.Add(parseProduct(sNode));
                    }

                    // Unlike value-type, the type attribute goes through Enum.Parse. A value it
                    // rejects is caught and replaced by the default, and no attribute leaves
                    // SDType unchanged.
                    try
                    {
                        if (pNode.Attributes[SDTYPE] != null)
                        {
                            vo.SDType = (SalesDataItemVO.SalesDataType)Enum.Parse(typeof(SalesDataItemVO.SalesDataType), pNode.Attributes[SDTYPE].Value);
                        }
                    }
                    catch (Exception)
                    {
                        vo.SDType = default(SalesDataItemVO.SalesDataType);
                    }
                    return vo;
                }
                case ATConfigItemVO.ItemType.Frequency:
                {
                    FrequencyItemVO vo = new FrequencyItemVO(item);
                    // Each activity-type element gives one pair. Its id attribute becomes the
                    // activity type, and each activity-report-id child's text becomes a
                    // questionnaire id. Only Id is filled; names are not looked up.
                    foreach (XmlNode sNode in pNode.SelectNodes(ACTIVITY_TYPE))
                    {
                        vo.DataActivities.Add(new FrequencyItemVO.DataPair
                        {
                            Key = parseVO<TypeVO>((TypeVO modVo, Guid guid) => modVo.Id = guid, sNode,  Location.Attribute, "id"),
                            Value = sNode.SelectNodes(ACTIVITY_REPORT_ID).Cast<XmlNode>().Select(x=>
                                parseVO<QuestionairePickerDto>((modVo, guid) => modVo.Id = guid, x, Location.Value)
                            ).ToList()
                        });
                    }
                    return vo;
                }
                case ATConfigItemVO.ItemType.TransferOrder:
                {
                    TOItemVO vo = new TOItemVO(item);

                    foreach (XmlNode sNode in pNode.SelectNodes(PRODUCT_ID))
                    {
                        vo.Products.Add(parseProduct(sNode));
                    }

                    foreach (XmlNode sNode in pNode.SelectNodes(STATE_ID))
                    {
                        vo.States.Add(parseTOState(sNode));
                    }

                    // The transfer-order type shares the type attribute with sales data. Rejected
                    // values fall back to the default, as above.
                    try
                    {
                        if (pNode.Attributes[SDTYPE] != null)
                        {
                            vo.TOType = (TOItemVO.TransferOrderType)Enum.Parse(typeof(TOItemVO.TransferOrderType), pNode.Attributes[SDTYPE].Value);
                        }
                    }
                    catch (Exception)
                    {
                        vo.TOType = default(TOItemVO.TransferOrderType);
                    }
                    return vo;
                }
            }
            
            return item;
        }



        /// <summary>
        /// Creates a new T and lets idSetter store a GUID read from node, either from attribute
        /// atrName or from the inner text. atrName is only needed for Location.Attribute. A missing
        /// attribute throws, and Guid.Parse throws on text that is not a GUID.
        /// </summary>
        private static T parseVO<T>(Action<T, Guid> idSetter, XmlNode node ,Location location, string atrName = null) where T: new()
        {
            var result = new T();
            switch (location)
            {
                case Location.Attribute:
                    idSetter(result, Guid.Parse(node.Attributes[atrName].Value));
                    break;
                case Location.Value:
                    idSetter(result, Guid.Parse(node.InnerText));
                    break;
                default:
                    throw new Exception("unexpected state");
            }
            return result;
        }

        /// <summary>
        /// Reads include-second and include-third, both required yes/no attributes, then adds one
        /// SpecializationVO per specialization-id child to pVO.Specs. Specs is appended to, not
        /// cleared, so parsing twice into the same VO repeats entries. The node is searched again
        /// with //, so the first specializations element in the document is used whatever pNode is.
        /// </summary>
        private static void parseSpecializations(ATConfigVO pVO, XmlNode pNode)
        {
            XmlNode specsNode = pNode.SelectSingleNode("//" + SPECIALIZATIONS);
            pVO.IncludeSpec2 = mapYesNoToBool(specsNode.Attributes[INCLUDE_SECOND]);
            pVO.IncludeSpec3 = mapYesNoToBool(specsNode.Attributes[INCLUDE_THIRD]);

            foreach (XmlNode sNode in specsNode.SelectNodes(SPECIALIZATION_ID))
            {
                pVO.Specs.Add(parseSpecialization(sNode));
            }
        }

        /// <summary>
        /// Turns a GUID text into a VO and copies the name from the first cached specialization
        /// with the same id; with no match the VO keeps only its id. parseCC, parseExpenseType,
        /// parseContractType, parseState, parseTOState, parseProduct and parseBrand follow the same
        /// pattern, each against its own cache.
        /// </summary>
        private static SpecializationVO parseSpecialization(XmlNode pNode)
        {
            SpecializationVO spec = new SpecializationVO(new Guid(pNode.InnerText));
            foreach (SpecializationVO _spec in specializations)
            {
                if (_spec.Id == spec.Id)
                {
                    spec.Name = _spec.Name;
                    break;
                }
            }
            return spec;
        }

        /// <summary>
        /// Matches on CostCenterId; an id not in the cached cost centers gives a VO without a name.
        /// </summary>
        private static CostCenterVO parseCC(XmlNode pNode)
        {
            CostCenterVO _cc = new CostCenterVO(new Guid(pNode.InnerText));
            foreach (CostCenterVO cc in costCenters)
            {
                if (cc.CostCenterId == _cc.CostCenterId)
                {
                    _cc.Name = cc.Name;
                    break;
                }
            }
            return _cc;
        }

        private static ExpenseTypeVO parseExpenseType(XmlNode pNode)
        {
            ExpenseTypeVO type = new ExpenseTypeVO(new Guid(pNode.InnerText));
            foreach (ExpenseTypeVO _type in expTypes)
            {
                if (_type.Id == type.Id)
                {
                    type.Name = _type.Name;
                    break;
                }
            }
            return type;
        }

        private static COTypeVO parseContractType(XmlNode pNode)
        {
            COTypeVO type = new COTypeVO(new Guid(pNode.InnerText));
            foreach (COTypeVO _type in ctrTypes)
            {
                if (_type.Id == type.Id)
                {
                    type.Name = _type.Name;
                    break;
                }
            }
            return type;
        }

        private static StateVO parseState(XmlNode pNode)
        {
            StateVO vo = new StateVO(new Guid(pNode.InnerText));
            foreach (StateVO _type in states)
            {
                if (_type.Id == vo.Id)
                {
                    vo.Name = _type.Name;
                    break;
                }
            }
            return vo;
        }

        /// <summary>
        /// Looks only in the transfer-order state list, so an id found only among contract states
        /// stays unnamed.
        /// </summary>
        private static StateVO parseTOState(XmlNode pNode)
        {
            StateVO vo = new StateVO(new Guid(pNode.InnerText));
            foreach (StateVO _type in transferOrderStates)
            {
                if (_type.Id == vo.Id)
                {
                    vo.Name = _type.Name;
                    break;
                }
            }
            return vo;
        }

        /// <summary>
        /// Products resolve only against the list loaded by parseConfig; an id outside it keeps no
        /// name.
        /// </summary>
        private static ProductVO parseProduct(XmlNode pNode)
        {
            ProductVO product = new ProductVO(new Guid(pNode.InnerText));
            foreach (ProductVO _product in products)
            {
                if (_product.Id == product.Id)
                {
                    product.Name = _product.Name;
                    break;
                }
            }
            return product;
        }

        private static ProductBrandVO parseBrand(XmlNode pNode)
        {
            ProductBrandVO brand = new ProductBrandVO(new Guid(pNode.InnerText));
            foreach (ProductBrandVO _brand in brands)
            {
                if (_brand.Id == brand.Id)
                {
                    brand.Name = _brand.Name;
                    break;
                }
            }
            return brand;
        }

        /// <summary>
        /// Builds new XML text for pVO, stores it in pVO.XmlData and returns the same object. A
        /// fresh commonXmlDoc is made on every call and the helpers below write into it, so the
        /// whole build must finish before another call replaces it. default is always written; the
        /// nullable flags are written only when they have a value, and the color column only when
        /// it is not null.
        /// </summary>
        public static ATConfigVO serializeConfig(ATConfigVO pVO)
        {
            commonXmlDoc = new XmlDocument();

            XmlNode xmlNode = commonXmlDoc.CreateNode(XmlNodeType.Element, CONFIG, null);
            // The fields element is appended to config first, so in the output it comes before the
            // filters element added for specializations.
            XmlNode fieldNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELDS, null);
            xmlNode.AppendChild(fieldNode);
            xmlNode.Attributes.Append(createAttribute(DEFAULT, pVO.IsDefault));
            if (pVO.ShowAllExpenses.HasValue)
            {
                xmlNode.Attributes.Append(createAttribute(SHOW_ALL_EXPENSES, pVO.ShowAllExpenses.Value));
            }


            // versionForPrint is written in one of two places: here when any item is a TM column,
            // otherwise after targetGroupOnly below. The two conditions are complements, so it is
            // written at most once, and with no items the second place is used. Only the attribute
            // order differs, which parsing ignores.
            if (pVO.Items.Any(i => i.Origin == ATConfigItemVO.ItemOrigin.TM))
            {
                if (pVO.IsForPrint.HasValue)
                {
                    xmlNode.Attributes.Append(createAttribute(VERSION_FOR_PRINT, pVO.IsForPrint.Value));
                }
            }

            if (pVO.ShowAllContracts.HasValue)
            {
                xmlNode.Attributes.Append(createAttribute(SHOW_ALL_CONTRACTS, pVO.ShowAllContracts.Value));
            }

            if (pVO.TargetGroupOnly.HasValue)
            {
                xmlNode.Attributes.Append(createAttribute(TGONLY, pVO.TargetGroupOnly.Value));
            }

            if (pVO.Items.All(i => !(i.Origin == ATConfigItemVO.ItemOrigin.TM)))
            {
                if (pVO.IsForPrint.HasValue)
                {
                    xmlNode.Attributes.Append(createAttribute(VERSION_FOR_PRINT, pVO.IsForPrint.Value));
                }
            }

            if (pVO.HideEmptyRows.HasValue)
            {
                xmlNode.Attributes.Append(createAttribute(HIDEEMPTYROWS, pVO.HideEmptyRows.Value));
            }

            // An empty string is still written as an empty attribute, which parsing reads back as
            // an empty ColorDefiningColumnKey.
            if (pVO.ColorDefiningColumnKey != null)
            {
                xmlNode.Attributes.Append(createAttribute(COLORCOLUMN, pVO.ColorDefiningColumnKey));
            }

            commonXmlDoc.AppendChild(xmlNode);

            // Items are written in list order, and the loop index becomes each field's
            // colposindex. For three items the indexes are 0, 1 and 2, whatever
            // ColumnPositionIndex held.
            for (int i = 0; i < pVO.Items.Count; i++)
            {
                XmlNode sNode = serializeItem(pVO.Items[i], i);
                fieldNode.AppendChild(sNode);
            }

            // With no specializations, include-second and include-third are not written either.
            // ParseXmlConfig then skips parseSpecializations and leaves those flags unchanged.
            if (pVO.Specs.Count > 0)
            {
                XmlNode specsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FILTERS, null);
                xmlNode.AppendChild(specsNode);

                XmlNode specNode = commonXmlDoc.CreateNode(XmlNodeType.Element, SPECIALIZATIONS, null);
                specsNode.AppendChild(specNode);
                specNode.Attributes.Append(createAttribute(INCLUDE_SECOND, pVO.IncludeSpec2));
                specNode.Attributes.Append(createAttribute(INCLUDE_THIRD, pVO.IncludeSpec3));

                foreach (SpecializationVO spec in pVO.Specs)
                {
                    XmlNode sNode = serializeSpec(spec.Id);
                    specNode.AppendChild(sNode);
                }
            }

            // OuterXml holds no XML declaration because none was added to the document.
            pVO.XmlData = commonXmlDoc.OuterXml;
            return pVO;
        }

        /// <summary>
        /// Writes one field element, mirroring what parseItem reads, so any element or attribute
        /// name changed here must change there too. Common attributes and filters are written for
        /// every item. TM and profile columns add field-type, caption, description, dates and their
        /// type's child lists, while distributor and cycle plan columns only get a field-type.
        /// </summary>
        private static XmlNode serializeItem(ATConfigItemVO pVO, int pOrder)
        {
            XmlNode xmlNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELD, null);
            xmlNode.Attributes.Append(createAttribute(KEY, pVO.Key));
            xmlNode.Attributes.Append(createAttribute(HIDDEN, pVO.Hidden));
            xmlNode.Attributes.Append(createAttribute(HIDDENFROMGRID, pVO.HiddenFromGrid));
            xmlNode.Attributes.Append(createAttribute(COLINDEX, pOrder.ToString()));
            xmlNode.Attributes.Append(createAttribute(WIDTH, pVO.Width.ToString()));
            xmlNode.Attributes.Append(createAttribute(ALLOW_EDIT, pVO.AllowEdit));
            xmlNode.Attributes.Append(createAttribute(FIXED, pVO.FixedInGrid));
            xmlNode.Attributes.Append(createAttribute(EDIT_BASED_ON, pVO.EditCondition));
            xmlNode.Attributes.Append(createAttribute(SHORT_NAME, pVO.ShortName));

            // GroupByIndex is nullable. A number is written as text; otherwise an empty attribute
            // is written only when GroupByIndexIsEmpty is set, and if not, no attribute at all.
            if (pVO.GroupByIndex != null)
            {
                xmlNode.Attributes.Append(createAttribute(GROUPBY_INDEX, ((int)pVO.GroupByIndex).ToString()));
            }
            else if (pVO.GroupByIndexIsEmpty)
            {
                xmlNode.Attributes.Append(createAttribute(GROUPBY_INDEX, string.Empty));
            }

            foreach (ATConfigItemVO.GridColumnFilter columnFilter in pVO.Filters)
            {
                XmlNode filterNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FILTER, null);
                xmlNode.AppendChild(filterNode);

                filterNode.Attributes.Append(createAttribute(FLT_COLUMN_KEY, columnFilter.ColumnKey));
                filterNode.Attributes.Append(createAttribute(FLT_LOGIC_OPERATOR, columnFilter.LogicalOperator));
                filterNode.Attributes.Append(createAttribute(FLT_KEY, columnFilter.Key));

                foreach (ATConfigItemVO.ColumnFilterCondition condition in columnFilter.Conditions)
                {
                    XmlNode conditionNode = commonXmlDoc.CreateNode(XmlNodeType.Element, CONDITION, "");
                    conditionNode.Attributes.Append(createAttribute(CND_COLUMN_KEY, condition.ColumnKey));
                    // compare-value is omitted when null; parsing then leaves CompareValue at its
                    // default.
                    if (condition.CompareValue != null)
                    {
                        conditionNode.Attributes.Append(createAttribute(CND_COMPARE_VALUE, ((condition.CompareValue)).ToString()));
                    }
                    conditionNode.Attributes.Append(createAttribute(CND_OPERATOR, condition.Operator));

                    filterNode.AppendChild(conditionNode);
                }

            }

            // Profile columns also get a field-type, caption and description here; for them
            // field-type is normally empty since their type is not in this switch.
            if (pVO.Origin == ATConfigItemVO.ItemOrigin.TM || pVO.Origin == ATConfigItemVO.ItemOrigin.Profile)
            {
                string fieldType = String.Empty;
                switch (pVO.Type)
                {
                    case ATConfigItemVO.ItemType.Calculated:
                        fieldType = FT_CALCULATED;
                        break;
                    case ATConfigItemVO.ItemType.Contract:
                        fieldType = CONTRACT;
                        xmlNode.Attributes.Append(createAttribute(EXTENDED, false));
                        break;
                    case ATConfigItemVO.ItemType.ExtendedContract:
                        fieldType = CONTRACT;
                        xmlNode.Attributes.Append(createAttribute(EXTENDED, true));
                        break;
                    case ATConfigItemVO.ItemType.ExpenseDiary:
                        fieldType = EXPENSE_DIARY;
                        break;
                    case ATConfigItemVO.ItemType.ContractState:
                        fieldType = CONTRACT_STATE;
                        break;
                    case ATConfigItemVO.ItemType.ContractType:
                        fieldType = CONTRACT_TYPE;
                        break;
                    case ATConfigItemVO.ItemType.SalesData:
                        fieldType = SALES_DATA;
                        break;
                    case ATConfigItemVO.ItemType.Frequency:
                        fieldType = ACTIVITY_FREQUENCY;
                        break;
                    case ATConfigItemVO.ItemType.TransferOrder:
                        fieldType = TRANSFER_ORDERS;
                        break;
                }
                xmlNode.Attributes.Append(createAttribute(FIELD_TYPE, fieldType));
                xmlNode.AppendChild(createNode(CAPTION, pVO.Name));

                // An empty description still produces an empty description element, because
                // createNode adds no text for null or empty values. Parsing reads that back as an
                // empty string.
                if (string.IsNullOrEmpty(pVO.Description))
                {
                    xmlNode.AppendChild(createNode(DESCRIPTION, null));
                }
                else
                {
                    xmlNode.AppendChild(createNode(DESCRIPTION, pVO.Description));
                }

                CultureInfo englishInfo = new CultureInfo("en-US");

                // Calculated columns get no date range or expense-count attribute, so parseItem
                // leaves DateFrom and DateTo unset for them. Every other TM or profile column gets
                // the expense count as yes or no.
                if (pVO.Type != ATConfigItemVO.ItemType.Calculated)
                {
                    if (pVO.DateFrom.HasValue)
                    {
                        xmlNode.Attributes.Append(createAttribute(DATE_FROM, pVO.DateFrom.Value.ToString(englishInfo)));
                    }
                    if (pVO.DateTo.HasValue)
                    {
                        xmlNode.Attributes.Append(createAttribute(DATE_TO, pVO.DateTo.Value.ToString(englishInfo)));
                    }
                    xmlNode.Attributes.Append(createAttribute(COUNT_EXPENSES, pVO.CountExpensesForEmployees));
                }

                // Each case casts pVO to the subclass parseItem creates for that type. An item
                // whose Type is set but that is not of that subclass throws InvalidCastException.
                switch (pVO.Type)
                {
                    case ATConfigItemVO.ItemType.ExpenseDiary:
                        {
                            foreach (CostCenterVO cc in ((ExpenseDiaryItemVO)pVO).CostCenters)
                            {
                                xmlNode.AppendChild(createNode(CC_ID, cc.CostCenterId.ToString()));
                            }

                            foreach (ExpenseTypeVO type in ((ExpenseDiaryItemVO)pVO).ExpenseTypes)
                            {
                                xmlNode.AppendChild(createNode(TYPE_ID, type.Id.ToString()));
                            }

                            break;
                        }

                    case ATConfigItemVO.ItemType.Contract:
                        {
                            foreach (CostCenterVO cc in ((ContractItemVO)pVO).CostCenters)
                            {
                                xmlNode.AppendChild(createNode(CC_ID, cc.CostCenterId.ToString()));
                            }

                            foreach (COTypeVO type in ((ContractItemVO)pVO).ContractTypes)
                            {
                                xmlNode.AppendChild(createNode(TYPE_ID, type.Id.ToString()));
                            }

                            foreach (StateVO state in ((ContractItemVO)pVO).States)
                            {
                                xmlNode.AppendChild(createNode(STATE_ID, state.Id.ToString()));
                            }

                            break;
                        }

                    case ATConfigItemVO.ItemType.ExtendedContract:
                        {
                            foreach (CostCenterVO cc in ((ExtendedContractItemVO)pVO).CostCenters)
                            {
                                xmlNode.AppendChild(createNode(CC_ID, cc.CostCenterId.ToString()));
                            }

                            foreach (COTypeVO type in ((ExtendedContractItemVO)pVO).ContractTypes)
                            {
                                xmlNode.AppendChild(createNode(TYPE_ID, type.Id.ToString()));
                            }

                            foreach (StateVO state in ((ExtendedContractItemVO)pVO).States)
                            {
                                xmlNode.AppendChild(createNode(STATE_ID, state.Id.ToString()));
                            }

                            // field-id and aggregate are the two values parseItem requires for
                            // extended contracts.
                            xmlNode.AppendChild(createNode(FIELD_ID, ((ExtendedContractItemVO)pVO).ContractItemId.ToString()));
                            xmlNode.Attributes.Append(createAttribute(AGGREGATE, ((ExtendedContractItemVO)pVO).AggregateFunctionKey));
                            break;
                        }

                    case ATConfigItemVO.ItemType.ContractType:
                        {
                            foreach (CostCenterVO cc in ((ContractTypeItemVO)pVO).CostCenters)
                            {
                                xmlNode.AppendChild(createNode(CC_ID, cc.CostCenterId.ToString()));
                            }

                            foreach (COTypeVO type in ((ContractTypeItemVO)pVO).ContractTypes)
                            {
                                xmlNode.AppendChild(createNode(TYPE_ID, type.Id.ToString()));
                            }

                            foreach (StateVO state in ((ContractTypeItemVO)pVO).ContractStates)
                            {
                                xmlNode.AppendChild(createNode(STATE_ID, state.Id.ToString()));
                            }
                            break;
                        }

                    case ATConfigItemVO.ItemType.ContractState:
                        {
                            foreach (CostCenterVO cc in ((ContractStateItemVO)pVO).CostCenters)
                            {
                                xmlNode.AppendChild(createNode(CC_ID, cc.CostCenterId.ToString()));
                            }

                            foreach (COTypeVO type in ((ContractStateItemVO)pVO).ContractTypes)
                            {
                                xmlNode.AppendChild(createNode(TYPE_ID, type.Id.ToString()));
                            }

                            foreach (StateVO state in ((ContractStateItemVO)pVO).ContractStates)
                            {
                                xmlNode.AppendChild(createNode(STATE_ID, state.Id.ToString()));
                            }

                            break;
                        }

                    case ATConfigItemVO.ItemType.SalesData:
                        {
                            foreach (ProductBrandVO brand in ((SalesDataItemVO)pVO).Brands)
                            {
                                xmlNode.AppendChild(createNode(BRAND_ID, brand.Id.ToString()));
                            }

                            foreach (ProductVO product in ((SalesDataItemVO)pVO).Products)
                            {
                                xmlNode.AppendChild(createNode(PRODUCT_ID, product.Id.ToString()));
                            }

                            // The enum name is written, which Enum.Parse in parseItem reads back.
                            xmlNode.Attributes.Append(createAttribute(SDTYPE, ((SalesDataItemVO)pVO).SDType.ToString()));

                            break;
                        }
                    case ATConfigItemVO.ItemType.Calculated:
                        {
                            xmlNode.AppendChild(createNode(EQUATION, ((CalculatedItemVO)pVO).Equation));
                            // The enum name is written; parseItem accepts it because
                            // Enum.IsDefined checks names.
                            xmlNode.Attributes.Append(createAttribute(VALUE_TYPE, ((CalculatedItemVO)pVO).ValueType.ToString()));
                            break;
                        }
                    case ATConfigItemVO.ItemType.Frequency:
                        {
                            // Each pair becomes an activity-type element with an id attribute and
                            // one activity-report-id child per questionnaire.
                            foreach (var pair in ((FrequencyItemVO)pVO).DataActivities)
                            {
                                var node = commonXmlDoc.CreateNode(XmlNodeType.Element, ACTIVITY_TYPE, null);
                                node.Attributes.Append(createAttribute("id", pair.Key.Id.ToString()));
                                foreach (QuestionairePickerDto reportId in pair.Value)
                                {
                                    node.AppendChild(createNode(ACTIVITY_REPORT_ID, reportId.Id.ToString()));
                                }
                                xmlNode.AppendChild(node);
                            }
                            break;
                        }
                    case ATConfigItemVO.ItemType.TransferOrder:
                        {
                            foreach (ProductVO product in ((TOItemVO)pVO).Products)
                            {
                                xmlNode.AppendChild(createNode(PRODUCT_ID, product.Id.ToString()));
                            }

                            foreach (StateVO state in ((TOItemVO)pVO).States)
                            {
                                xmlNode.AppendChild(createNode(STATE_ID, state.Id.ToString()));
                            }

                            xmlNode.Attributes.Append(createAttribute(SDTYPE, ((TOItemVO)pVO).TOType.ToString()));

                            break;
                        }
                }
            }

            // parseItem does not read this attribute back; the key prefix decides the type when
            // parsing.
            if (pVO.Type == ATConfigItemVO.ItemType.Distributor)
            {
                xmlNode.Attributes.Append(createAttribute(FIELD_TYPE, FldTypeDistributor));
            }
            else if (pVO.Type == ATConfigItemVO.ItemType.CyclePlan)
            {
                xmlNode.Attributes.Append(createAttribute(FIELD_TYPE, FldTypeCyclePlan));
            }

            return xmlNode;
        }

        private static XmlNode serializeSpec(Guid pSpecId)
        {
            return createNode(SPECIALIZATION_ID, pSpecId.ToString());
        }

        /// <summary>
        /// Reads a field layout, separate from column configs, from config/fields/group elements
        /// into FieldGroupVOs; null or empty text gives an empty list. Without a config/fields
        /// path, rootNode is null and the loop throws. pType is passed down and only changes how
        /// captions are read.
        /// </summary>
        public static List<FieldGroupVO> parseFields(string xmlString, string pType)
        {
            List<FieldGroupVO> groupList = new List<FieldGroupVO>();
            if (string.IsNullOrEmpty(xmlString))
            {
                return groupList;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(new StringReader(xmlString));
            XmlNode rootNode = xmlDoc.SelectSingleNode("config/fields");
            foreach (XmlNode node in rootNode.SelectNodes("group"))
            {
                groupList.Add(parseGroup(node, pType));
            }

            return groupList;
        }

        /// <summary>
        /// Every group needs a key attribute and English caption and descr elements. For CFG_PERSON
        /// the first direct text node is taken, so an empty caption throws and markup inside it
        /// cuts the text short. Other types use InnerText, which joins all text and gives an empty
        /// string for an empty element. Each field is tagged with its group's caption and key.
        /// </summary>
        private static FieldGroupVO parseGroup(XmlNode grpNode, string pType)
        {
            FieldGroupVO group = new FieldGroupVO();
            if (pType == "CFG_INSTIT")
            {
                group.Key = grpNode.Attributes[KEY].Value;
                group.Caption = grpNode.SelectSingleNode("caption[@lang='en']").InnerText;
                group.Description = grpNode.SelectSingleNode("descr[@lang='en']").InnerText;
            }
            else if (pType == "CFG_PERSON")
            {
                group.Key = grpNode.Attributes[KEY].Value;
                group.Caption = grpNode.SelectSingleNode("caption[@lang='en']").SelectSingleNode("text()").Value;
                group.Description = grpNode.SelectSingleNode("descr[@lang='en']").SelectSingleNode("text()").Value;
            }
            else
            {
                group.Key = grpNode.Attributes[KEY].Value;
                group.Caption = grpNode.SelectSingleNode("caption[@lang='en']").InnerText;
                group.Description = grpNode.SelectSingleNode("descr[@lang='en']").InnerText;
            }

            foreach (XmlNode node in grpNode.SelectNodes("fields/field"))
            {
                FieldVO fld = parseField(node, pType);
                fld.GroupName = group.Caption;
                fld.GroupKey = group.Key;
                group.Fields.Add(fld);
            }

            return group;
        }

        /// <summary>
        /// Uses the same reading rules as parseGroup, plus the optional showInWinClient yes/no
        /// flag. A null node throws ArgumentException before anything is read.
        /// </summary>
        private static FieldVO parseField(XmlNode fieldNode, string pType)
        {
            if (fieldNode == null || fieldNode.Attributes == null)
            {
                throw new ArgumentException("invalid search config field node");
            }

            FieldVO field = new FieldVO();
            if (pType == "CFG_INSTIT")
            {
                field.Key = fieldNode.Attributes[KEY].Value;
                field.Caption = fieldNode.SelectSingleNode("caption[@lang='en']").InnerText;
                field.Description = fieldNode.SelectSingleNode("descr[@lang='en']").InnerText;
            }
            else if (pType == "CFG_PERSON")
            {
                field.Key = fieldNode.Attributes[KEY].Value;
                field.Caption = fieldNode.SelectSingleNode("caption[@lang='en']").SelectSingleNode("text()").Value;
                field.Description = fieldNode.SelectSingleNode("descr[@lang='en']").SelectSingleNode("text()").Value;
            }
            else
            {
                field.Key = fieldNode.Attributes[KEY].Value;
                field.Caption = fieldNode.SelectSingleNode("caption[@lang='en']").InnerText;
                field.Description = fieldNode.SelectSingleNode("descr[@lang='en']").InnerText;
            }
            if (fieldNode.Attributes[SHOW_IN_WINCLIENT] != null)
            {
                field.ShowInWinClient = mapYesNoToBool(fieldNode.Attributes[SHOW_IN_WINCLIENT]);
            }
            return field;
        }

        /// <summary>
        /// Accepts exactly yes or no, case-sensitive; Yes, true or an empty value throw
        /// ArgumentException naming the attribute. A null attribute throws on pAttr.Value, which is
        /// why callers check presence first for optional attributes.
        /// </summary>
        private static bool mapYesNoToBool(XmlAttribute pAttr)
        {
            if (pAttr.Value.ToString() == "yes")
            {
                return true;
            }
            else if (pAttr.Value.ToString() == "no")
            {
                return false;
            }
            else
            {
                throw new ArgumentException(String.Format("Yes or no expected when parsing attribute value, attribute name = {0}, value  = {1} ", pAttr.Name, pAttr.Value));
            }
        }

        /// <summary>
        /// Creates the attribute in commonXmlDoc, so it only works while serializeConfig is
        /// building a document.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, string pValue)
        {
            XmlAttribute attr = commonXmlDoc.CreateAttribute(pName);
            attr.Value = pValue;

            return attr;
        }

        /// <summary>
        /// Writes yes or no, the only values mapYesNoToBool accepts, so flags round-trip.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, bool pValue)
        {
            XmlAttribute attr = commonXmlDoc.CreateAttribute(pName);
            string sValue = string.Empty;
            if (pValue)
            {
                sValue = "yes";
            }
            else
            {
                sValue = "no";
            }
            attr.Value = sValue;

            return attr;
        }

        /// <summary>
        /// Creates an element in commonXmlDoc. Null or empty text leaves it empty, so it serializes
        /// as an empty element and reads back as an empty string.
        /// </summary>
        private static XmlNode createNode(string pName, string pValue)
        {
            XmlNode node = commonXmlDoc.CreateNode(XmlNodeType.Element, pName, null);
            if (!string.IsNullOrEmpty(pValue))
            {
                node.InnerText = pValue;
            }

            return node;
        }
    }
}
