/*
 * Converts module settings between XML text and view objects in both directions. parseConfig loads
 * the Data and Schema strings. A settings root is merged with the schema by parseItems into an
 * ordered attribute list, and the per-type parse methods fill in its values. A mappings, budgets
 * or config root goes to its own parser instead. Schema items carrying sql, valuesql or keysql
 * fetch lookup lists through the static ModuleSettingsBO, which must be assigned before parsing.
 * serializeSettings writes the VO back according to its Type into a static XmlDocument that every
 * serialize helper builds nodes in, and the #comment marker lets XML comments survive the round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings.Config;
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using System.IO;
using System.Globalization;


namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    public class ModuleSettingsHelper
    {
        #region Constant of XmlNode Name

        /// <summary>
        /// Element and attribute names used by both the parse and the serialize methods; XML names
        /// are case-sensitive, so each constant must match the stored documents exactly.
        /// </summary>
        private const string DATA = "settings";

        private const string ATTRIBUTE = "attribute";





        private const string MAPPINGS = "mappings";

        private const string SCHEMA = "schema";

        private const string MAPPING = "mapping";

        private const string KEY = "key";

        private const string VALUE = "value";

        private const string VALUEKEY = "valuekey";

        private const string NAME = "name";

        private const string SQL = "sql";

        private const string TYPE = "type";

        private const string HELP = "help";

        private const string BU = "bu";

        private const string SPEC = "spec";

        private const string GROUP = "group";

        private const string PRODUCT = "product";

        private const string VALIDFROM = "validfrom";

        private const string VALIDTO = "validto";

        private const string BUDGETS = "budgets";

        private const string BUDGET = "budget";

        private const string USERID = "userId";

        private const string USERLOGIN = "UserLogin";

        private const string CCNAME = "ccname";

        /// <summary>
        /// Budget elements use capitalised ValidFrom and ValidTo while mapping elements use
        /// lower-case validfrom and validto, so each element type needs its own constant.
        /// </summary>
        private const string BUDGET_VALIDFROM = "ValidFrom";

        private const string BUDGET_VALIDTO = "ValidTo";

        private const string REPREBUDGET = "reprebudget";

        private const string LOWERING = "lowering";

        private const string CONFIG = "config";

        private const string FIELD = "field";

        private const string FIELDS = "fields";

        private const string LANG = "lang";

        private const string SORTNO = "sortno";

        private const string CAPTION = "caption";

        private const string DESCR = "descr";

        private const string SHOWINCLIENT = "showInWinClient";

        private const string ITEM = "item";

        private const string VALUETYPE = "valuetype";

        private const string KEYTYPE = "keytype";

        private const string VALUESQL = "valuesql";

        private const string KEYSQL = "keysql";

        #endregion


        #region Props

        /// <summary>
        /// Must be assigned before parseConfig whenever schema items carry sql, valuesql or keysql
        /// attributes, because parseItemSchema calls GetObjects on it; it can only be read inside
        /// this class.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.BLHelper.Interface.IModuleSettingsBO ModuleSettingsBO { private get; set; }

        #endregion


        #region Methodes

        /// <summary>
        /// Parses schema and data and returns ready ModuleSettingsVO
        /// </summary>
        public static ModuleSettingsVO parseConfig(ModuleSettingsVO pVO)
        {

            // Both documents start empty, so an empty Data or Schema string leaves
            // SelectSingleNode with nothing to find and the matching branch below does nothing.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDocument xmlSchemaDoc = new XmlDocument();



            if (!String.IsNullOrEmpty(pVO.Data))
            {
                xmlDoc.LoadXml(pVO.Data);
            }

            if (!String.IsNullOrEmpty(pVO.Schema))
            {
                // Schema goes through Load with a StringReader while Data uses LoadXml; either way
                // malformed XML throws XmlException before any VO field is changed.
                xmlSchemaDoc.Load(new StringReader(pVO.Schema));
            }

            // Only root elements are selected: the schema must have a root named schema and
            // settings data a root named settings.
            XmlNode schemaNode = xmlSchemaDoc.SelectSingleNode(SCHEMA);
            XmlNode dataNode = xmlDoc.SelectSingleNode(DATA);
            if (schemaNode != null)
            {
                // Attributes are produced only when a schema root exists; settings data without a
                // schema is therefore not read at all here.
                pVO.Attributes = parseItems(schemaNode, dataNode);
            }
            // When the data has no settings root, the raw text is searched for the substrings
            // mappings, budgets and config to choose a parser. Each word found runs its parser on
            // the root element of that name, and an empty Data string runs none of them.
            if (dataNode == null && pVO.Data != null)
            {
                if (pVO.Data.Contains(MAPPINGS))
                {
                    XmlNode mappingsNode = xmlDoc.SelectSingleNode(MAPPINGS);
                    pVO.Mappings = parseMappings(mappingsNode);
                }
                if (pVO.Data.Contains(BUDGETS))
                {
                    XmlNode budgetsNode = xmlDoc.SelectSingleNode(BUDGETS);
                    pVO.BudgetCountries = parseBudgetCountries(budgetsNode);
                }
                if (pVO.Data.Contains(CONFIG))
                {
                    XmlNode configNode = xmlDoc.SelectSingleNode(CONFIG);
                    pVO.ConfigFieldGroups = parseConfigGroups(configNode);
                }
            }

            return pVO;
        }

        /// <summary>
        /// Merges schema and data into one list. Example: schema items a and b, with data elements
        /// b, x and a comment, give b (the schema object), x (an unmanaged Text entry), the
        /// comment, and then a (not in the data, so it is marked SchemaOnly). Values are then read
        /// from the data for every non-comment entry.
        /// </summary>
        private static List<ModuleSettingsAttributeVO> parseItems(XmlNode pSchemaNode, XmlNode pDataNode)
        {
            // first process schema

            List<ModuleSettingsAttributeVO> schemaAttributes = new List<ModuleSettingsAttributeVO>();
            List<ModuleSettingsAttributeVO> attributes = new List<ModuleSettingsAttributeVO>();

            if (pSchemaNode != null)
            {
                // Comment nodes in the schema are skipped, so only item definitions reach
                // parseItemSchema, which needs key and name attributes on each.
                foreach (XmlNode itemSchemaNode in pSchemaNode.ChildNodes)
                {
                    if (itemSchemaNode.NodeType != XmlNodeType.Comment)
                    {
                        schemaAttributes.Add(parseItemSchema(itemSchemaNode));
                    }
                }
            }

            if (pDataNode != null)
            {
                foreach (XmlNode itemNode in pDataNode.ChildNodes)
                {
                    // Each data node, comments included, first gets a placeholder; a schema entry
                    // with the same element key takes its place, so the result follows data order.
                    ModuleSettingsAttributeVO emptySchemaAttribute = createEmptySchema(itemNode);

                    // When an element name occurs twice in the data, the same schema object is
                    // added twice, and both entries are later filled from the first matching
                    // element.
                    ModuleSettingsAttributeVO attribute = schemaAttributes.Where(attribute => attribute.ElementKey == emptySchemaAttribute.ElementKey).FirstOrDefault<ModuleSettingsAttributeVO>();

                    if (attribute != null)
                    {
                        attributes.Add(attribute);
                    }
                    else
                    {
                        attributes.Add(emptySchemaAttribute);
                    }
                }
            }

            // Schema items that no data node matched are appended after the data-ordered entries;
            // the SchemaOnly flag is set on the schema objects themselves.
            List<ModuleSettingsAttributeVO> missingAttributes = schemaAttributes.Where(
                _schemaAttribute => attributes.Any(_attribute => _attribute.ElementKey == _schemaAttribute.ElementKey) == false)
                .Select(attr =>
                {
                    attr.SchemaOnly = true;
                    return attr;
                })
                .ToList();

            attributes.AddRange(missingAttributes);

            // Values are read only when a settings root exists. SelectSingleNode returns null for
            // SchemaOnly entries, and parseItemValue turns that null into defaults such as an
            // empty string or False.
            if (pDataNode != null)
            {
                foreach (ModuleSettingsAttributeVO attribute in attributes)
                {
                    if (attribute.Type != AttributeType.Comment)
                    {
                        XmlNode itemNode = pDataNode.SelectSingleNode(attribute.ElementKey);
                        parseItemValue(itemNode, attribute);
                    }
                }
            }
            return attributes;
        }




        /// <summary>
        /// Creates empty Schema for attribute with unknown schema, to
        /// be able to display it
        /// </summary>
        private static ModuleSettingsAttributeVO createEmptySchema(XmlNode pItemNode)
        {
            ModuleSettingsAttributeVO schemaVO = new ModuleSettingsAttributeVO();
            // Comment nodes become Comment entries carrying the comment text, which serializeItem
            // writes back as an XML comment. Other elements become Text entries named after the
            // element and flagged Unmanaged, so a value without a schema can still be shown and
            // saved.
            if (pItemNode.NodeType == XmlNodeType.Comment)
            {
                schemaVO.Value = pItemNode.Value;
                schemaVO.Type = AttributeType.Comment;
                return schemaVO;
            }

            string name = pItemNode.Name;
            schemaVO.ElementKey = name;
            schemaVO.Name = name;
            schemaVO.Type = AttributeType.Text;
            schemaVO.Unmanaged = true;
            return schemaVO;
        }


        /// <summary>
        /// Parses schema item definition to Schema VO
        /// </summary>
        private static ModuleSettingsAttributeVO parseItemSchema(XmlNode pNode)
        {
            // The key and name attributes are required: if either is missing, the Value access
            // throws NullReferenceException, which is not caught here.
            ModuleSettingsAttributeVO schemaVO = new ModuleSettingsAttributeVO();
            schemaVO.ElementKey = pNode.Attributes[KEY].Value;
            schemaVO.Name = pNode.Attributes[NAME].Value;
            if (pNode.Attributes[SQL] != null)
            {
                schemaVO.Objects = ModuleSettingsBO.GetObjects(pNode.Attributes[SQL].Value);
            }

            // When both sql and valuesql are present, valuesql runs second and its result replaces
            // Objects; both queries go through ModuleSettingsBO.GetObjects.
            if (pNode.Attributes[VALUESQL] != null)
            {
                schemaVO.Objects = ModuleSettingsBO.GetObjects(pNode.Attributes[VALUESQL].Value);
            }

            if (pNode.Attributes[KEYSQL] != null)
            {
                schemaVO.KeyObjects = ModuleSettingsBO.GetObjects(pNode.Attributes[KEYSQL].Value);
            }

            if (pNode.Attributes[VALUEKEY] != null)
            {
                schemaVO.ValueElementKey = pNode.Attributes[VALUEKEY].Value;
            }

            if (pNode.Attributes[HELP] != null)
            {
                schemaVO.Help = pNode.Attributes[HELP].Value;
            }

            // Any failure in this block is swallowed, such as a missing type attribute or a name
            // Enum.Parse rejects (the match is case-sensitive). Type then keeps its default, and
            // the key, value and color settings after the failing step are not applied.
            try
            {
                schemaVO.Type = (AttributeType)Enum.Parse(typeof(AttributeType), pNode.Attributes[TYPE].Value);
                if (pNode.Attributes[KEYTYPE] != null)
                {
                    schemaVO.KeyType = (AttributeType)Enum.Parse(typeof(AttributeType), pNode.Attributes[KEYTYPE].Value);
                }

                if (pNode.Attributes[VALUETYPE] != null)
                {
                    // The value type accepts the short form Bool as a synonym for Boolean; any
                    // other text must be an AttributeType name.
                    schemaVO.ValueType = pNode.Attributes[VALUETYPE].Value == "Bool" ? AttributeType.Boolean : (AttributeType)Enum.Parse(typeof(AttributeType), pNode.Attributes[VALUETYPE].Value);
                }

                // Color types replace any list loaded by SQL with the fixed color list, so a color
                // item's query results are discarded.
                if (schemaVO.Type == AttributeType.Color)
                {
                    schemaVO.Objects = listColors();
                }

                if (schemaVO.ValueType == AttributeType.Color)
                {
                    schemaVO.Objects = listColors();
                }

                if (schemaVO.KeyType == AttributeType.Color)
                {
                    schemaVO.KeyObjects = listColors();
                }
            }
            catch (Exception)
            {
            }

            // Nested attribute elements are parsed recursively and numbered 0, 1, 2 in document
            // order; the counter belongs to each parent, so children of different parents each
            // start again at 0.
            int itemOrder = 0;
            foreach (XmlNode childItemSchemaNode in pNode.SelectNodes(ATTRIBUTE))
            {
                ModuleSettingsAttributeVO childItemSchemaVO = parseItemSchema(childItemSchemaNode);
                childItemSchemaVO.Order = itemOrder++;
                schemaVO.ChildAttributes.Add(childItemSchemaVO);
            }
            return schemaVO;
        }

        /// <summary>
        /// Parses item node
        /// </summary>
        private static void parseItemValue(XmlNode pItemNode, ModuleSettingsAttributeVO pAttribute)
        {
            // Dispatches on the schema type: List, Dictionary and Complex fill Values, and every
            // other type fills Value. A null node leaves List and Dictionary Values untouched but
            // gives Complex an empty list.
            switch (pAttribute.Type)
            {
                case AttributeType.List:
                    parseItemValueList(pAttribute, pItemNode);
                    break;
                case AttributeType.Dictionary:
                    parseItemValueDictionary(pAttribute, pItemNode);
                    break;
                case AttributeType.Complex:
                    pAttribute.Values = new List<ElementValueVO>();
                    parseComplexValues(pAttribute, pAttribute.Values, pItemNode);
                    break;
                default:
                    parseItemSimple(pAttribute, pItemNode);
                    break;
            }
        }

        /// <summary>
        /// Wraps an XML comment as a value whose DisplayName is the marker #comment; serializeItem
        /// checks that marker to write the text back as a comment instead of an item. Null yields
        /// null, and any non-comment node throws ArgumentException.
        /// </summary>
        private static ElementValueVO CreateCommentElement( XmlNode Node )
        {
            if( Node == null )
            {
                return null;
            }

            if( Node.NodeType != XmlNodeType.Comment )
            {
                throw new ArgumentException("argument must be XML comment element");
            }

            return new ElementValueVO() {
                DisplayName = "#comment",
                Value = Node.Value
            };
        }

        private static void parseItemSimple(ModuleSettingsAttributeVO pAttribute, XmlNode pItemNode)
        {
            if (pAttribute.Type == AttributeType.Comment)
            {
                return;
            }
            // A missing or empty node gives Boolean the text False and every other type an empty
            // string, so SchemaOnly entries always get a displayable value.
            switch (pAttribute.Type)
            {
                case AttributeType.Datetime:
                    if (pItemNode == null || String.IsNullOrEmpty(pItemNode.InnerXml))
                    {
                        pAttribute.Value = string.Empty;
                        return;
                    }
                    break;
                case AttributeType.Boolean:
                    if (pItemNode == null || String.IsNullOrEmpty(pItemNode.InnerXml))
                    {
                        pAttribute.Value = bool.FalseString;
                        return;
                    }
                    break;
                case AttributeType.CData:
                    // For CData the element's first child, normally the CDATA section that
                    // serializeItem writes, is read instead of the element itself.
                    pItemNode = pItemNode?.FirstChild;

                    if (pItemNode == null || String.IsNullOrEmpty(pItemNode.InnerXml))
                    {
                        pAttribute.Value = string.Empty;
                        return;
                    }
                    break;
                default:
                    if (pItemNode == null || String.IsNullOrEmpty(pItemNode.InnerXml))
                    {
                        pAttribute.Value = string.Empty;
                        return;
                    }
                    break;
            }
            // InnerXml keeps markup and entity references as they appear in the document, so text
            // stored as a &amp; b reaches Value with the entity still escaped.
            pAttribute.Value = pItemNode.InnerXml;
        }



        private static void parseItemValueList(ModuleSettingsAttributeVO pAttribute, XmlNode pItemNode)
        {
            if (pItemNode == null)
            {
                return;
            }
            List<ElementValueVO> elements = new List<ElementValueVO>();
            // List entries are the child elements named by ValueElementKey, or item when none is
            // set. Other elements are ignored, while comments are kept in place through
            // CreateCommentElement.
            string childItemKey = pAttribute.ValueElementKey == null ? ITEM : pAttribute.ValueElementKey;
            foreach (XmlNode itemNode in pItemNode.ChildNodes)
            {
                if (itemNode.NodeType == XmlNodeType.Comment)
                {
                    elements.Add( CreateCommentElement(itemNode) );
                }
                else if (itemNode.Name == childItemKey)
                {
                    // When a lookup list exists, each entry is matched against it ignoring case,
                    // and the shared lookup object is stored; an entry with no match is dropped.
                    // Example: stored text red matches a lookup value Red. Without a lookup list,
                    // the text becomes both display name and value.
                    if (pAttribute.Objects.Count > 0)
                    {
                        ElementValueVO element = pAttribute.Objects.Find(vo => { return vo.Value.ToUpper() == itemNode.InnerText.ToUpper(); });
                        if (element != null)
                        {
                            elements.Add(element);
                        }
                    }
                    else
                    {
                        ElementValueVO element = new ElementValueVO();
                        element.DisplayName = itemNode.InnerText;
                        element.Value = itemNode.InnerText;
                        elements.Add(element);
                    }
                }
            }
            pAttribute.Values = elements;
        }

        private static void parseItemValueDictionary(ModuleSettingsAttributeVO pAttribute, XmlNode pItemNode)
        {
            if (pItemNode == null)
            {
                return;
            }
            List<ElementValueVO> elements = new List<ElementValueVO>();
            // Dictionary entries are always item elements, whatever ValueElementKey says. Each
            // needs a key attribute, which becomes the DisplayName, or the Value access throws.
            string childItemKey = ITEM;
            foreach (XmlNode itemNode in pItemNode.ChildNodes)
            {
                if (itemNode.NodeType == XmlNodeType.Comment)
                {
                    elements.Add( CreateCommentElement(itemNode) );
                }
                else if (itemNode.Name == childItemKey)
                {
                    ElementValueVO element = new ElementValueVO();
                    element.DisplayName = itemNode.Attributes[KEY].Value;
                    if (pAttribute.KeyType == AttributeType.Item && !string.IsNullOrEmpty(element.DisplayName))
                    {
                        element.DisplayName = element.DisplayName;
                    }
                    // The value attribute is optional and Value is assigned only when it is
                    // present; serializeItem writes a dictionary entry back only when its Value is
                    // non-null.
                    if (itemNode.Attributes[VALUE] != null)
                    {
                        element.Value = itemNode.Attributes[VALUE].Value;
                    }
                    elements.Add(element);
                }
            }
            pAttribute.Values = elements;
        }

        /// <summary>
        /// Recursively turns each child element into a ComplexElementValueVO holding, in this
        /// order, its schema-known XML attributes, its List children and its nested complex
        /// children. The element's own name is not kept, because serializeItem writes every such
        /// entry back as an item element.
        /// </summary>
        private static void parseComplexValues(ModuleSettingsAttributeVO pAttribute, ICollection<ElementValueVO> pValues, XmlNode pItemNode)
        {
            if (pItemNode == null)
            {
                return;
            }
            foreach (XmlNode itemNode in pItemNode.ChildNodes)
            {
                if (itemNode.NodeType == XmlNodeType.Comment)
                {
                    pValues.Add( CreateCommentElement(itemNode) );
                }
                else if (itemNode.NodeType == XmlNodeType.Element)
                {
                    ComplexElementValueVO complexElement = new ComplexElementValueVO();
                    // search for xml attributes
                    foreach (ModuleSettingsAttributeVO childSchemaVO in pAttribute.ChildAttributes)
                    {
                        // Only XML attributes named by a child schema are read, and unknown
                        // attributes are dropped. DisplayName holds the attribute name, which
                        // serializeItem later uses to find the child schema again.
                        XmlAttribute childAttribute = itemNode.Attributes[childSchemaVO.ElementKey];
                        if (childAttribute != null)
                        {
                            ElementValueVO complexAttributeVO = new ElementValueVO();
                            complexAttributeVO.DisplayName = childAttribute.Name;
                            complexAttributeVO.Value = childAttribute.Value;
                            complexElement.Values.Add(complexAttributeVO);
                            // Item-typed values that parse as a GUID are rewritten in Guid's
                            // default lower-case hyphenated format. Example:
                            // {ABCDEF01-2345-6789-ABCD-EF0123456789} becomes
                            // abcdef01-2345-6789-abcd-ef0123456789.
                            if (childSchemaVO.Type == AttributeType.Item)
                            {
                                Guid outGuid;
                                if (Guid.TryParse(complexAttributeVO.Value, out outGuid))
                                {
                                    complexAttributeVO.Value = outGuid.ToString();
                                }
                            }
                        }
                    }

                    // search for xml nodes of type List
                    foreach (ModuleSettingsAttributeVO childSchemaVO in pAttribute.ChildAttributes)
                    {
                        if (childSchemaVO.Type == AttributeType.List)
                        {
                            XmlNode childAttribute = itemNode.SelectSingleNode(childSchemaVO.ElementKey);
                            if (childAttribute != null)
                            {
                                ElementValueVO complexAttributeVO = new ElementValueVO();
                                complexAttributeVO.DisplayName = childSchemaVO.ElementKey;

                                // Every child node's text is kept in ListValues, while Value
                                // collects the display names of matching lookup objects joined
                                // with no separator. Example: children 1 and 2 with lookup display
                                // names A and B give Value AB. SingleOrDefault throws
                                // InvalidOperationException if two lookup objects share one value.
                                foreach (XmlNode value in childAttribute.ChildNodes)
                                {
                                    complexAttributeVO.ListValues.Add(value.InnerText);
                                    ElementValueVO objectElement = childSchemaVO.Objects.SingleOrDefault(obj => { return obj.Value == value.InnerText; });
                                    if (objectElement != null)
                                    {
                                        complexAttributeVO.Value += objectElement.DisplayName;
                                    }
                                }

                                // add if not empty
                                if (complexAttributeVO.ListValues.Any())
                                {
                                    complexElement.Values.Add(complexAttributeVO);
                                }
                            }
                        }
                    }

                    // search for xml nodes type Complex
                    foreach (XmlNode grandChildItemNode in itemNode.ChildNodes)
                    {
                        if (itemNode.NodeType == XmlNodeType.Comment)
                        {
                            pValues.Add( CreateCommentElement(grandChildItemNode) );
                        }
                        else
                        {
                            // Each child element whose name matches a child schema of a type other
                            // than List is parsed recursively with that schema into a nested entry
                            // labelled with its element key. Children matching no schema, and the
                            // List children handled above, are skipped here.
                            ModuleSettingsAttributeVO childSchemaVO = pAttribute.ChildAttributes.FirstOrDefault<ModuleSettingsAttributeVO>(attr =>
                            {
                                return attr.ElementKey == grandChildItemNode.Name;
                            });
                            if (childSchemaVO != null && childSchemaVO.Type != AttributeType.List)
                            {
                                ComplexElementValueVO grandChildElementVO = new ComplexElementValueVO();
                                grandChildElementVO.DisplayName = childSchemaVO.ElementKey;
                                parseComplexValues(childSchemaVO, grandChildElementVO.Values, grandChildItemNode);
                                complexElement.Values.Add(grandChildElementVO);
                            }

                        }
                    }
                    pValues.Add(complexElement);
                }
            }
        }

        /// <summary>
        /// The absolute XPath //mapping finds mapping elements at any depth in the whole document,
        /// not only the direct children of the node passed in.
        /// </summary>
        private static List<MappingElementVO> parseMappings(XmlNode pMappingsNode)
        {
            List<MappingElementVO> mappings = new List<MappingElementVO>();
            foreach (XmlNode mapping in pMappingsNode.SelectNodes("//mapping"))
            {
                MappingElementVO mappingVO = parseMapping(mapping);
                mappings.Add(mappingVO);
            }
            return mappings;
        }

        private static MappingElementVO parseMapping(XmlNode pMappingNode)
        {
            MappingElementVO mVO = new MappingElementVO();
            // Every mapping attribute is optional, and an absent one leaves its VO property
            // unassigned.
            if (pMappingNode.Attributes[BU] != null)
            {
                mVO.BU = pMappingNode.Attributes[BU].Value;
            }
            if (pMappingNode.Attributes[SPEC] != null)
            {
                mVO.Spec = pMappingNode.Attributes[SPEC].Value;
            }
            if (pMappingNode.Attributes[PRODUCT] != null)
            {
                mVO.Product = pMappingNode.Attributes[PRODUCT].Value;
            }
            if (pMappingNode.Attributes[GROUP] != null)
            {
                mVO.Group = pMappingNode.Attributes[GROUP].Value;
            }
            if (pMappingNode.Attributes[VALIDFROM] != null)
            {
                // Dates are parsed in the current culture, which also reads the sortable form
                // that serializeMapping writes.
                mVO.ValidFrom = DateTime.Parse(pMappingNode.Attributes[VALIDFROM].Value);
            }
            if (pMappingNode.Attributes[VALIDTO] != null)
            {
                mVO.ValidTo = DateTime.Parse(pMappingNode.Attributes[VALIDTO].Value);
            }
            return mVO;
        }

        /// <summary>
        /// Each child node of budgets becomes one country entry keyed by its node name;
        /// serializeBudgetCountry writes that key back as the element name.
        /// </summary>
        private static List<BudgetCountryVO> parseBudgetCountries(XmlNode pBudgetsNode)
        {
            List<BudgetCountryVO> result = new List<BudgetCountryVO>();
            foreach (XmlNode budgetCountryNode in pBudgetsNode.ChildNodes)
            {
                BudgetCountryVO vo = new BudgetCountryVO();
                vo.Key = budgetCountryNode.Name;
                vo.Budgets = parseBudgets(budgetCountryNode);
                result.Add(vo);
            }
            return result;
        }

        private static List<BudgetElementVO> parseBudgets(XmlNode pBudgetCountryNode)
        {
            List<BudgetElementVO> result = new List<BudgetElementVO>();
            foreach (XmlNode budgetNode in pBudgetCountryNode.SelectNodes(BUDGET))
            {
                BudgetElementVO element = parseBudget(budgetNode);
                result.Add(element);
            }
            return result;
        }

        private static BudgetElementVO parseBudget(XmlNode pBudgetNode)
        {
            BudgetElementVO vo = new BudgetElementVO();
            // userId, ValidFrom, ValidTo, UserLogin and value are required. A missing one throws
            // NullReferenceException, and a malformed GUID, date or number throws FormatException.
            vo.UserId = new Guid(pBudgetNode.Attributes[USERID].Value);
            // Dates go through DateTime.Parse in the current culture, which reads the yyyy-MM-dd
            // form that serializeBudget writes.
            vo.ValidFrom = DateTime.Parse(pBudgetNode.Attributes[BUDGET_VALIDFROM].Value);
            vo.ValidTo = DateTime.Parse(pBudgetNode.Attributes[BUDGET_VALIDTO].Value);
            vo.UserLogin = pBudgetNode.Attributes[USERLOGIN].Value;
            // Amounts use the invariant culture for both reading and writing, so 1234.5 keeps its
            // decimal point whatever the machine's culture.
            vo.Value = Decimal.Parse(pBudgetNode.Attributes[VALUE].Value, CultureInfo.InvariantCulture); 
            if (pBudgetNode.Attributes[CCNAME] != null)
            {
                vo.CCName = pBudgetNode.Attributes[CCNAME].Value;
            }
            if (pBudgetNode.Attributes[LOWERING] != null)
            {
                vo.Lowering = Decimal.Parse(pBudgetNode.Attributes[LOWERING].Value, CultureInfo.InvariantCulture);
            }
            if (pBudgetNode.Attributes[REPREBUDGET] != null)
            {
                vo.Reprebudget = Int32.Parse(pBudgetNode.Attributes[REPREBUDGET].Value, CultureInfo.InvariantCulture);
            }
            return vo;
        }


        /// <summary>
        /// The config root must contain a fields element, or SelectSingleNode returns null and the
        /// chained call throws. Groups are then ordered by SortNo; List.Sort is not stable, so
        /// groups with equal SortNo may change their relative order.
        /// </summary>
        private static List<ConfigFieldGroupVO> parseConfigGroups(XmlNode pConfigNode)
        {
            List<ConfigFieldGroupVO> groups = new List<ConfigFieldGroupVO>();
            foreach (XmlNode configGroupNode in pConfigNode.SelectSingleNode(FIELDS).SelectNodes(GROUP))
            {
                groups.Add(parseConfigGroup(configGroupNode));
            }
            groups.Sort((g1, g2) => { return g1.SortNo.CompareTo(g2.SortNo); });
            return groups;
        }

        private static ConfigFieldGroupVO parseConfigGroup(XmlNode pConfigGroupNode)
        {
            ConfigFieldGroupVO group = new ConfigFieldGroupVO();
            group.Key = pConfigGroupNode.Attributes[KEY].Value;
            if (pConfigGroupNode.Attributes[SORTNO] != null)
            {
                // SortNo is parsed in the current culture, matching the int ToString in
                // serializeConfigGroup; a group without sortno keeps the VO's initial SortNo.
                group.SortNo = Int32.Parse(pConfigGroupNode.Attributes[SORTNO].Value);
            }
            // Each group also needs its own fields child holding field elements, and those fields
            // are sorted by SortNo in the same way as groups.
            foreach (XmlNode configFieldNode in pConfigGroupNode.SelectSingleNode(FIELDS).SelectNodes(FIELD))
            {
                group.Fields.Add(parseConfigField(configFieldNode));
            }
            group.Fields.Sort((f1, f2) => { return f1.SortNo.CompareTo(f2.SortNo); });

            group.Descriptions = parseConfigDescriptions(pConfigGroupNode);

            return group;
        }

        private static List<ConfigFieldDescriptionVO> parseConfigDescriptions(XmlNode pNode)
        {
            List<ConfigFieldDescriptionVO> descriptions = new List<ConfigFieldDescriptionVO>();
            // Only direct caption children are read. Each needs a lang attribute and is paired
            // with the first descr child carrying the same lang; for example, lang de builds the
            // XPath descr[@lang="de"]. A descr without a matching caption is ignored, and a
            // caption without a descr leaves Description unassigned.
            foreach (XmlNode captionNode in pNode.SelectNodes(CAPTION))
            {
                ConfigFieldDescriptionVO desc = new ConfigFieldDescriptionVO();
                desc.Lang = captionNode.Attributes[LANG].Value;
                desc.Caption = captionNode.InnerText;
                XmlNode descNode = pNode.SelectSingleNode(String.Format("{0}[@{1}=\"{2}\"]", DESCR, LANG, desc.Lang));
                if (descNode != null)
                {
                    desc.Description = descNode.InnerText;
                }
                descriptions.Add(desc);
            }

            return descriptions;
        }

        private static ConfigFieldVO parseConfigField(XmlNode pConfigGroupNode)
        {
            ConfigFieldVO configField = new ConfigFieldVO();
            configField.Key = pConfigGroupNode.Attributes[KEY].Value;
            if (pConfigGroupNode.Attributes[SORTNO] != null)
            {
                configField.SortNo = Int32.Parse(pConfigGroupNode.Attributes[SORTNO].Value);
            }
            // A missing showInWinClient attribute means true. Boolean.Parse accepts True or False
            // in any letter case, which covers what serializeConfigField writes, and throws
            // FormatException on any other text.
            if (pConfigGroupNode.Attributes[SHOWINCLIENT] != null)
            {
                configField.ShowInWinClient = Boolean.Parse(pConfigGroupNode.Attributes[SHOWINCLIENT].Value);
            }
            else
            {
                configField.ShowInWinClient = true;
            }

            configField.Descriptions = parseConfigDescriptions(pConfigGroupNode);

            return configField;
        }


        /// <summary>
        /// Builds a fresh lookup list on each call, with the color name as both display name and
        /// value. Distinct removes repeated names, so Transparent, which KnownColors lists twice,
        /// appears once at its first position.
        /// </summary>
        private static List<ElementValueVO> listColors()
        {
            return KnownColors.Distinct().Select(c =>
            {
                return new ElementValueVO() { DisplayName = c, Value = c };
            }).ToList<ElementValueVO>();
        }

        /// <summary>
        /// listColors reads this array on every call, so entries changed through the public field
        /// appear in schemas parsed afterwards.
        /// </summary>
        public static string[] KnownColors =
{
    "Alpha",
	"Transparent",
    "AliceBlue",
	"AntiqueWhite",
	"Aqua",
	"Aquamarine",
	"Azure",
	"Beige",
	"Bisque",
	"Black",
	"BlanchedAlmond",
	"Blue",
	"BlueViolet",
	"Brown",
	"BurlyWood",
	"CadetBlue",
	"Chartreuse",
	"Chocolate",
	"Coral",
	"CornflowerBlue",
	"Cornsilk",
	"Crimson",
	"Cyan",
	"DarkBlue",
	"DarkCyan",
	"DarkGoldenrod",
	"DarkGray",
	"DarkGreen",
	"DarkKhaki",
	"DarkMagenta",
	"DarkOliveGreen",
	"DarkOrange",
	"DarkOrchid",
	"DarkRed",
	"DarkSalmon",
	"DarkSeaGreen",
	"DarkSlateBlue",
	"DarkSlateGray",
	"DarkTurquoise",
	"DarkViolet",
    "Debug",
	"DeepPink",
	"DeepSkyBlue",
	"DimGray",
	"DodgerBlue",
	"Firebrick",
	"FloralWhite",
	"ForestGreen",
	"Fuchsia",
	"Gainsboro",
	"GhostWhite",
	"Gold",
	"Goldenrod",
	"Gray",
	"Green",
	"GreenYellow",
	"Honeydew",
	"HotPink",
	"IndianRed",
	"Indigo",
	"Ivory",
	"Khaki",
	"Lavender",
	"LavenderBlush",
	"LawnGreen",
	"LemonChiffon",
	"LightBlue",
	"LightCoral",
	"LightCyan",
	"LightGoldenrodYellow",
	"LightGray",
	"LightGreen",
	"LightPink",
	"LightSalmon",
	"LightSeaGreen",
	"LightSkyBlue",
	"LightSlateGray",
	"LightSteelBlue",
	"LightYellow",
	"Lime",
	"LimeGreen",
	"Linen",
	"Magenta",
	"Maroon",
	"MediumAquamarine",
	"MediumBlue",
	"MediumOrchid",
	"MediumPurple",
	"MediumSeaGreen",
	"MediumSlateBlue",
	"MediumSpringGreen",
	"MediumTurquoise",
	"MediumVioletRed",
	"MidnightBlue",
	"MintCream",
	"MistyRose",
	"Moccasin",
	"NavajoWhite",
	"Navy",
	"OldLace",
	"Olive",
	"OliveDrab",
	"Orange",
	"OrangeRed",
	"Orchid",
	"PaleGoldenrod",
	"PaleGreen",
	"PaleTurquoise",
	"PaleVioletRed",
	"PapayaWhip",
	"PeachPuff",
	"Peru",
	"Pink",
	"Plum",
	"PowderBlue",
	"Purple",
    "Red",
	"RosyBrown",
	"RoyalBlue",
	"SaddleBrown",
	"Salmon",
	"SandyBrown",
	"SeaGreen",
	"SeaShell",
	"Sienna",
	"Silver",
	"SkyBlue",
	"SlateBlue",
	"SlateGray",
	"Snow",
	"SpringGreen",
	"SteelBlue",
	"Tan",
	"Teal",
	"Thistle",
	"Tomato",
    "Trace",
	"Turquoise",
	"Violet",
	"Wheat",
	"White",
	"WhiteSmoke",
	"Yellow",
	"YellowGreen",
    "ActiveBorder",
    "ActiveCaption",
    "ActiveCaptionText",
    "AppWorkspace",
    "Control",
    "ControlDark",
    "ControlDarkDark",
    "ControlLight",
    "ControlLightLight",
    "ControlText",
    "Desktop",
    "GrayText",
    "Highlight",
    "HighlightText",
    "HotTrack",
    "InactiveBorder",
    "InactiveCaption",
    "InactiveCaptionText",
    "Info",
    "InfoText",
    "Menu",
    "MenuText",
    "ScrollBar",
    "Transparent",
    "Window",
    "WindowFrame",
    "WindowText"

    };

        /// <summary>
        /// Serializes given module settings VO to Xml depending on SettingsType property
        /// </summary>
        public static ModuleSettingsVO serializeSettings(ModuleSettingsVO pVO)
        {
            // A new document is created on each call and stored in the static field that every
            // serialize helper and createAttribute build nodes with, so those helpers work only
            // after this line. Nodes from an earlier call belong to a different document and
            // cannot be appended.
            commonXmlDoc = new XmlDocument();
            switch (pVO.Type)
            {
                // Each SettingsType writes its own root: settings, mappings, budgets or config,
                // the same roots parseConfig looks for. A Type not handled here leaves the
                // document empty, so Data becomes an empty string.
                case SettingsType.Settings:
                    {
                        XmlNode dataNode = commonXmlDoc.CreateNode(XmlNodeType.Element, DATA, null);

                        commonXmlDoc.AppendChild(dataNode);
                        foreach (ModuleSettingsAttributeVO attribute in pVO.Attributes)
                        {
                            // Schema-only attributes that were not modified are left out, so
                            // saving does not add schema defaults the stored data never had.
                            if (SkipAttribute(attribute))
                            {
                                continue;
                            }
                            XmlNode itemNode = serializeItem(attribute);
                            dataNode.AppendChild(itemNode);
                        }
                    }

                    break;
                case SettingsType.Mappings:
                    {
                        XmlNode mappingsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, MAPPINGS, null);
                        commonXmlDoc.AppendChild(mappingsNode);
                        foreach (MappingElementVO mapping in pVO.Mappings)
                        {
                            XmlNode mappingNode = serializeMapping(mapping);
                            mappingsNode.AppendChild(mappingNode);
                        }
                    }
                    break;
                case SettingsType.Budget:
                    {
                        XmlNode budgetsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, BUDGETS, null);
                        commonXmlDoc.AppendChild(budgetsNode);
                        foreach (BudgetCountryVO budgetCountry in pVO.BudgetCountries)
                        {
                            XmlNode budgetCountryNode = serializeBudgetCountry(budgetCountry);
                            budgetsNode.AppendChild(budgetCountryNode);
                        }

                    }
                    break;
                case SettingsType.Config:
                    {
                        // Config data is nested as config, then fields, then group elements, the
                        // shape parseConfigGroups reads back.
                        XmlNode configNode = commonXmlDoc.CreateNode(XmlNodeType.Element, CONFIG, null);
                        commonXmlDoc.AppendChild(configNode);

                        XmlNode fieldsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELDS, null);

                        foreach (ConfigFieldGroupVO group in pVO.ConfigFieldGroups)
                        {
                            XmlNode groupNode = serializeConfigGroup(group);
                            fieldsNode.AppendChild(groupNode);
                        }

                        configNode.AppendChild(fieldsNode);
                    }
                    break;
            }
            // Data is replaced with the new XML text, which has no XML declaration, and a null
            // Schema becomes an empty string; the same VO instance is returned.
            pVO.Data = commonXmlDoc.OuterXml;
            if (pVO.Schema == null)
            {
                pVO.Schema = string.Empty;
            }
            return pVO;
        }

        /// <summary>
        /// Builds one element named after the attribute's ElementKey. pVal is passed only on
        /// recursive calls for nested complex children, and its values are then used instead of
        /// pVO.Values.
        /// </summary>
        private static XmlNode serializeItem(ModuleSettingsAttributeVO pVO, ComplexElementValueVO pVal = null, bool changeText = true)
        {
            // Comment entries from parseItems become comment nodes rather than elements.
            if (pVO.Type == AttributeType.Comment)
            {
                return commonXmlDoc.CreateComment(pVO.Value);
            }

            DateTime value;
            XmlNode itemNode = commonXmlDoc.CreateNode(XmlNodeType.Element, pVO.ElementKey, null);
            switch (pVO.Type)
            {
                case AttributeType.List:

                    foreach (ElementValueVO val in pVO.Values)
                    {
                        // The #comment marker from CreateCommentElement restores comments at their
                        // original position among the list items; entries with a null Value are
                        // not written.
                        if (val.DisplayName == "#comment")
                        {
                            XmlNode itemValNode = commonXmlDoc.CreateComment(val.Value);
                            itemNode.AppendChild(itemValNode);
                        }
                        else if (val.Value != null)
                        {
                            XmlNode itemValNode = commonXmlDoc.CreateNode(XmlNodeType.Element, pVO.ValueElementKey == null ? ITEM : pVO.ValueElementKey, null);
                            // Setting InnerText escapes the value, so a value holding '<' or '&'
                            // is stored as text, matching the InnerText that parseItemValueList reads.
                            itemValNode.InnerText = val.Value;
                            itemNode.AppendChild(itemValNode);
                        }
                    }
                    break;
                case AttributeType.Dictionary:

                    foreach (ElementValueVO val in pVO.Values)
                    {
                        // Each dictionary entry becomes an item element with its key taken from
                        // DisplayName and its value from Value, the inverse of
                        // parseItemValueDictionary; comments are restored through the #comment
                        // marker.
                        if (val.DisplayName == "#comment")
                        {
                            XmlNode itemValNode = commonXmlDoc.CreateComment(val.Value);
                            itemNode.AppendChild(itemValNode);
                        }
                        else if (val.Value != null)
                        {
                            XmlNode itemValNode = commonXmlDoc.CreateNode(XmlNodeType.Element, ITEM, null);
                            XmlAttribute key = commonXmlDoc.CreateAttribute(KEY);
                            key.Value = val.DisplayName;
                            itemValNode.Attributes.Append(key);
                            XmlAttribute value2 = commonXmlDoc.CreateAttribute(VALUE);
                            value2.Value = val.Value;
                            itemValNode.Attributes.Append(value2);
                            itemNode.AppendChild(itemValNode);
                        }
                    }
                    break;
                case AttributeType.Complex:
                    IEnumerable<ElementValueVO> vals;
                    if (pVal == null)
                    {
                        vals = pVO.Values;
                    }
                    else
                    {
                        vals = pVal.Values;
                    }
                    // In this loop, nested complex entries become item elements, comment markers
                    // become comments, and any other value becomes an attribute on the outer
                    // element.
                    foreach (ElementValueVO pair in vals)
                    {
                        if (pair.DisplayName == "#comment")
                        {
                            XmlNode commentNode = commonXmlDoc.CreateComment(pair.Value);
                            itemNode.AppendChild(commentNode);
                        }
                        else if (pair is ComplexElementValueVO)
                        {
                            // Every complex entry is written as an item element, whatever element
                            // name it was read from.
                            XmlNode compositeValuesNode = commonXmlDoc.CreateNode(XmlNodeType.Element, ITEM, null);

                            // The scan stops at the first child with a non-null Value. The item
                            // element is written only when such a child exists, so an entry whose
                            // children all have a null Value is dropped together with its nested
                            // content.
                            bool hasValue = true;
                            foreach (ElementValueVO val in ((ComplexElementValueVO)pair).Values)
                            {
                                if (val.Value != null)
                                {
                                    hasValue = false;
                                    break;
                                }
                            }

                            if (!hasValue)
                            {
                                foreach (ElementValueVO val in ((ComplexElementValueVO)pair).Values)
                                {
                                    string childKey = val.DisplayName;
                                    // Children are matched to their child schema through
                                    // DisplayName, which parseComplexValues filled with the
                                    // attribute name or element key; a child with no matching
                                    // schema is not written.
                                    ModuleSettingsAttributeVO childSchemaVO = pVO.ChildAttributes.Where(ca => ca.ElementKey == childKey).FirstOrDefault<ModuleSettingsAttributeVO>();
                                    if (childSchemaVO != null)
                                    {
                                        if (childSchemaVO.Type == AttributeType.Complex)
                                        {
                                            // A nested complex child recurses with its own schema
                                            // and entry, producing an element named by the child
                                            // key that holds further item elements.
                                            XmlNode itemValNode = serializeItem(childSchemaVO, (ComplexElementValueVO)val);
                                            compositeValuesNode.AppendChild(itemValNode);
                                        }
                                        else if (childSchemaVO.Type == AttributeType.List)
                                        {
                                            XmlNode childListNode = null;
                                            // The list element is created only when there are
                                            // values, so an empty list writes nothing; each value
                                            // becomes an element named by ValueElementKey, or item
                                            // when none is set.
                                            if (val.ListValues.Count > 0)
                                            {
                                                childListNode = commonXmlDoc.CreateNode(XmlNodeType.Element, childSchemaVO.ElementKey, null);
                                                compositeValuesNode.AppendChild(childListNode);
                                            }
                                            foreach (string value2 in val.ListValues)
                                            {
                                                XmlNode compositeValuesNode2 = commonXmlDoc.CreateNode(XmlNodeType.Element, (childSchemaVO.ValueElementKey == null) ? ITEM : childSchemaVO.ValueElementKey, null);
                                                childListNode.AppendChild(compositeValuesNode2);
                                                compositeValuesNode2.InnerText = value2;
                                            }
                                        }
                                        else
                                        {
                                            XmlAttribute attribute = commonXmlDoc.CreateAttribute(childSchemaVO.ElementKey);
                                            // An attribute named valid-to is written only when it
                                            // has a value; any other attribute is written even
                                            // when its value is empty.
                                            if (attribute.Name != "valid-to" 
                                                || !String.IsNullOrEmpty(val.Value))
                                            {
                                                double dValue = 0.0;
                                                // Text that Double.TryParse accepts after its dots
                                                // are turned into commas is written with its commas
                                                // turned into dots; whether it parses depends on the
                                                // current culture. Example: 1,5 that parses is
                                                // stored as 1.5. The original text is written, not
                                                // the parsed number.
                                                if (!String.IsNullOrEmpty(val.Value) && Double.TryParse(val.Value.Replace('.',','), out dValue))
                                                {
                                                    attribute.Value = val.Value.Replace(",", ".");
                                                }
                                                else if (!String.IsNullOrEmpty(val.Value) && DateTime.TryParseExact(val.Value, CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d'), CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                                                {
                                                    // A whole short date in one of the current culture's
                                                    // patterns is stored as yyyy-MM-dd.
                                                    attribute.Value = value.ToString("yyyy-MM-dd");
                                                }
                                                else if (val.Value != null && Uri.IsWellFormedUriString( val.Value, UriKind.RelativeOrAbsolute) )
                                                {
                                                    // Well-formed URIs and all remaining text are
                                                    // written unchanged.
                                                    attribute.Value = val.Value;
                                                }
                                                else
                                                {
                                                    attribute.Value = val.Value;
                                                }
                                                compositeValuesNode.Attributes.Append(attribute);
                                            }
                                        }
                                    }
                                }
                                itemNode.AppendChild(compositeValuesNode);
                            }
                        }
                        else
                        {
                            // A plain value at this level becomes an attribute, named by the
                            // schema key, that holds its DisplayName. Appending an attribute whose
                            // name is already present replaces the earlier one, so only the last
                            // such value remains.
                            XmlAttribute attribute = commonXmlDoc.CreateAttribute(pVO.ElementKey);
                            attribute.Value = pair.DisplayName;
                            itemNode.Attributes.Append(attribute);
                        }
                    }

                    break;
                case AttributeType.Datetime:
                    // Datetime values are assigned as InnerXml, so the text is parsed as markup
                    // and must be well-formed; an empty or null value gives an empty element.
                    if (String.IsNullOrEmpty(pVO.Value))
                    {
                        itemNode.InnerXml = String.Empty;
                    }
                    else
                    {
                        itemNode.InnerXml = pVO.Value;
                    }
                    break;
                case AttributeType.Decimal:
                {
                    // Decimal text has its commas replaced by dots, so 12,5 is stored as 12.5.
                    itemNode.InnerXml = pVO.Value.Replace(",", ".");
                }
                break;
                case AttributeType.CData:
                {
                    // The value goes into a CDATA section, which parseItemSimple reads back
                    // through the element's first child.
                    XmlCDataSection cdataSection = commonXmlDoc.CreateCDataSection( pVO.Value );
                    itemNode.AppendChild( cdataSection );
                }
                break;
                default:
                    // In the default case a value that is a whole date in one of the current
                    // culture's short date patterns is normalised to yyyy-MM-dd. Example: a date
                    // typed in the local format is stored as 2024-03-01, while text such as "1.2"
                    // is not a date here. Everything else is stored as escaped text.
                    if (DateTime.TryParseExact(pVO.Value, CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d'), CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                    {
                        itemNode.InnerXml = value.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        itemNode.InnerText = pVO.Value;
                    }
                    break;
            }
            return itemNode;
        }

        private static XmlNode serializeMapping(MappingElementVO pVO)
        {
            // bu is always written, while spec, group and product are written only when non-empty,
            // which suits parseMapping treating each attribute as optional.
            XmlNode node = commonXmlDoc.CreateNode(XmlNodeType.Element, MAPPING, null);
            node.Attributes.Append(createAttribute(BU, pVO.BU));
            if (!string.IsNullOrEmpty(pVO.Spec))
            {
                node.Attributes.Append(createAttribute(SPEC, pVO.Spec));
            }
            if (!string.IsNullOrEmpty(pVO.Group))
            {
                node.Attributes.Append(createAttribute(GROUP, pVO.Group));
            }
            if (!string.IsNullOrEmpty(pVO.Product))
            {
                node.Attributes.Append(createAttribute(PRODUCT, pVO.Product));
            }
            if (pVO.ValidFrom.HasValue)
            {
                // Mapping dates use the culture-independent sortable form, and parseMapping
                // reads them back with DateTime.Parse, which reads that form in any culture.
                node.Attributes.Append(createAttribute(VALIDFROM, pVO.ValidFrom.Value.ToString("s", CultureInfo.InvariantCulture)));
            }
            if (pVO.ValidTo.HasValue)
            {
                node.Attributes.Append(createAttribute(VALIDTO, pVO.ValidTo.Value.ToString("s", CultureInfo.InvariantCulture)));
            }
            return node;
        }

        private static XmlNode serializeBudgetCountry(BudgetCountryVO pVO)
        {
            // The country key becomes the element name, so it must be a valid XML name or
            // CreateNode throws.
            XmlNode node = commonXmlDoc.CreateNode(XmlNodeType.Element, pVO.Key, null);
            foreach (BudgetElementVO budget in pVO.Budgets)
            {
                XmlNode budgetNode = serializeBudget(budget);
                node.AppendChild(budgetNode);
            }
            return node;
        }

        private static XmlNode serializeBudget(BudgetElementVO pVO)
        {
            XmlNode node = commonXmlDoc.CreateNode(XmlNodeType.Element, BUDGET, null);

            // The GUID is written in upper case, and new Guid in parseBudget accepts either case.
            // Dates keep only the day, in yyyy-MM-dd form, so a time of day does not survive a
            // round trip.
            node.Attributes.Append(createAttribute(USERID, pVO.UserId.ToString().ToUpper()));
            node.Attributes.Append(createAttribute(BUDGET_VALIDFROM, pVO.ValidFrom.ToString("yyyy-MM-dd")));
            node.Attributes.Append(createAttribute(BUDGET_VALIDTO, pVO.ValidTo.ToString("yyyy-MM-dd")));
            node.Attributes.Append(createAttribute(VALUE, pVO.Value.ToString(CultureInfo.InvariantCulture))); 
            node.Attributes.Append(createAttribute(USERLOGIN, pVO.UserLogin));
            if (!string.IsNullOrEmpty(pVO.CCName))
            {
                node.Attributes.Append(createAttribute(CCNAME, pVO.CCName));
            }
            // Optional values are written only when they are set, using the invariant culture that
            // parseBudget reads them with.
            if (pVO.Reprebudget.HasValue)
            {
                node.Attributes.Append(createAttribute(REPREBUDGET, pVO.Reprebudget.Value.ToString(CultureInfo.InvariantCulture)));
            }
            if (pVO.Lowering.HasValue)
            {
                node.Attributes.Append(createAttribute(LOWERING, pVO.Lowering.Value.ToString(CultureInfo.InvariantCulture)));
            }

            return node;
        }

        private static XmlNode serializeConfigGroup(ConfigFieldGroupVO pGroup)
        {
            XmlNode groupNode = commonXmlDoc.CreateNode(XmlNodeType.Element, GROUP, null);
            groupNode.Attributes.Append(createAttribute(KEY, pGroup.Key));
            groupNode.Attributes.Append(createAttribute(SORTNO, pGroup.SortNo.ToString()));


            // Captions and descriptions come before the fields element; parseConfigGroup selects
            // children by name, so reading does not depend on this order.
            foreach (XmlNode captionNode in serializeConfigDescriptions(pGroup.Descriptions))
            {
                groupNode.AppendChild(captionNode);
            }

            XmlNode fieldsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELDS, null);
            foreach (ConfigFieldVO field in pGroup.Fields)
            {
                fieldsNode.AppendChild(serializeConfigField(field));
            }

            groupNode.AppendChild(fieldsNode);

            return groupNode;
        }

        private static List<XmlNode> serializeConfigDescriptions(IEnumerable<ConfigFieldDescriptionVO> pDesc)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach (ConfigFieldDescriptionVO desc in pDesc)
            {
                // Each description produces a caption and a descr element with the same lang, even
                // when Description is empty, so parseConfigDescriptions can pair them again by
                // lang.
                XmlNode captionNode = commonXmlDoc.CreateNode(XmlNodeType.Element, CAPTION, null);
                captionNode.Attributes.Append(createAttribute(LANG, desc.Lang));
                captionNode.InnerText = desc.Caption;
                result.Add(captionNode);
                XmlNode descNode = commonXmlDoc.CreateNode(XmlNodeType.Element, DESCR, null);
                descNode.Attributes.Append(createAttribute(LANG, desc.Lang));
                descNode.InnerText = desc.Description;
                result.Add(descNode);
            }
            return result;
        }

        private static XmlNode serializeConfigField(ConfigFieldVO pField)
        {
            XmlNode configField = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELD, null);
            configField.Attributes.Append(createAttribute(KEY, pField.Key));
            configField.Attributes.Append(createAttribute(SORTNO, pField.SortNo.ToString()));
            // ShowInWinClient is always written as True or False, so a field read back never falls
            // back to the default used for a missing attribute.
            configField.Attributes.Append(createAttribute(SHOWINCLIENT, pField.ShowInWinClient.ToString()));

            foreach (XmlNode captionNode in serializeConfigDescriptions(pField.Descriptions))
            {
                configField.AppendChild(captionNode);
            }

            return configField;
        }

        private static XmlAttribute createAttribute(string pName, string pValue)
        {
            // Attributes are created in the shared document, so this helper works only while
            // serializeSettings is building it.
            XmlAttribute attribute = commonXmlDoc.CreateAttribute(pName);
            attribute.Value = pValue;
            return attribute;
        }

        private static bool SkipAttribute(ModuleSettingsAttributeVO attribute)
        {
            // A null entry throws ArgumentException and stops serialization. Entries flagged
            // SchemaOnly by parseItems are skipped unless their Modified flag is set.
            if (attribute == null)
                throw new ArgumentException("attribute cannot be null");
            return attribute.SchemaOnly && !attribute.Modified;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// All members are static, so an instance carries no state of its own.
        /// </summary>
        public ModuleSettingsHelper()
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// The document shared by all serialize helpers; serializeSettings replaces it on every
        /// call, so the helpers always write into the document of the most recent call.
        /// </summary>
        private static XmlDocument commonXmlDoc;

        #endregion



    }
}
