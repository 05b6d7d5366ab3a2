/*
 * Models a profile item (DFItemVO), the values stored for it per owner (ItemValueVO) and a pairing
 * of a source and a target profile (ProfileCloneVO). DFItemVO creates its lists lazily and exposes
 * read-only RPE_ string views of its data. List entries are joined by '|', dependencies are joined
 * by ';', and format, history flag, description and icon become an XML fragment. serializeAttribs
 * builds that fragment on a fresh XmlDocument at each read, calling CreateFormatNode and the
 * private setNodeAttribute and setNodeSubNodeCDataValue helpers. Cloning deep-copies lists, format
 * objects and values, with the group id supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

using Colors = System.Drawing.Color;

namespace Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor
{
    /// <summary>
    /// Value object for dynamic fields.
    /// </summary>
    [DebuggerDisplay("Name : {Name}")]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Profile item")]
    [Serializable]
    public class DFItemVO : BEVO, ICloneable
    {
        #region Constants

        public const string CHILDGROUPS = "ChildGroups";
        public const string CHILDITEMS = "ChildItems";

        // Representation element and attributes
        public const string ELEM_DATA = "data";
        /// <summary>
        /// These are the element and attribute names written by serializeAttribs and
        /// CreateFormatNode; changing one changes the XML produced for every item.
        /// </summary>
        public const string ELEM_FORMAT = "format";
        public const string ATTR_FONT_ITALIC = "italic";
        public const string ATTR_FONT_UNDERLINE = "underline";
        public const string ATTR_FONT_BOLD = "bold";
        public const string ATTR_FONT_SIZEDIFF = "fontsizediff";
        public const string ATTR_COLOR_FOREGROUND = "forecolor";
        public const string ATTR_COLOR_BACKGROUND = "backcolor";
        public const string ATTR_VALUE = "value";
        public const string ATTR_SHOW_HISTORY = "showhistory";
        public const string ELEM_DESCRIPTION = "descr";
        public const string ELEM_ICO = "image";
        public const string ATTR_ICO_SIZE = "size";

        #endregion

        #region Enums

        /// <summary>
        /// Specifies the value types for the dynamic field.
        /// </summary>
        public enum DynFldValueType : byte
        {
            /// <summary>
            /// Each member has an explicit byte value, so the numbers stay fixed if members are
            /// added or reordered; RPE_Type writes the member name instead, e.g. DropDown.
            /// </summary>
            WholeNumber = 0,
            DecimalNumber = 1,
            Date = 2,
            Text = 3,
            DropDown = 4,
            MultiValue = 5,
            SortingList = 6
        }

        #endregion
        #region Fields

        /// <summary>
        /// Backing fields for the lazily created lists below. Each getter replaces null with a new
        /// empty list, so setting a property to null only resets it to empty on the next read.
        /// </summary>
        private List<string> listData;
        private List<FormatVO> conditionalFormats;
        private List<Guid> dependsOnProfiles;
        private List<string> dependsOnModules;
        private List<ItemValueVO> values;
        #endregion
        #region Constructors

        /// <summary>
        /// Delegates to the Guid constructor with a new id, so both constructors apply the same
        /// defaults.
        /// </summary>
        public DFItemVO()
            : this(Guid.NewGuid())
        {
        }
        /// <summary>
        /// Every new item starts active with a FormatVO whose font size and foreground colour are
        /// zero. Color.Empty.ToArgb() is 0, so CreateFormatNode leaves out fontsizediff and
        /// forecolor until they are set.
        /// </summary>
        public DFItemVO(Guid pId)
        {
            Id = pId;
            Active = true;
            Format = new FormatVO();
            Format.FontSize = 0;
            Format.FontColorArgb = Colors.Empty.ToArgb();
        }

        #endregion
        #region Properties

        [Synchronization()]
        public string Name { get; set; }
        public DynFldValueType Type { get; set; }
        [Synchronization()]
        public Guid GroupId { get; set; }

        /// <summary>
        /// Stored as an int; IsReadOnly reads any value above zero as true, so 2 counts as
        /// read-only and -1 does not.
        /// </summary>
        [Synchronization()]
        public int ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Dynamic Property IsReadonly.
        /// </summary>
        /// <value><c>true</c> if this instance is readonly; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return ReadOnly > 0; }
            // Writes back only 1 or 0, so a stored 2 becomes 1 after a round trip through
            // IsReadOnly.
            set { ReadOnly = (value == true ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Dynamic Property shows the History.
        /// </summary>
        /// <value><c>true</c> if shown; otherwise, <c>false</c>.</value>
        [Synchronization()]
        public bool ShowHistory { get; set; }

        public List<string> ListData
        {
            get
            {
                if (listData == null)
                {
                    listData = new List<string>();
                }
                return listData;
            }
            set
            {
                listData = value;
            }
        }

        [Synchronization()]
        public Guid PredecessorId { get; set; }

        /// <summary>
        /// Can be set to null; serializeAttribs then writes no format element and no image element.
        /// </summary>
        public FormatVO Format { get; set; }

        [Browsable(false)]
        public List<FormatVO> ConditionalFormats
        {
            get
            {
                if (conditionalFormats == null)
                {
                    conditionalFormats = new List<FormatVO>();
                }
                return conditionalFormats;
            }
            set
            {
                conditionalFormats = value;
            }
        }

        public bool Active { get; set; }

        [Synchronization()]
        public string Description { get; set; }

        [Synchronization()]
        public int SortOrder { get; set; }

        public string ParentGroupName { get; set; }

        public string GrandParentGroupName { get; set; }

        public string FullName
        {
            // Joins the group names with '/'. With only a parent this gives 'Parent/Name', and
            // with a grandparent too it gives 'Grand/Parent/Name'. A null ParentGroupName with no
            // grandparent gives '/Name'.
            get { return (String.IsNullOrEmpty(GrandParentGroupName) ? ParentGroupName + "/" + Name : GrandParentGroupName + "/" + ParentGroupName + "/" + Name); }
        }

        [Synchronization()]
        public Guid PeriodId { get; set; }

        /// <summary>
        /// Gets or sets the date valid from.
        /// </summary>
        /// <value>The date valid from.</value>
        [Synchronization()]
        public DateTime? DateValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the date valid to.
        /// </summary>
        /// <value>The date valid to.</value>
        [Synchronization()]
        public DateTime? DateValidTo { get; set; }

        [Synchronization()]
        public string Keys { get; set; }

        [Synchronization()]
        public bool LogHistory { get; set; }

        [Synchronization()]
        public int? HistoryItemCount { get; set; }

        [Synchronization()]
        public int? HistoryInMonths { get; set; }

        [Synchronization()]
        public bool IsDynamic { get; set; }

        [Synchronization()]
        public bool ServerIsDynamic { get; set; }

        /// <summary>
        /// Gets or sets the dynamic SQL statement.
        /// </summary>
        /// <value>The dynamic SQL.</value>
        [Synchronization()]
        public string DynamicSQL { get; set; }

        [Synchronization()]
        public DateTime? RefreshFrom { get; set; }

        [Synchronization()]
        public DateTime? RefreshTo { get; set; }

        public List<Guid> DependsOnProfiles
        {
            get
            {
                if (dependsOnProfiles == null)
                {
                    dependsOnProfiles = new List<Guid>();
                }
                return dependsOnProfiles;
            }
            set
            {
                dependsOnProfiles = value;
            }
        }

        public List<string> DependsOnModules
        {
            get
            {
                if (dependsOnModules == null)
                {
                    dependsOnModules = new List<string>();
                }
                return dependsOnModules;
            }
            set
            {
                dependsOnModules = value;
            }
        }

        public List<ItemValueVO> Values
        {
            get
            {
                if (values == null)
                {
                    values = new List<ItemValueVO>();
                }
                return values;
            }
            set
            {
                values = value;
            }
        }

        [Synchronization()]
        public bool ConvertToStatic { get; set; }

        [Synchronization()]
        public string Cron { get; set; }

        public DateTime LastRun { get; set; }

        public string LastRunStatus { get; set; }

        [Synchronization()]
        public DateTime NextRun { get; set; }

        [Synchronization()]
        public DateTime? StaticRun { get; set; }

        #region RPE - Properties

        /// <summary>
        /// Mirrors Type as its enum name, so DynFldValueType.Date gives 'Date'; the empty setter
        /// discards incoming values, so Type is never changed through this property.
        /// </summary>
        [Synchronization()]
        public string RPE_Type
        {
            get { return Type.ToString(); }
            set { }
        }

        #endregion

        /// <summary>
        /// Rebuilt on each read from Format, ShowHistory, Description and Format.Icon. The result
        /// is a data root holding a format child, a showhistory attribute set to yes, a descr child
        /// with the description as CDATA and an image child, each present only when it carries
        /// information. The setter ignores its value.
        /// </summary>
        [Synchronization()]
        public string RPE_Format
        {
            get
            {
                return serializeAttribs(this);
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Joins ListData with '|', so entries a and b give 'a|b' and an empty list gives an empty
        /// string; entries that themselves contain '|' are joined unchanged.
        /// </summary>
        [Synchronization()]
        public string RPE_ListValues
        {
            get
            {
                return string.Join("|", ListData.ToArray());
            }
            set { }
        }

        /// <summary>
        /// Returns null rather than an empty string when there are no dependencies. Otherwise each
        /// Guid is written in its default hyphenated form and the results are joined by ';'. There
        /// is no setter.
        /// </summary>
        [Synchronization()]
        public string RPE_DependsOnProfiles
        {
            get
            {
                if (DependsOnProfiles.Count > 0)
                {
                    List<string> tmp = new List<string>();
                    foreach (Guid id in DependsOnProfiles)
                    {
                        tmp.Add(id.ToString());
                    }
                    return String.Join(";", tmp.ToArray());
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Same shape as RPE_DependsOnProfiles: module names joined by ';', or null for an empty
        /// list.
        /// </summary>
        [Synchronization()]
        public string RPE_DependsOnModules
        {
            get
            {
                if (DependsOnModules.Count > 0)
                {
                    return string.Join(";", DependsOnModules.ToArray());
                }
                else
                {
                    return null;
                }
            }
        }

        [Synchronization()]
        public Guid? ProductId { get; set; }

        [Synchronization()]
        public Guid? ProductGroupId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a detached copy. Format and each conditional format are cloned, the string and
        /// Guid lists go into new lists and every value is cloned, so edits to the copy's
        /// collections do not reach the source. Id and Exists carry over only with pCloneId.
        /// GroupId always comes from pGroupId, which lets a caller place the copy in another group.
        /// </summary>
        public DFItemVO Clone(bool pCloneId, Guid pGroupId)
        {
            DFItemVO retVal = new DFItemVO();
            if (pCloneId)
            {
                retVal.Id = this.Id;
                retVal.Exists = this.Exists;
            }

            retVal.Active = this.Active;
            retVal.Description = this.Description;
            // Format must be non-null here; the constructor always sets one.
            retVal.Format = (FormatVO)this.Format.Clone();
            retVal.ConditionalFormats =
                new List<FormatVO>(ConditionalFormats.Select<FormatVO, FormatVO>(
                    delegate(FormatVO format) { return (FormatVO)format.Clone(); }));
            retVal.GroupId = pGroupId;
            retVal.IsReadOnly = this.IsReadOnly;
            retVal.ListData = new List<string>(this.ListData);
            retVal.Name = this.Name;
            retVal.ShowHistory = this.ShowHistory;
            retVal.SortOrder = this.SortOrder;
            retVal.Type = this.Type;
            retVal.DateValidFrom = DateValidFrom;
            retVal.DateValidTo = DateValidTo;
            retVal.PeriodId = PeriodId;
            retVal.PredecessorId = PredecessorId;
            retVal.Keys = Keys;
            retVal.LogHistory = LogHistory;
            retVal.HistoryItemCount = HistoryItemCount;
            retVal.HistoryInMonths = HistoryInMonths;
            retVal.ParentGroupName = ParentGroupName;
            retVal.GrandParentGroupName = GrandParentGroupName;
            retVal.IsDynamic = IsDynamic;
            retVal.ServerIsDynamic = ServerIsDynamic;
            retVal.DynamicSQL = this.DynamicSQL;
            retVal.DependsOnProfiles = new List<Guid>(DependsOnProfiles);
            retVal.DependsOnModules = new List<string>(DependsOnModules);
            retVal.ProductId = ProductId;
            retVal.ProductGroupId = ProductGroupId;

            foreach (ItemValueVO item in Values)
            {
                // Values are cloned with the same pCloneId, so value ids follow the item's rule;
                // ItemValueVO.Clone copies each value's ItemId unchanged.
                retVal.Values.Add((ItemValueVO)item.Clone(pCloneId));
            }
            retVal.RefreshFrom = RefreshFrom;
            retVal.RefreshTo = RefreshTo;
            retVal.Cron = Cron;
            retVal.LastRun = LastRun;
            retVal.LastRunStatus = LastRunStatus;
            retVal.NextRun = NextRun;
            retVal.ServerIsDynamic = ServerIsDynamic;
            retVal.ConvertToStatic = ConvertToStatic;
            retVal.StaticRun = StaticRun;

            return retVal;
        }

        #region - Representation attributes helper methods -

        /// <summary>
        /// Starts a new document with the data element as root, then adds each piece only when it
        /// carries information. The format child needs a set Format, showhistory is written only
        /// when true, descr needs a non-empty description and image needs a non-empty icon.
        /// InnerXml returns the markup with no XML declaration, since none is added.
        /// </summary>
        private string serializeAttribs(DFItemVO pVO)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode dataNode = doc.CreateElement(ELEM_DATA);
            doc.AppendChild(dataNode);

            if (pVO.Format != null)
            {
                XmlNode formatElem = DFItemVO.CreateFormatNode(doc, pVO.Format);
                dataNode.AppendChild(formatElem);
            }

            if (pVO.ShowHistory == true)
            {
                // Attribute:'ShowHistory'
                setNodeAttribute(dataNode, ATTR_SHOW_HISTORY, pVO.ShowHistory);
            }
            if (!string.IsNullOrEmpty(pVO.Description))
            {
                setNodeSubNodeCDataValue(dataNode, ELEM_DESCRIPTION, pVO.Description);
            }

            if (pVO.Format != null && pVO.Format.Icon != null && pVO.Format.Icon.Length > 0)
            {
                // Image-Element
                XmlNode nodeIcoImageElem = doc.CreateElement(ELEM_ICO);
                // Attribute:'Size'
                setNodeAttribute(nodeIcoImageElem, ATTR_ICO_SIZE, pVO.Format.Icon.Length);

                // The image element is appended before the CDATA call so that
                // setNodeSubNodeCDataValue finds it by name and puts the Base64 text inside the
                // element that carries size. In the other order a second image element would be
                // created. Icon.Length is an int and resolves to the double overload, so a
                // 1024-byte icon gives size 1024.
                dataNode.AppendChild(nodeIcoImageElem);
                setNodeSubNodeCDataValue(dataNode, ELEM_ICO, Convert.ToBase64String(pVO.Format.Icon));
            }

            return doc.InnerXml;
        }

        /// <summary>
        /// Adds an attribute only for a non-default setting. Each font flag is written only when
        /// true, so it always reads 'yes'. Font size needs a non-zero value, colours need a
        /// non-zero ARGB and value must not equal the empty string. An all-default format yields a
        /// bare format element.
        /// </summary>
        private static XmlNode CreateFormatNode(XmlDocument doc, FormatVO format)
        {
            XmlNode node = doc.CreateElement(DFItemVO.ELEM_FORMAT);
            if (format.FontItalic)
            {
                setNodeAttribute(node, DFItemVO.ATTR_FONT_ITALIC, format.FontItalic);
            }
            if (format.FontUnderline)
            {
                setNodeAttribute(node, DFItemVO.ATTR_FONT_UNDERLINE, format.FontUnderline);
            }
            if (format.FontBold)
            {
                setNodeAttribute(node, DFItemVO.ATTR_FONT_BOLD, format.FontBold);
            }
            if (format.FontSize != 0)
            {
                setNodeAttribute(node, DFItemVO.ATTR_FONT_SIZEDIFF, format.FontSize);
            }
            if (format.FontColorArgb != 0)
            {
                // ColorTranslator.ToHtml gives an HTML colour string such as #FF0000 for ARGB
                // FFFF0000; alpha is not part of that output.
                setNodeAttribute(node, DFItemVO.ATTR_COLOR_FOREGROUND, System.Drawing.ColorTranslator.ToHtml(Colors.FromArgb(format.FontColorArgb)));
            }
            if (format.BgColorArgb != 0)
            {
                setNodeAttribute(node, DFItemVO.ATTR_COLOR_BACKGROUND, System.Drawing.ColorTranslator.ToHtml(Colors.FromArgb(format.BgColorArgb)));
            }
            if (format.Value != string.Empty)
            {
                setNodeAttribute(node, DFItemVO.ATTR_VALUE, format.Value);
            }
            return node;
        }
        /// <summary>
        /// Set an attribute on a node
        /// </summary>
        /// <param name="pNode">The node</param>
        /// <param name="pAttributeName">The attribute name</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, string pValue)
        {
            // Reuses an existing attribute of the same name, so a second call overwrites the value
            // rather than adding a duplicate.
            XmlAttribute attrib = pNode.Attributes[pAttributeName];
            if (attrib == null)
            {
                attrib = pNode.OwnerDocument.CreateAttribute(pAttributeName);
                pNode.Attributes.Append(attrib);
            }
            attrib.Value = pValue;
        }
        /// <summary>
        /// Set an attribute on a node
        /// </summary>
        /// <param name="pNode">The node</param>
        /// <param name="pAttributeName">The attribute name</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, bool pValue)
        {
            // serializeAttribs and CreateFormatNode pass only true values here, so their output
            // only ever contains 'yes'.
            setNodeAttribute(pNode, pAttributeName, (pValue == true ? "yes" : "no"));
        }
        /// <summary>
        /// Set an attribute on a node
        /// </summary>
        /// <param name="pNode">The node</param>
        /// <param name="pAttributeName">The attribute name</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, Guid pValue)
        {
            // Written in upper case and wrapped in braces instead of the default lower-case form.
            setNodeAttribute(pNode, pAttributeName, "{" + pValue.ToString().ToUpper() + "}");
        }
        /// <summary>
        /// Set an attribute on a node
        /// </summary>
        /// <param name="pNode">The node</param>
        /// <param name="pAttributeName">The attribute name</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, double pValue)
        {
            // Switches the thread culture to en-US just for the ToString call and then restores
            // the caller's culture, so 1.5 is written as '1.5' even where the current culture
            // would give '1,5'.
            var ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            string convertedValue = pValue.ToString();
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            setNodeAttribute(pNode, pAttributeName, convertedValue);
        }
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, object pValue)
        {
            // A null object becomes an empty attribute value rather than being skipped.
            string val = "";
            if (pValue != null)
                val = pValue.ToString();
            setNodeAttribute(pNode, pAttributeName, val);
        }
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue)
        {
            // Uses the same culture switch as the double overload, so the default date format
            // follows en-US month/day order whatever the user's culture.
            var ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            string convertedValue = pValue.ToString();
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            setNodeAttribute(pNode, pAttributeName, convertedValue);
        }
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue, string pFormat)
        {
            var ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            // pFormat is applied under en-US, so culture-dependent parts such as month names come
            // out in English.
            string convertedValue = pValue.ToString(pFormat);
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            setNodeAttribute(pNode, pAttributeName, convertedValue);
        }
        /// <summary>
        /// Set the CDATA value of a subnode
        /// 
        /// Note: This subnode contains always only ONE CDATA node.
        /// Since it is only a representation, with a few text, all subnodes will be purged when setting a new value.
        /// </summary>
        /// <param name="pNode">The node holding the subnode</param>
        /// <param name="pSubNodeName">The subnode name to work with</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue)
        {
            setNodeSubNodeCDataValue(pNode, pSubNodeName, pValue, false);
        }

        /// <summary>
        /// With append false the first existing child named pSubNodeName is reused; with append
        /// true a new child is always added. Inside that child only the first CDATA node is reused
        /// or created and then overwritten, and any other children are left in place.
        /// </summary>
        private static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue, bool append)
        {
            XmlNode subNodes = null;
            if (append == false)
            {
                // SelectSingleNode takes the name as an XPath relative to pNode, so only direct
                // children with that name match.
                subNodes = pNode.SelectSingleNode(pSubNodeName);
            }
            if (subNodes == null)
            {
                subNodes = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
                pNode.AppendChild(subNodes);
            }
            XmlNode cdataNode = null;
            foreach (XmlNode node in subNodes.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.CDATA)
                {
                    cdataNode = node;
                    break;
                }
            }

            if (cdataNode == null)
            {
                cdataNode = pNode.OwnerDocument.CreateNode(XmlNodeType.CDATA, "", pNode.NamespaceURI);
                subNodes.AppendChild(cdataNode);
            }

            // The markers keep a description that contains ']]>' from ending the CDATA section
            // early; getting the text back requires mapping #CDATA_START# and #CDATA_END# back.
            // Base64 icon text never contains either sequence, so it passes unchanged.
            pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
            pValue = pValue.Replace("]]>", "#CDATA_END#");
            cdataNode.Value = pValue;
        }
        /// <summary>
        /// Set the value of a subnode
        /// (Create the subnode if it does not exist.)
        /// 
        /// Note: This subnode contains always only ONE CDATA node.
        /// Since it is only a representation, with a few text, all subnodes will be purged when setting a new value.
        /// </summary>
        /// <param name="pNode">The node holding the subnode</param>
        /// <param name="pSubNodeName">The subnode name to work with</param>
        /// <param name="pValue">The new value</param>
        private static void setNodeSubNodeValue(XmlNode pNode, string pSubNodeName, string pValue)
        {
            // Unlike the CDATA helper this sets InnerText, which escapes the text itself and
            // replaces all existing children of the subnode. The CDATA markers are still
            // substituted, so the stored text differs from pValue whenever pValue contains them.
            XmlNode subNodes = pNode.SelectSingleNode(pSubNodeName);
            if (subNodes == null)
            {
                subNodes = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
                pNode.AppendChild(subNodes);
            }

            pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
            pValue = pValue.Replace("]]>", "#CDATA_END#");
            subNodes.InnerText = pValue;
        }



        #endregion
        #region ICloneable

        /// <summary>
        /// Keeps the copy in the same group by passing the item's own GroupId.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, this.GroupId);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies with ids kept, then calls CloneBase on the copy before returning it.
            DFItemVO newType = Clone(true) as DFItemVO;
            CloneBase(newType);
            return newType;
        }

        #endregion
        #region IComparable

        /// <summary>
        /// Orders items by ascending SortOrder, e.g. for List.Sort. Equal values compare as 0, and
        /// that sort is unstable, so the relative order of such items is not fixed.
        /// </summary>
        public static readonly Comparison<DFItemVO> SortOrderComparison = new Comparison<DFItemVO>(CompareSortOrder);

        private static int CompareSortOrder(DFItemVO x, DFItemVO y)
        {
            return x.SortOrder.CompareTo(y.SortOrder);
        }

        public static readonly Comparison<DFItemVO> NameComparison = new Comparison<DFItemVO>(CompareName);
        private static int CompareName(DFItemVO x, DFItemVO y)
        {
            // string.CompareTo compares by the current culture rather than ordinally, so the order
            // of names can differ between cultures.
            return x.Name.CompareTo(y.Name);

        }
        #endregion
        #endregion
    }

    /// <summary>
    /// ItemValue, XMLNode as children, one per institution or per person
    /// </summary>
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Profile item value")]
    [Serializable]
    public class ItemValueVO : BEVO
    {
        #region Constructors
        public ItemValueVO() 
            :base()
        {
            Id = Guid.NewGuid();
        }

        public ItemValueVO(Guid pId)
            : base()
        {
            Id = pId;
        }
        #endregion

        #region Properties
        [Synchronization()]
        public Guid ItemId { get; set; }

        [Synchronization()]
        public string Value { get; set; }

        [Synchronization()]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// PersonId and InstitutionId are both views of OwnerId. Writing either one changes the
        /// other and OwnerId, so an instance has exactly one owner id at a time.
        /// </summary>
        public Guid PersonId { get { return OwnerId; } set { OwnerId = value; } }

        public Guid InstitutionId { get { return OwnerId; } set { OwnerId = value; } }

        [Synchronization()]
        public Guid UserId { get; set; }

        public string OwnerName { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Copies value, item, owner, owner name, user and ChangeDate; Id is kept only with
        /// pCloneId, otherwise the constructor's new Guid stays.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            ItemValueVO retVal = new ItemValueVO();
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.Value = this.Value;
            retVal.ItemId = this.ItemId;
            retVal.ChangeDate = this.ChangeDate;
            retVal.OwnerId = OwnerId;
            retVal.OwnerName = this.OwnerName;
            retVal.UserId = this.UserId;
            return retVal;

        }
        #endregion
    }


    /// <summary>
    /// ProfileClone, XMLNode as children.
    /// </summary>
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Profile values clone")]
    [Serializable]
    public class ProfileCloneVO : BEVO
    {
        #region Constructors
        public ProfileCloneVO() 
            :base()
        {
            Id = Guid.NewGuid();
        }
        #endregion

        #region Properties
        [Synchronization()]
        public Guid SourceProfileID { get; set; }

        [Synchronization()]
        public Guid TargetProfileID { get; set; }
        #endregion

        #region Methods
        public override AtVO Clone(bool pCloneId)
        {
            // Always throws, so any code that copies items through the AtVO Clone override cannot
            // copy a ProfileCloneVO.
            throw new NotSupportedException();
        }
        #endregion
    }
}
