/*
 * Converts tracking configuration between XML text and TrackingConfigVO objects, in both
 * directions. parseConfig loads XmlData into a new XmlDocument, turns every field element into a
 * TrackingConfigItemVO through parseItem and sorts the items by ColIndex, resolving expense type
 * keys against the list the caller passes in, which is kept in the static _expTypes.
 * serializeConfig builds a fresh config/fields document in the static commonXmlDoc and has
 * serializeItem emit one field element per item. createAttribute and createNode all build on
 * commonXmlDoc, so they work only after serializeConfig has created it. Boolean settings are
 * stored as the strings "yes" and "no" in both directions.
 */
#region Namespaces

using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    public class TrackingHelper
    {
        /// <summary>
        /// Attribute and element names of the XML format. Parsing and serializing share these
        /// constants, so renaming one changes both directions at once; XML names are
        /// case-sensitive, which makes DESCRIPTION's capital D significant.
        /// </summary>
        private const String KEY = "key";
        private const String HIDDEN = "hidden";
        private const String GROUP = "group";
        private const String TYPE = "type";
        private const String WIDTH = "width";
        private const String ALLOW_EDIT = "allow-edit";
        private const String CAPTION = "caption";
        private const String VALUE_TYPE = "valuetype";
        private const String INDEX = "colposindex";
        private const String EQUATION = "equation";
        private const String SHOWSUMMARY = "showsummary";
        private const String SHOWFORMULA = "showformula";
        private const String ATTRIBUTES = "attributes";
        private const String DESCRIPTION = "Description";
        private const String CONFIG = "config";
        private const String FIELDS = "fields";
        private const String FIELD = "field";
        private const String EXPENSE_TYPES = "expense-types";
        private const String SAVE_CALCVALUE = "save-calc-value";
        private const String COLUMN_FORMAT = "column-format";
        private const String FORMAT = "format";
        private const String FORMAT_FONT = "font-name";
        private const String FORMAT_SIZE = "font-size";
        private const String FORMAT_BOLD = "font-bold";
        private const String FORMAT_ITALIC = "font-italic";
        private const String FORMAT_UNDERLINE = "font-underline";
        private const String FORMAT_COLOR = "forecolor";
        private const String FORMAT_BACKGROUNDCOLOR = "backcolor";
        private const String COLUMNS = "dropdown-columns";
        private const String DEFAULT_BY_PROFILE_KEY = "DefaultByProfileKey";
        private const String VALUE_LIST = "value-list";
        private const String WRAP_CAPTION = "wrap-caption";

        /// <summary>
        /// Owns every node and attribute that serializeItem and the create helpers build; it is
        /// null until the first serializeConfig call and is replaced on each later call.
        /// </summary>
        private static XmlDocument commonXmlDoc;
        /// <summary>
        /// Expense types that parseItem searches when it resolves expense-types keys; it is
        /// overwritten by each parseConfig call.
        /// </summary>
        private static List<ExpenseTypeVO> _expTypes;

        public static Interface.IExpenseDiaryBO ExpenseDiaryBO;

        /// <summary>
        /// Fills and returns the same pVO instance. Its XmlData is rewritten in place, so the
        /// caller's object keeps the edited text. A null XmlData, or a root element that is not
        /// named config, ends in a NullReferenceException, because rootNode is then null when
        /// parseItems uses it.
        /// </summary>
        public static TrackingConfigVO parseConfig(TrackingConfigVO pVO, List<ExpenseTypeVO> expTypes)
        {
            _expTypes = expTypes;
            // Removes every literal occurrence of the text ' xmlns=""' before loading. Other
            // namespace declarations are left as they are.
            pVO.XmlData = pVO.XmlData.Replace(" xmlns=\"\"", String.Empty);
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external entities or DTD resources.
            doc.XmlResolver = null;
            doc.Load(new StringReader(pVO.XmlData));
            XmlNode rootNode = doc.SelectSingleNode(CONFIG);
            pVO.Items = parseItems(rootNode);
            return pVO;
        }

        /// <summary>
        /// The XPath "//field" searches from the document root, not from pNode, so it collects
        /// field elements at any depth, not only those under config/fields.
        /// </summary>
        private static List<TrackingConfigItemVO> parseItems(XmlNode pNode)
        {
            List<TrackingConfigItemVO> col = new List<TrackingConfigItemVO>();
            foreach (XmlNode subNode in pNode.SelectNodes("//field"))
            {
                TrackingConfigItemVO appVO = parseItem(subNode);
                col.Add(appVO);
            }
            // List.Sort is not stable. Items with ColIndex 3, 1, 2 come out as 1, 2, 3, but items
            // with equal ColIndex may come out in any order.
            col.Sort(delegate(TrackingConfigItemVO x, TrackingConfigItemVO y)
            {
                return x.ColIndex.CompareTo(y.ColIndex);
            });
            return col;
        }

        /// <summary>
        /// Builds one item from a field element. The attributes key, hidden, allow-edit, width,
        /// colposindex, caption, group and type are required, and a missing one throws. Every other
        /// setting is optional and keeps its initial value when absent.
        /// </summary>
        private static TrackingConfigItemVO parseItem(XmlNode pNode)
        {
            TrackingConfigItemVO configVO = new TrackingConfigItemVO();
            // A missing required attribute makes the indexer return null, so .Value or
            // mapYesNoToBool throws a NullReferenceException.
            configVO.Key = pNode.Attributes[KEY].Value;
            configVO.Hidden = mapYesNoToBool(pNode.Attributes[HIDDEN]);
            configVO.AllowEdit = mapYesNoToBool(pNode.Attributes[ALLOW_EDIT]);
            // Int32.Parse throws a FormatException for text that is not a whole number, for
            // example "100px".
            configVO.Width = Int32.Parse(pNode.Attributes[WIDTH].Value);
            configVO.ColIndex = Int32.Parse(pNode.Attributes[INDEX].Value);
            configVO.Caption = pNode.Attributes[CAPTION].Value;

            if (pNode.Attributes[SHOWSUMMARY] != null)
            {
                configVO.ShowSummary = mapYesNoToBool(pNode.Attributes[SHOWSUMMARY]);
            }

            if (pNode.Attributes[EXPENSE_TYPES] != null)
            {
                // The value is split on ';' with exact, case-sensitive key matching. For "A;B;Z",
                // where only A and B exist in _expTypes, two items are added and Z is dropped
                // without an error; a space around a ';' also prevents a match.
                string[] commaDelimited = pNode.Attributes[EXPENSE_TYPES].Value.Split(';');
                for (int i = 0; i < commaDelimited.Length; i++)
                {
                    string val = commaDelimited[i];
                    ExpenseTypeVO expType = _expTypes.Find(delegate(ExpenseTypeVO vo) { return vo.Key == val; });

                    if (expType != null)
                    {
                        configVO.ExpenseTypes.Add(expType);
                    }
                }
            }

            if (pNode.Attributes[SAVE_CALCVALUE] != null)
            {
                configVO.SaveCalcValue = mapYesNoToBool(pNode.Attributes[SAVE_CALCVALUE]);
            }

            if (pNode.Attributes[COLUMN_FORMAT] != null)
            {
                configVO.ColumnFormat = pNode.Attributes[COLUMN_FORMAT].Value;
            }

            if (pNode.Attributes[COLUMNS] != null)
            {
                // Each ';'-separated name becomes an item that carries only its Key. An empty
                // attribute value gives one item with an empty key.
                string[] columns = pNode.Attributes[COLUMNS].Value.Split(';');
                foreach (string column in columns)
                {
                    TrackingConfigItemVO configItemVO = new TrackingConfigItemVO() { Key = column };
                    configVO.DropDownColumns.Add(configItemVO);
                }
            }

            if (pNode.Attributes[DEFAULT_BY_PROFILE_KEY] != null)
            {
                configVO.DefaultByProfileKey = pNode.Attributes[DEFAULT_BY_PROFILE_KEY].Value;
            }

            if (pNode.Attributes[VALUE_LIST] != null)
            {
                // The value is split on '|' and empty entries are kept, so "a||b" gives three
                // values. The list is read for any value type.
                configVO.ValueList = new List<string>(pNode.Attributes[VALUE_LIST].Value.Split('|'));
            }

            // Enum.Parse is case-sensitive here and also accepts numeric text. A missing attribute
            // or an unknown name throws.
            configVO.ConfigItemGroup = (ItemGroup)Enum.Parse(typeof(ItemGroup), pNode.Attributes[GROUP].Value);
            configVO.ConfigItemType = (ItemType)Enum.Parse(typeof(ItemType), pNode.Attributes[TYPE].Value);

            // Any failure here, including a missing valuetype attribute, leaves
            // ConfigItemValueType at its initial value instead of rejecting the item.
            try
            {
                configVO.ConfigItemValueType = (ItemValueType)Enum.Parse(typeof(ItemValueType), pNode.Attributes[VALUE_TYPE].Value);
            }
            catch (Exception)
            {
            }

            // Only the first equation child is read. Its showformula attribute is required once
            // the element is present, otherwise mapYesNoToBool throws.
            if (pNode.SelectSingleNode(EQUATION) != null)
            {
                configVO.Equation = pNode.SelectSingleNode(EQUATION).InnerText;
                configVO.ShowFormula = mapYesNoToBool(pNode.SelectSingleNode(EQUATION).Attributes[SHOWFORMULA]);
            }

            if (pNode.SelectSingleNode(DESCRIPTION) != null)
            {
                configVO.Description = pNode.SelectSingleNode(DESCRIPTION).InnerText;
            }

            // Each ItemAttribute whose name appears anywhere in the text is added, in enum
            // declaration order. The text is searched by substring rather than split on the commas
            // that serializeItem writes.
            if (pNode.Attributes[ATTRIBUTES] != null)
            {
                foreach (ItemAttribute attr in Enum.GetValues(typeof(ItemAttribute)))
                {
                    if (pNode.Attributes[ATTRIBUTES].Value.Contains(attr.ToString()))
                    {
                        configVO.Attributes.Add(attr);
                    }
                }
            }
            // Each format setting is optional, and missing ones keep the values of a new
            // TrackingFormatInfo. A font-size that is not a number becomes 0, because TryParse
            // sets size to 0 when it fails.
            XmlNode formatNode = pNode.SelectSingleNode(FORMAT);
            if (formatNode != null)
            {
                TrackingFormatInfo formatInfo = new TrackingFormatInfo();
                if (formatNode.Attributes[FORMAT_FONT] != null)
                {
                    formatInfo.Font = formatNode.Attributes[FORMAT_FONT].Value;
                }
                if (formatNode.Attributes[FORMAT_COLOR] != null)
                {
                    formatInfo.Color = formatNode.Attributes[FORMAT_COLOR].Value;
                }
                if (formatNode.Attributes[FORMAT_BACKGROUNDCOLOR] != null)
                {
                    formatInfo.BackgroundColor = formatNode.Attributes[FORMAT_BACKGROUNDCOLOR].Value;
                }
                if (formatNode.Attributes[FORMAT_SIZE] != null)
                {
                    int size = 0;
                    Int32.TryParse(formatNode.Attributes[FORMAT_SIZE].Value, out size);
                    formatInfo.Size = size;
                }
                if (formatNode.Attributes[FORMAT_UNDERLINE] != null)
                {
                    formatInfo.UnderLine = mapYesNoToBool(formatNode.Attributes[FORMAT_UNDERLINE]);
                }
                if (formatNode.Attributes[FORMAT_ITALIC] != null)
                {
                    formatInfo.Italic = mapYesNoToBool(formatNode.Attributes[FORMAT_ITALIC]);
                }
                if (formatNode.Attributes[FORMAT_BOLD] != null)
                {
                    formatInfo.Bold = mapYesNoToBool(formatNode.Attributes[FORMAT_BOLD]);
                }
                configVO.Format = formatInfo;
            }

            return configVO;
        }

        /// <summary>
        /// Writes the items in list order without sorting, since parseConfig sorts by ColIndex when
        /// it reads. This call replaces commonXmlDoc, and every node created afterwards belongs to
        /// the new document.
        /// </summary>
        public static TrackingConfigVO serializeConfig(TrackingConfigVO pVO)
        {
            try
            {
                commonXmlDoc = new XmlDocument();
                XmlNode configNode = commonXmlDoc.CreateNode(XmlNodeType.Element, CONFIG, null);
                XmlNode fieldsNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELDS, null);

                configNode.AppendChild(fieldsNode);
                commonXmlDoc.AppendChild(configNode);

                for (int i = 0; i < pVO.Items.Count; i++)
                {
                    XmlNode iNode = serializeItem(pVO.Items[i]);
                    fieldsNode.AppendChild(iNode);
                }

                // No XML declaration node is ever added and no formatting is applied, so the text
                // is a single line that starts at the config element.
                pVO.XmlData = commonXmlDoc.OuterXml;
                return pVO;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <summary>
        /// Always writes key, caption, hidden, colposindex, width, allow-edit, type, group and
        /// valuetype, which covers every attribute parseItem requires. Every other part is written
        /// only when it holds a value.
        /// </summary>
        private static XmlNode serializeItem(TrackingConfigItemVO pVO)
        {
            XmlNode itemNode = commonXmlDoc.CreateNode(XmlNodeType.Element, FIELD, null);
            itemNode.Attributes.Append(createAttribute(KEY, pVO.Key));
            itemNode.Attributes.Append(createAttribute(CAPTION, pVO.Caption));
            itemNode.Attributes.Append(createAttribute(HIDDEN, pVO.Hidden));
            itemNode.Attributes.Append(createAttribute(INDEX, pVO.ColIndex.ToString()));
            itemNode.Attributes.Append(createAttribute(WIDTH, pVO.Width.ToString()));
            itemNode.Attributes.Append(createAttribute(ALLOW_EDIT, pVO.AllowEdit));
            itemNode.Attributes.Append(createAttribute(TYPE, (pVO.ConfigItemType).ToString()));
            itemNode.Attributes.Append(createAttribute(GROUP, (pVO.ConfigItemGroup).ToString()));
            itemNode.Attributes.Append(createAttribute(VALUE_TYPE, (pVO.ConfigItemValueType).ToString()));

            // Keys are joined with ';' and the trailing separator is cut off, so keys A and B give
            // "A;B", the form parseItem splits.
            if (pVO.ExpenseTypes.Count > 0)
            {
                string value = string.Empty;
                foreach (ExpenseTypeVO vo in pVO.ExpenseTypes)
                {
                    value += vo.Key + ";";
                }
                if (value.Length > 0)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                itemNode.Attributes.Append(createAttribute(EXPENSE_TYPES, value));
            }

            if (!String.IsNullOrEmpty(pVO.ColumnFormat))
            {
                itemNode.Attributes.Append(createAttribute(COLUMN_FORMAT, pVO.ColumnFormat));
            }

            if (!string.IsNullOrEmpty(pVO.DefaultByProfileKey))
            {
                itemNode.Attributes.Append(createAttribute(DEFAULT_BY_PROFILE_KEY, pVO.DefaultByProfileKey));
            }

            // Dropdown column keys use the same ';' joining, so columns X and Y give "X;Y".
            if (pVO.DropDownColumns.Count > 0)
            {
                string value = string.Empty;
                foreach (TrackingConfigItemVO vo in pVO.DropDownColumns)
                {
                    value += vo.Key + ";";
                }
                if (value.Length > 0)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                itemNode.Attributes.Append(createAttribute(COLUMNS, value));
            }

            // The value list is written only for the List value type, so any values on other
            // types are lost on a round trip.
            if (pVO.ValueList.Count > 0 && pVO.ConfigItemValueType == ItemValueType.List)
            {
                itemNode.Attributes.Append(createAttribute(VALUE_LIST, String.Join("|", pVO.ValueList.ToArray())));
            }

            // Only CALC items get save-calc-value and an equation element with its showformula
            // flag. Equation text and SaveCalcValue on other item types are not written.
            if (pVO.ConfigItemType == ItemType.CALC)
            {
                itemNode.Attributes.Append(createAttribute(SAVE_CALCVALUE, pVO.SaveCalcValue));

                XmlNode equationNode = createNode(EQUATION, pVO.Equation);
                equationNode.Attributes.Append(createAttribute(SHOWFORMULA, pVO.ShowFormula));

                itemNode.AppendChild(equationNode);
            }

            if (!String.IsNullOrEmpty(pVO.Description))
            {
                XmlNode descrNode = createNode(DESCRIPTION, pVO.Description);
                itemNode.AppendChild(descrNode);
            }

            // Names are joined with ',' and the trailing comma is cut off. parseItem finds them
            // again by searching the text.
            if (pVO.Attributes.Count > 0)
            {
                string value = string.Empty;
                foreach (ItemAttribute attr in pVO.Attributes)
                {
                    value += attr.ToString()+ ",";
                }
                if (value.Length > 0)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                itemNode.Attributes.Append(createAttribute(ATTRIBUTES, value));
            }
            // The attribute is written only when true. On reading, its absence leaves ShowSummary
            // at its initial value, which round-trips as false only if that initial value is
            // false.
            if (pVO.ShowSummary)
            {
                itemNode.Attributes.Append(createAttribute(SHOWSUMMARY, true));
            }
            // The format element carries only the settings that differ from
            // TrackingFormatInfo.Empty. Settings left out come back on parsing as whatever a new
            // TrackingFormatInfo holds.
            if (!pVO.Format.IsEmpty)
            {
                XmlNode format = commonXmlDoc.CreateNode(XmlNodeType.Element, FORMAT, null);
                itemNode.AppendChild(format);

                if (TrackingFormatInfo.Empty.Size != pVO.Format.Size)
                {
                    format.Attributes.Append(createAttribute(FORMAT_SIZE, pVO.Format.Size.ToString()));
                }
                if (TrackingFormatInfo.Empty.Font != pVO.Format.Font)
                {
                    format.Attributes.Append(createAttribute(FORMAT_FONT, pVO.Format.Font));
                }
                if (TrackingFormatInfo.Empty.Color != pVO.Format.Color)
                {
                    format.Attributes.Append(createAttribute(FORMAT_COLOR, pVO.Format.Color));
                }
                if (TrackingFormatInfo.Empty.BackgroundColor != pVO.Format.BackgroundColor)
                {
                    format.Attributes.Append(createAttribute(FORMAT_BACKGROUNDCOLOR, pVO.Format.BackgroundColor));
                }
                if (TrackingFormatInfo.Empty.UnderLine != pVO.Format.UnderLine)
                {
                    format.Attributes.Append(createAttribute(FORMAT_UNDERLINE, pVO.Format.UnderLine));
                }
                if (TrackingFormatInfo.Empty.Italic != pVO.Format.Italic)
                {
                    format.Attributes.Append(createAttribute(FORMAT_ITALIC, pVO.Format.Italic));
                }
                if (TrackingFormatInfo.Empty.Bold != pVO.Format.Bold)
                {
                    format.Attributes.Append(createAttribute(FORMAT_BOLD, pVO.Format.Bold));
                }

            }
            return itemNode;
        }

        /// <summary>
        /// Accepts exactly the lowercase "yes" or "no". Values such as "Yes", "true" or an empty
        /// string throw an ArgumentException that names the attribute. A null pAttr throws a
        /// NullReferenceException instead, which is why callers check optional attributes first.
        /// </summary>
        private static bool mapYesNoToBool(XmlAttribute pAttr)
        {
            if (pAttr.Value.ToString() == "yes")
            {
                return true;
            }
            if (pAttr.Value.ToString() == "no")
            {
                return false;
            }

            throw new ArgumentException(string.Format("Yes or no expected when parsing attribute value, attribute name = {0}, value  = {1} ", pAttr.Name, pAttr.Value));
        }

        /// <summary>
        /// The attribute is created from commonXmlDoc because XmlAttributeCollection.Append throws
        /// for an attribute owned by a different document.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, string pValue)
        {
            XmlAttribute attr = commonXmlDoc.CreateAttribute(pName);
            attr.Value = pValue;
            return attr;
        }

        /// <summary>
        /// Writes booleans as lowercase "yes" or "no", the only two forms mapYesNoToBool accepts
        /// when reading.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, bool pValue)
        {
            XmlAttribute attr = commonXmlDoc.CreateAttribute(pName);
            string strval = string.Empty;
            if (pValue)
            {
                strval = "yes";
            }
            else
            {
                strval = "no";
            }

            attr.Value = strval;
            return attr;
        }

        /// <summary>
        /// Setting InnerText escapes markup characters, so an equation such as a&lt;b is stored as
        /// text and comes back unchanged through InnerText in parseItem.
        /// </summary>
        private static XmlNode createNode(string pName, string pValue)
        {
            XmlNode node = commonXmlDoc.CreateNode(XmlNodeType.Element, pName, null);
            node.InnerText = pValue;
            return node;
        }
    }
}
