/*
 * Holds a profile group that owns child groups, items and rights. It also offers static helpers
 * that build, flatten, sort and search trees of such groups. Hierarchize and HierarchizeFilter
 * turn flat lists of groups and items into trees by matching Id, ParentId and GroupId.
 * GetGroupsFromHierarchy and GetItemsFromHierarchy flatten a tree back down to a fixed depth, and
 * SortHierarchy orders it down to that same depth. Clone copies a group and its whole subtree,
 * pointing each copied child at its copied parent, and RPE_Format exposes Format as an XML string
 * built by serializeFormat and the private XML helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor
{
    [EntityLocalizableKey("Profile group")]
    [Serializable]
    [DebuggerDisplay("Name : {Name}")]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Name")]
    public class DFGroupVO : BEVO
    {
        /// <summary>
        /// Depth limit below a root group. GetGroupsFromHierarchy walks this many levels of
        /// children and SortHierarchy sorts at most this many levels, so with 2 a root, its
        /// children and its grandchildren are reached.
        /// </summary>
        private const int GROUP_LEVEL_MAX = 2;
        public const string PERSON = "PERSON";
        public const string INSTITUTION = "INSTITUTION";
        public const string ANALYTICAL = "ANALYTICAL";

        private string name;
        /// <summary>
        /// The child lists and rights are created lazily by their getters, so reading a property
        /// never yields null, even after its setter was given null. Hierarchize relies on this when
        /// it resets them.
        /// </summary>
        private List<DFItemVO> childItems;
        private List<DFGroupVO> childGroups;
        private List<DFGroupRightVO> rights;

        public DFGroupVO() : this(Guid.NewGuid()) { }

        /// <summary>
        /// Creates an active group with the given Id and a Format of zero font size. Its font
        /// colour is Color.Empty, whose ARGB value is 0, so serializeFormat writes neither
        /// fontsizediff nor forecolor for a new group.
        /// </summary>
        public DFGroupVO(Guid pId)
            : base()
        {
            Id = pId;
            this.Active = true;
            Format = new FormatVO();
            Format.FontSize = 0;
            Format.FontColorArgb = Color.Empty.ToArgb();
        }

        [Synchronization]
        public string Name
        {
            get { return name; }
            // KEY is derived from the name only while KEY is still null or empty. Later renames
            // keep the first key, so a caller that wants a different key must set KEY directly.
            set
            {
                name = value;
                if (String.IsNullOrEmpty(KEY))
                {
                    KEY = generateKey(name);
                }
            }
        }

        [Synchronization]
        public string KEY { get; set; }

        public List<DFItemVO> ChildItems
        {
            get
            {
                if (childItems == null)
                {
                    childItems = new List<DFItemVO>();
                }
                return childItems;
            }
            set { childItems = value; }
        }

        public List<DFGroupVO> ChildGroups
        {
            get
            {
                if (childGroups == null)
                {
                    childGroups = new List<DFGroupVO>();
                }
                return childGroups;
            }
            set { childGroups = value; }
        }

        [Synchronization]
        public Guid ParentId { get; set; }

        [Synchronization]
        public bool IsForInstitution { get; set; }

        [Synchronization]
        public bool IsForPerson { get; set; }

        [ChildSynchronization]
        public List<DFGroupRightVO> Rights
        {
            get
            {
                if (rights == null)
                {
                    rights = new List<DFGroupRightVO>();
                }
                return rights;
            }
            set { rights = value; }
        }

        public FormatVO Format { get; set; }

        public bool Active { get; set; }

        [Synchronization]
        public int SortOrder { get; set; }

        [Synchronization]
        public DateTime? DateValidFrom { get; set; }

        [Synchronization]
        public DateTime? DateValidTo { get; set; }

        public string ParentGroupName { get; set; }

        /// <summary>
        /// The getter serializes Format afresh on every read. The setter ignores its value, so
        /// assigning this property has no effect on Format.
        /// </summary>
        [Synchronization]
        public string RPE_Format { get { return serializeFormat(this.Format); } set { } }

        /// <summary>
        /// Deep-copies this group with its child groups, items and rights, and pParentId becomes
        /// the copy's ParentId. When pCloneId is false, the copy keeps the fresh Guid from the
        /// default constructor and leaves SortOrder and Exists at their defaults, making it a new
        /// group. When true, it shares Id, SortOrder and Exists with this one.
        /// </summary>
        public DFGroupVO Clone(bool pCloneId, Guid pParentId)
        {
            DFGroupVO _clone = new DFGroupVO();
            if (pCloneId)
            {
                _clone.Id = this.Id;
                _clone.SortOrder = this.SortOrder;
                _clone.Exists = this.Exists;
            }
            _clone.Active = this.Active;
            // Format must not be null here. The constructor sets it, but a caller may replace it.
            _clone.Format = (FormatVO)this.Format.Clone();
            _clone.IsForInstitution = this.IsForInstitution;
            _clone.IsForPerson = this.IsForPerson;
            // Name is assigned before KEY. On the fresh clone the Name setter generates a key
            // because KEY is empty, and the next line then overwrites it with this group's key, so
            // the copy keeps the same KEY.
            _clone.Name = this.Name;
            _clone.KEY = this.KEY;
            _clone.DateValidFrom = this.DateValidFrom;
            _clone.DateValidTo = this.DateValidTo;
            _clone.ParentId = pParentId;
            _clone.ParentGroupName = this.ParentGroupName;

            // Children are cloned with the copy's Id as their parent. With pCloneId false, every
            // copied descendant therefore points at its new copied parent rather than at the
            // original.
            foreach (DFGroupVO group in this.ChildGroups)
            {
                _clone.ChildGroups.Add(group.Clone(pCloneId, _clone.Id));
            }

            foreach (DFItemVO item in this.ChildItems)
            {
                _clone.ChildItems.Add(item.Clone(pCloneId, _clone.Id));
            }

            foreach (DFGroupRightVO right in this.Rights)
            {
                _clone.Rights.Add(right.Clone(pCloneId, _clone.Id));
            }

            return _clone;
        }

        /// <summary>
        /// Builds a data element holding a format element, with an attribute only for each setting
        /// that differs from its default. The result is returned via InnerXml, which carries no XML
        /// declaration. A null Format gives an empty string, and a Format with all defaults gives
        /// data with an empty format element.
        /// </summary>
        private static string serializeFormat(FormatVO pVO)
        {
            if (pVO == null) { return String.Empty; }
            XmlDocument _document = new XmlDocument();
            XmlNode _main = _document.CreateElement("data");
            _document.AppendChild(_main);
            XmlNode _formatNode = _document.CreateElement("format");
            _main.AppendChild(_formatNode);

            // Only true flags are written, so these attributes always hold "yes" through the bool
            // overload. A missing attribute means false.
            if (pVO.FontItalic)
            {
                setNodeAttribute(_formatNode, "italic", pVO.FontItalic);
            }

            if (pVO.FontUnderline)
            {
                setNodeAttribute(_formatNode, "underline", pVO.FontUnderline);
            }

            if (pVO.FontBold)
            {
                setNodeAttribute(_formatNode, "bold", pVO.FontBold);
            }

            if (pVO.FontSize != 0)
            {
                setNodeAttribute(_formatNode, "fontsizediff", pVO.FontSize);
            }

            // ColorTranslator.ToHtml on a colour made from an ARGB value gives "#RRGGBB" and drops
            // alpha, so 0xFF336699 gives "#336699". A value of 0 is treated as no colour and
            // skipped.
            if (pVO.FontColorArgb != 0)
            {
                setNodeAttribute(_formatNode, "forecolor",
                                 ColorTranslator.ToHtml(Color.FromArgb(pVO.FontColorArgb)));
            }

            if (pVO.BgColorArgb != 0)
            {
                setNodeAttribute(_formatNode, "backcolor",
                                 ColorTranslator.ToHtml(Color.FromArgb(pVO.BgColorArgb)));
            }

            // The icon goes in a separate image element after format, with size holding the byte
            // count. For a 3-byte icon that is size="3" plus a 4-character Base64 string in a
            // CDATA child.
            if (pVO.Icon != null && pVO.Icon.Length > 0)
            {
                _formatNode = _document.CreateElement("image");
                setNodeAttribute(_formatNode, "size", pVO.Icon.Length);
                // The image element must be appended to data before the helper call. The helper
                // looks up an existing "image" child of data and would otherwise create a second
                // image element without the size attribute.
                _main.AppendChild(_formatNode);

                // Base64 text never contains "]]>", so the helper's marker replacement leaves the
                // icon data unchanged.
                setNodeSubNodeCDataValue(_main, "image", System.Convert.ToBase64String(pVO.Icon));
            }

            return _document.InnerXml;
        }

        /// <summary>
        /// The overload that all others reach. It reuses an attribute of that name if the node
        /// already has one, so repeated calls overwrite rather than duplicate; otherwise it creates
        /// the attribute through the node's owner document.
        /// </summary>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, string pValue)
        {
            XmlAttribute _attr = pNode.Attributes[pAttributeName];
            if (_attr == null)
            {
                _attr = pNode.OwnerDocument.CreateAttribute(pAttributeName);
                pNode.Attributes.Append(_attr);
            }
            _attr.Value = pValue;
        }

        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, bool pValue)
        {
            // Booleans are written as "yes" or "no", not as true or false.
            setNodeAttribute(pNode, pAttributeName, pValue ? "yes" : "no");
        }

        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, Guid pValue)
        {
            // Writes the Guid in upper case wrapped in braces.
            setNodeAttribute(pNode, pAttributeName, "{" + pValue.ToString().ToUpper() + "}");
        }

        /// <summary>
        /// Switches the thread culture to en-US only for the ToString call, so the decimal
        /// separator is always a period: 1.5 gives "1.5" where the current culture might give
        /// "1,5". The caller's culture is restored before writing.
        /// </summary>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, double pValue)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            string valueString = pValue.ToString();
            Thread.CurrentThread.CurrentCulture = culture;

            setNodeAttribute(pNode, pAttributeName, valueString);
        }

        /// <summary>
        /// Null becomes an empty attribute value. Other values use their own ToString under the
        /// current culture.
        /// </summary>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, object pValue)
        {
            string _value = "";
            if (pValue != null)
            {
                _value = pValue.ToString();
            }
            setNodeAttribute(pNode, pAttributeName, _value);
        }

        /// <summary>
        /// Formats with en-US culture rules, so month precedes day and the time uses AM/PM,
        /// whatever the caller's culture.
        /// </summary>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            string valueString = pValue.ToString();
            Thread.CurrentThread.CurrentCulture = culture;
            setNodeAttribute(pNode, pAttributeName, valueString);
        }

        /// <summary>
        /// pFormat is applied under en-US culture, which fixes culture-dependent parts such as
        /// month names and separators.
        /// </summary>
        private static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue, string pFormat)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
            string valueString = pValue.ToString(pFormat);
            Thread.CurrentThread.CurrentCulture = culture;
            setNodeAttribute(pNode, pAttributeName, valueString);
        }

        /// <summary>
        /// Reuses an existing child of that name rather than always appending a new one.
        /// </summary>
        private static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue)
        {
            setNodeSubNodeCDataValue(pNode, pSubNodeName, pValue, false);
        }

        /// <summary>
        /// Writes pValue as the single CDATA section of the named child element. When append is
        /// false, an existing child of that name found by XPath is reused; when true, a new child
        /// is always created. Within the child the first CDATA node is reused, so repeated calls
        /// replace its text.
        /// </summary>
        private static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue, bool append)
        {
            XmlNode _subNode = null;

            if (!append) { _subNode = pNode.SelectSingleNode(pSubNodeName); }

            if (_subNode == null)
            {
                _subNode = pNode.OwnerDocument.CreateNode(
                    XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
                pNode.AppendChild(_subNode);
            }
            XmlNode _cdataNode = null;
            foreach (XmlNode _sn in _subNode.ChildNodes)
            {
                if (_sn.NodeType == XmlNodeType.CDATA)
                {
                    _cdataNode = _sn;
                    break;
                }
            }
            if (_cdataNode == null)
            {
                _cdataNode = pNode.OwnerDocument.CreateNode(
                    XmlNodeType.CDATA, "", pNode.NamespaceURI);
                _subNode.AppendChild(_cdataNode);
            }
            // A CDATA section cannot contain "]]>", so both delimiter sequences are swapped for
            // marker text before storing. Nothing here reverses the swap, so a reader must map the
            // markers back.
            pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
            pValue = pValue.Replace("]]>", "#CDATA_END#");
            _cdataNode.Value = pValue;
        }

        /// <summary>
        /// Sets the named child's text as escaped content instead of CDATA, reusing the child if
        /// one exists. The same marker replacement is applied, so the stored text matches what the
        /// CDATA variant would store.
        /// </summary>
        private static void setNodeSubNodeValue(XmlNode pNode, string pSubNodeName, string pValue)
        {
            XmlNode _subNode = pNode.SelectSingleNode(pSubNodeName);
            if (_subNode == null)
            {
                _subNode = pNode.OwnerDocument.CreateNode(
                    XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
                pNode.AppendChild(_subNode);
            }

            pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
            pValue = pValue.Replace("]]>", "#CDATA_END#");

            _subNode.InnerText = pValue;
        }


        /// <summary>
        /// Keeps the current ParentId, so the copy sits at the same place in the tree as the
        /// original.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return this.Clone(pCloneId, this.ParentId);
        }

        /// <summary>
        /// Flattens breadth-first: the root first, then its children, then its grandchildren,
        /// stopping after GROUP_LEVEL_MAX levels, so deeper groups are left out. For a root with
        /// children A and B where A has child C, the result is root, A, B, C.
        /// </summary>
        public static List<DFGroupVO> GetGroupsFromHierarchy(DFGroupVO Group)
        {
            List<DFGroupVO> result = new List<DFGroupVO>();

            if (Group == null)
            {
                return result;
            }

            result.Add(Group);

            // These two counts bound the slice of result that holds the last level added. Each
            // pass appends the children of that slice only, so groups already expanded are not
            // expanded again.
            int iCurrentLevel = 0;
            int iPreviousLevelCount = 0;
            int iCurrentLevelCount = result.Count;

            while (iCurrentLevel < GROUP_LEVEL_MAX)
            {
                for (int i = iPreviousLevelCount; i < iCurrentLevelCount; i++)
                {
                    result.AddRange(result[i].ChildGroups);
                }

                iPreviousLevelCount = iCurrentLevelCount;
                iCurrentLevelCount = result.Count;

                iCurrentLevel++;
            }

            return result;
        }

        /// <summary>
        /// Flattens each group in turn and concatenates the results, so each input group is
        /// followed by its own descendants. A group reachable from two inputs appears twice.
        /// </summary>
        public static List<DFGroupVO> GetGroupsFromHierarchy(List<DFGroupVO> Groups)
        {
            if (Groups == null || Groups.Count == 0)
            {
                return new List<DFGroupVO>();
            }

            return Groups.SelectMany(_group => GetGroupsFromHierarchy(_group)).ToList();
        }

        /// <summary>
        /// Collects the ChildItems of every group the single-group flatten reaches, in that order.
        /// Items in groups deeper than GROUP_LEVEL_MAX are not included.
        /// </summary>
        public static List<DFItemVO> GetItemsFromHierarchy(DFGroupVO Group)
        {
            List<DFItemVO> result = new List<DFItemVO>();

            if (Group == null)
            {
                return result;
            }

            result = GetGroupsFromHierarchy(Group).SelectMany(_group => _group.ChildItems).ToList();

            return result;
        }

        public static List<DFItemVO> GetItemsFromHierarchy(List<DFGroupVO> Groups)
        {
            if (Groups == null || Groups.Count == 0)
            {
                return new List<DFItemVO>();
            }

            return Groups.SelectMany(_group => GetItemsFromHierarchy(_group)).ToList();
        }

        /// <summary>
        /// Sorts ChildGroups and ChildItems in place, then recurses into each child with one level
        /// less; level is clamped to 0..GROUP_LEVEL_MAX and 0 stops at once. With the default 2,
        /// the root's lists and each child's lists are sorted, but a grandchild is reached with
        /// level 0 and its own lists keep their order. Null comparisons fall back to sort order.
        /// </summary>
        public static void SortHierarchy(DFGroupVO Group, Comparison<DFGroupVO> groupComparison = null, Comparison<DFItemVO> itemComparison = null, int level = GROUP_LEVEL_MAX)
        {
            if (Group == null)
            {
                return;
            }

            if(level < 0)
            {
                level = 0;
            }
            level = level <= GROUP_LEVEL_MAX ? level : GROUP_LEVEL_MAX;

            if (level == 0)
            {
                return;
            }
            
            level--;
            groupComparison = groupComparison ?? DFGroupVO.SortOrderComparison;
            itemComparison = itemComparison ?? DFItemVO.SortOrderComparison;

            Group.ChildGroups.Sort(groupComparison);
            Group.ChildItems.Sort(itemComparison);

            foreach (DFGroupVO childGroup in Group.ChildGroups)
            {
                SortHierarchy(childGroup, groupComparison, itemComparison, level);
            }
        }

        /// <summary>
        /// Sorts the list of roots itself, then each root's tree at the default depth. Groups must
        /// not be null, unlike the single-group overload, which returns on null.
        /// </summary>
        public static void SortHierarchy(List<DFGroupVO> Groups, Comparison<DFGroupVO> groupComparison = null, Comparison<DFItemVO> itemComparison = null)
        {
            groupComparison = groupComparison ?? DFGroupVO.SortOrderComparison;
            itemComparison = itemComparison ?? DFItemVO.SortOrderComparison;

            Groups.Sort(groupComparison);
        
            foreach(DFGroupVO group in Groups)
            {
                SortHierarchy(group, groupComparison, itemComparison);
            }
        }

        /// <summary>
        /// Returns the first group, in the order of the list flatten, whose ChildItems holds an
        /// item with the same Id as Item, or null if none does. Groups deeper than GROUP_LEVEL_MAX
        /// are not searched.
        /// </summary>
        public static DFGroupVO FindParent(List<DFGroupVO> Groups, DFItemVO Item)
        {
            if (Groups == null || Groups.Count == 0)
            {
                return null;
            }

            DFGroupVO parent = null;

            List<DFGroupVO> hierarchy = GetGroupsFromHierarchy(Groups);

            if (hierarchy == null || hierarchy.Count == 0)
            {
                return parent;
            }

            foreach (DFGroupVO group in hierarchy)
            {
                if (group.ChildItems.Count < 1)
                {
                    continue;
                }
                if (group.ChildItems.Any(itm => itm.Id == Item.Id))
                {
                    parent = group;
                    break;
                }
            }

            return parent;
        }

        /// <summary>
        /// Builds a tree from flat lists linked by Id, ParentId and GroupId, working in place on
        /// the given group objects and returning the same list. Each group's child lists are reset
        /// first, so running it again on the same objects does not duplicate children.
        /// </summary>
        public static List<DFGroupVO> Hierarchize(List<DFGroupVO> groups, List<DFItemVO> items)
        {
            if (groups == null || groups.Count == 0)
            {
                return new List<DFGroupVO>();
            }

            foreach (DFGroupVO group in groups)
            {
                // Setting these to null makes the lazy getters start a new empty list, dropping
                // the previous children.
                group.ChildItems = null;
                group.ChildGroups = null;
            }

            if (items != null && items.Count > 0)
            {
                foreach (DFItemVO itm in items)
                {
                    // An item whose GroupId matches no group in the list is dropped from the tree.
                    // A matched item gets its group's name, and when that group's parent is in the
                    // list, the parent's name as GrandParentGroupName.
                    DFGroupVO parentGroup = groups.Find(vo => vo.Id == itm.GroupId);
                    if (parentGroup != null)
                    {
                        DFGroupVO grandParentGroup = groups.Find(vo => vo.Id == parentGroup.ParentId);

                        itm.ParentGroupName = parentGroup.Name;

                        if (grandParentGroup != null)
                        {
                            itm.GrandParentGroupName = grandParentGroup.Name;
                        }

                        parentGroup.ChildItems.Add(itm);
                    }
                }
            }

            // Each group with a ParentId is added to its parent's children. The full list is still
            // intact here, so parents that are themselves children are found.
            foreach (DFGroupVO group in groups)
            {
                if (group.ParentId == Guid.Empty)
                {
                    continue;
                }

                DFGroupVO parentGroup = groups.Find(vo => vo.Id == group.ParentId);

                if (parentGroup != null)
                {
                    group.ParentGroupName = parentGroup.Name;

                    parentGroup.ChildGroups.Add(group);
                }
            }

            // Only after linking are non-root groups removed, leaving the roots. A group whose
            // ParentId names a group missing from the list is removed too, and so disappears with
            // its subtree.
            groups.RemoveAll(vo => vo.ParentId != Guid.Empty);

            return groups;
        }

        /// <summary>
        /// Builds the same tree as Hierarchize but keeps only items whose Name or Description
        /// contains filter, compared after upper-casing both; filter "abc" matches a name "xABCy".
        /// filter must not be null when items are given. A child group is linked only if it or a
        /// group below it holds a matching item, while root groups are always kept. Unlike
        /// Hierarchize, the returned list still holds every input group, child groups included.
        /// </summary>
        public static List<DFGroupVO> HierarchizeFilter(List<DFGroupVO> groups, List<DFItemVO> items, string filter)
        {
            if (groups == null || groups.Count == 0)
            {
                return new List<DFGroupVO>();
            }

            foreach (DFGroupVO group in groups)
            {
                group.ChildItems = null;
                group.ChildGroups = null;
            }

            if (items != null && items.Count > 0)
            {
                foreach (DFItemVO itm in items)
                {
                    if ((itm.Name != null && itm.Name.ToUpper().Contains(filter.ToUpper())) ||
                        (itm.Description != null && itm.Description.ToUpper().Contains(filter.ToUpper())))
                    {
                        DFGroupVO parentGroup = groups.Find(vo => vo.Id == itm.GroupId);
                        if (parentGroup != null)
                        {
                            DFGroupVO grandParentGroup = groups.Find(vo => vo.Id == parentGroup.ParentId);

                            itm.ParentGroupName = parentGroup.Name;

                            if (grandParentGroup != null)
                            {
                                itm.GrandParentGroupName = grandParentGroup.Name;
                            }

                            parentGroup.ChildItems.Add(itm);
                        }
                    }
                }
            }

            // The item pass must finish first, because hasMatchingItems reads the ChildItems it
            // fills.
            foreach (DFGroupVO group in groups)
            {
                if (group.ParentId == Guid.Empty)
                {
                    continue;
                }

                // A group with no matching items in itself or in any group below it is not
                // attached to its parent.
                if (!hasMatchingItems(group, groups))
                {
                    continue;
                }

                DFGroupVO parentGroup = groups.Find(vo => vo.Id == group.ParentId);
                if (parentGroup != null)
                {
                    group.ParentGroupName = parentGroup.Name;

                    parentGroup.ChildGroups.Add(group);
                }
            }


            return groups;
        }

        /// <summary>
        /// True when the group holds any item, or when any group whose ParentId is its Id does,
        /// checked recursively through the flat list. ParentId links must not form a cycle, or the
        /// recursion does not end.
        /// </summary>
        private static bool hasMatchingItems(DFGroupVO group, List<DFGroupVO> groups)
        {
            return group.ChildItems.Count > 0 ||
                   groups.Any(vo => vo.ParentId == group.Id && hasMatchingItems(vo, groups));
        }

        /// <summary>
        /// Orders by SortOrder ascending. SortHierarchy uses this as its default.
        /// </summary>
        private static int CompareSortOrder(DFGroupVO x, DFGroupVO y)
        {
            return x.SortOrder.CompareTo(y.SortOrder);
        }

        /// <summary>
        /// Uses string.CompareTo, which compares under the current culture. The first group's Name
        /// must not be null.
        /// </summary>
        private static int CompareName(DFGroupVO x, DFGroupVO y)
        {
            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Shared delegates wrapping the private comparers, ready to pass to SortHierarchy or
        /// List.Sort.
        /// </summary>
        public static readonly Comparison<DFGroupVO> SortOrderComparison = new Comparison<DFGroupVO>(CompareSortOrder);
        public static readonly Comparison<DFGroupVO> NameComparison = new Comparison<DFGroupVO>(CompareName);
    }
}
