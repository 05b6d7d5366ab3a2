/*
 * Wraps a search field value object and fills it from one of three sources: the shared
 * configuration XML with localized texts, a dynamic field item, or a user configuration XML node.
 * The user node holds per-user layout such as visibility, width, column position, grouping and
 * column filters. saveUserConfigXml writes the same attributes and filter tree that
 * loadFromUserConfigXml reads, so the two must change together. GetProperBO picks the subclass
 * that matches the runtime type of a value object, so calculated and TM fields get their own
 * persistence overrides. Every loader writes into Values, so a value object must be set before any
 * load.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System.Xml;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.SearchConfig {

    public class SearchConfigFieldBO {
        
        /// <summary>
        /// Protected so subclasses can expose the same object through a more specific Values
        /// property that casts it.
        /// </summary>
        protected SearchConfigFieldVO _vo;
        
        public SearchConfigFieldVO Values {
            get { return _vo; }
            set { _vo = value; }
        }

        #region konstruktory

        /// <summary>
        /// Leaves Values null, so it must be set before any load method is called.
        /// </summary>
        public SearchConfigFieldBO()  {
        }

        public  SearchConfigFieldBO(SearchConfigFieldVO pVo) {
            Values = pVo;
        }

        public SearchConfigFieldBO(SearchConfigVO pParentConfig) {
            Values = new SearchConfigFieldVO(pParentConfig);
        }
        
        #endregion konstruktory

        #region persistence

        /// <summary>
        /// Reads the field definition from configuration XML. Caption and description are localized
        /// for pLanguage, and sortno, width and groupby-index default to -1 when absent. The node
        /// must carry a key attribute, because indexing Attributes for a missing one yields null
        /// and reading its Value throws.
        /// </summary>
        public bool loadFromXml(XmlNode pFieldNode, string pLanguage)
        {
            this.Values.Key = pFieldNode.Attributes["key"].Value;
            this.Values.SortOrder = XmlHelper.getNodeIntAttributeValue(pFieldNode, "sortno", -1);
            this.Values.Caption = XmlHelper.getNodeLocalizedValue(pFieldNode, "caption", pLanguage);
            this.Values.Description = XmlHelper.getNodeLocalizedValue(pFieldNode, "descr", pLanguage);
            this.Values.Hidden = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "hidden");
            this.Values.Enabled = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "enabled");
            this.Values.RequiredRole = XmlHelper.getNodeStringAttributeValue(pFieldNode, "required-role");
            this.Values.RequiredRoleName = XmlHelper.getNodeStringAttributeValue(pFieldNode, "required-role-name");
            this.Values.Formula = XmlHelper.getNodeStringAttributeValue(pFieldNode, "formula");
            this.Values.Width = XmlHelper.getNodeIntAttributeValue(pFieldNode, "width", -1);
            // The current ColumnPositionIndex is the default, so a missing colposindex keeps
            // whatever the value object already held.
            this.Values.ColumnPositionIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "colposindex", this.Values.ColumnPositionIndex);
            // showInWinClient defaults to true when absent, whereas hidden and enabled use the
            // helper's own default.
            this.Values.ShowInWinClient = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "showInWinClient", true);
            // Filters are replaced, not merged: any list already on the value object is dropped
            // before the filter children are read.
            this.Values.Filter = new System.Collections.Generic.List<GridColumnFilter>();
            this.Values.GroupByIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "groupby-index", -1);
            this.Values.FixedHeader = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "fixed", false);

            // Each filter child becomes a GridColumnFilter holding its condition children, and
            // missing attributes become empty strings. For example, a filter with key f1 and one
            // condition carrying only an operator yields one filter whose single condition has
            // empty ColumnKey and CompareValue.
            XmlNodeList filterNodeList = pFieldNode.SelectNodes("filter");
            if (filterNodeList != null)
            {
                foreach (XmlNode filterNode in filterNodeList)
                {
                    GridColumnFilter filter = new GridColumnFilter();
                    filter.ColumnKey = XmlHelper.getNodeStringAttributeValue(filterNode, "column-key", "");
                    filter.LogicalOperator = XmlHelper.getNodeStringAttributeValue(filterNode, "logical-operator", "");
                    filter.Key = XmlHelper.getNodeStringAttributeValue(filterNode, "key", "");
                    filter.Conditions = new System.Collections.Generic.List<ColumnFilterCondition>();

                    XmlNodeList conditionNodeList = filterNode.SelectNodes("condition");
                    if (conditionNodeList != null)
                    {
                        foreach (XmlNode conditionNode in conditionNodeList)
                        {
                            ColumnFilterCondition condition = new ColumnFilterCondition();
                            condition.ColumnKey = XmlHelper.getNodeStringAttributeValue(conditionNode, "column-key", "");
                            condition.CompareValue = XmlHelper.getNodeStringAttributeValue(conditionNode, "compare-value", "");
                            condition.Operator = XmlHelper.getNodeStringAttributeValue(conditionNode, "operator", "");
                            filter.Conditions.Add(condition);
                        }
                    }

                    this.Values.Filter.Add(filter);
                }
            }

            // Always returns true.
            return true;
        }

        /// <summary>
        /// Builds a field from a dynamic field item. The key is DF_ followed by the upper-cased
        /// text of the item id, so an id whose text is ab12 gives DF_AB12. DynFldItem keeps the
        /// source item, and MainFieldType is set to Unknown.
        /// </summary>
        public bool loadFromDynFldItem(TelsaVio.Core.Values.DynFldItemVO pDynFldItem) {
            this.Values.Key = "DF_" + pDynFldItem.Id.ToString().ToUpper();
            this.Values.SortOrder = pDynFldItem.SortOrder;
            this.Values.Caption = pDynFldItem.Caption;
            this.Values.Description = pDynFldItem.Text;
            this.Values.DynFldItem = pDynFldItem;
            this.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.Unknown;
            return true;
        }


        /// <summary>
        /// Applies per-user settings over a field that is already defined. Subclasses override this
        /// and call back into it after reading their own values.
        /// </summary>
        public virtual bool loadFromUserConfigXml(XmlNode pFieldNode)
        {
            this.Values.Hidden = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "hidden");
            this.Values.Width = XmlHelper.getNodeIntAttributeValue(pFieldNode, "width", -1);
            // As in loadFromXml, a missing colposindex keeps the position already on the value
            // object.
            this.Values.ColumnPositionIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "colposindex", this.Values.ColumnPositionIndex);
            this.Values.AllowEdit = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "allow-edit");
            this.Values.ShortName = XmlHelper.getNodeStringAttributeValue(pFieldNode, "short-name");
            this.Values.GroupByIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "groupby-index", -1);
            this.Values.FixedHeader = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "fixed", false);
            // Description is replaced only when the user XML has a non-empty description sub-node,
            // so an empty one keeps the defined text.
            if (!string.IsNullOrEmpty(XmlHelper.getNodeSubNodeValue(pFieldNode, "description")))
            {
                this.Values.Description = XmlHelper.getNodeSubNodeValue(pFieldNode, "description");
            }
            // When hiddenFromGrid is present, both flags are read as stored. When it is absent,
            // the stored hidden value moves into HiddenFromGrid and Hidden is cleared. For
            // example, a node whose hidden reads as true and that has no hiddenFromGrid loads with
            // HiddenFromGrid true and Hidden false.
            if (pFieldNode.Attributes.GetNamedItem("hiddenFromGrid") != null)
            {
                this.Values.HiddenFromGrid = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "hiddenFromGrid");
            }
            else
            {
                this.Values.HiddenFromGrid = this.Values.Hidden;
                this.Values.Hidden = false;
            }
            this.Values.EditabilityBasedOn = XmlHelper.getNodeStringAttributeValue(pFieldNode, "edit-based-on");
            // As in loadFromXml, the filter list is replaced and then rebuilt from the filter
            // children.
            this.Values.Filter = new System.Collections.Generic.List<GridColumnFilter>();
            this.Values.GroupByIndex = XmlHelper.getNodeIntAttributeValue(pFieldNode, "groupby-index", -1);
            this.Values.FixedHeader = XmlHelper.getNodeYesNoAttributeValue(pFieldNode, "fixed", false);

            XmlNodeList filterNodeList = pFieldNode.SelectNodes("filter");
            if (filterNodeList != null)
            {
                foreach (XmlNode filterNode in filterNodeList)
                {
                    GridColumnFilter filter = new GridColumnFilter();
                    filter.ColumnKey = XmlHelper.getNodeStringAttributeValue(filterNode, "column-key", "");
                    filter.LogicalOperator = XmlHelper.getNodeStringAttributeValue(filterNode, "logical-operator", "");
                    filter.Key = XmlHelper.getNodeStringAttributeValue(filterNode, "key", "");
                    filter.Conditions = new System.Collections.Generic.List<ColumnFilterCondition>();

                    XmlNodeList conditionNodeList = filterNode.SelectNodes("condition");
                    if (conditionNodeList != null)
                    {
                        foreach (XmlNode conditionNode in conditionNodeList)
                        {
                            ColumnFilterCondition condition = new ColumnFilterCondition();
                            condition.ColumnKey = XmlHelper.getNodeStringAttributeValue(conditionNode, "column-key", "");
                            condition.CompareValue = XmlHelper.getNodeStringAttributeValue(conditionNode, "compare-value", "");
                            condition.Operator = XmlHelper.getNodeStringAttributeValue(conditionNode, "operator", "");
                            filter.Conditions.Add(condition);
                        }
                    }

                    this.Values.Filter.Add(filter);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the per-user attributes that loadFromUserConfigXml reads back. Because
        /// hiddenFromGrid is always written, a reload takes the branch that keeps both visibility
        /// flags as stored.
        /// </summary>
        public virtual void saveUserConfigXml(XmlNode pFieldNode)
        {
            XmlHelper.setNodeAttribute(pFieldNode, "key", this.Values.Key);
            XmlHelper.setNodeAttribute(pFieldNode, "hidden", this.Values.Hidden);
            XmlHelper.setNodeAttribute(pFieldNode, "hiddenFromGrid", this.Values.HiddenFromGrid);
            XmlHelper.setNodeAttribute(pFieldNode, "colposindex", Values.ColumnPositionIndex);
            XmlHelper.setNodeAttribute(pFieldNode, "width", Values.Width);
            XmlHelper.setNodeAttribute(pFieldNode, "allow-edit", this.Values.AllowEdit);
            XmlHelper.setNodeAttribute(pFieldNode, "short-name", this.Values.ShortName);
            XmlHelper.setNodeAttribute(pFieldNode, "groupby-index", Values.GroupByIndex);
            XmlHelper.setNodeAttribute(pFieldNode, "edit-based-on", this.Values.EditabilityBasedOn);
            XmlHelper.setNodeAttribute(pFieldNode, "fixed", this.Values.FixedHeader);

            // Filter elements are appended to pFieldNode and never replace existing children. A
            // null Filter list writes no filters.
            if (this.Values.Filter != null)
            {
                foreach (GridColumnFilter filter in this.Values.Filter)
                {
                    // Elements are created through the node's OwnerDocument because
                    // XmlNode.AppendChild rejects nodes from a different document.
                    XmlNode filterNode = pFieldNode.OwnerDocument.CreateNode(XmlNodeType.Element, "filter", "");

                    XmlHelper.setNodeAttribute(filterNode, "column-key", filter.ColumnKey);
                    XmlHelper.setNodeAttribute(filterNode, "logical-operator", filter.LogicalOperator);
                    XmlHelper.setNodeAttribute(filterNode, "key", filter.Key);

                    // Conditions is read without a null check, so each filter needs a conditions
                    // list; both loaders always create one.
                    foreach (ColumnFilterCondition condition in filter.Conditions)
                    {
                        XmlNode conditionNode = pFieldNode.OwnerDocument.CreateNode(XmlNodeType.Element, "condition", "");

                        XmlHelper.setNodeAttribute(conditionNode, "column-key", condition.ColumnKey);

                        // A null CompareValue omits the compare-value attribute, and on reload the
                        // loader turns the missing attribute into an empty string.
                        if (condition.CompareValue != null)
                        {
                            XmlHelper.setNodeAttribute(conditionNode, "compare-value", condition.CompareValue.ToString());
                        }

                        XmlHelper.setNodeAttribute(conditionNode, "operator", condition.Operator);

                        filterNode.AppendChild(conditionNode);
                    }

                    pFieldNode.AppendChild(filterNode);
                }
            }
        }

        #endregion persistency

        #region factory

        /// <summary>
        /// Chooses the business object by the runtime type of the value object, checking calculated
        /// first, then TM. Any other value, including null, which fails both is checks, is wrapped
        /// in the base class.
        /// </summary>
        public static SearchConfigFieldBO GetProperBO(SearchConfigFieldVO pFld) {
            if (pFld is SearchConfigCalcFieldVO) {
                return new SearchConfigCalcFieldBO((SearchConfigCalcFieldVO) pFld);
            }
            if (pFld is SearchConfigTMFieldVO) {
                return new SearchConfigTMFieldBO((SearchConfigTMFieldVO)pFld);
            }
            return new SearchConfigFieldBO(pFld);
        }

        #endregion factory
    }
}
