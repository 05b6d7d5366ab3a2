/*
 * Wraps a search configuration group value object. It loads the group's key, sort order and texts
 * either from a configuration XML node or from a dynamic field group, and it splits the group's
 * Fields list by each field's Hidden flag. HasHiddenFields and HasVisibleFields rebuild the
 * filtered list on every read.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System.Xml;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.SearchConfig {

    public class SearchConfigGroupBO {

        private SearchConfigGroupVO _vo;

        public SearchConfigGroupVO Values {
            get { return _vo; }
            set { _vo = value; }
        }

        #region konstruktory

        public SearchConfigGroupBO() {
        }


        public SearchConfigGroupBO(SearchConfigGroupVO pVo) {
            Values = pVo;
        }


        public SearchConfigGroupBO(SearchConfigVO pParentConfig) {
            Values = new SearchConfigGroupVO(pParentConfig);
        }

        #endregion konstruktory

        /// <summary>
        /// Reads Values.Fields directly, so both Values and its Fields list must be set.
        /// </summary>
        public bool HasFields {
            get { return Values.Fields.Count > 0; }
        }

        public bool HasHiddenFields {
            get { return getHiddenFields().Count > 0; }
        }

        public bool HasVisibleFields {
            get { return getVisibleFields().Count > 0; }
        }

        /// <summary>
        /// True only once a DynFldGroup has been assigned, as loadFromDynFldGroup does.
        /// </summary>
        public bool IsDynFldGroup {
            get { return Values.DynFldGroup != null; }
        }


        #region persistency
        /// <summary>
        /// Requires a key attribute on the node. sortno defaults to -1, and caption and description
        /// are localized for pLanguage.
        /// </summary>
        public bool loadFromXml(XmlNode pGroupNode, string pLanguage) {
            this.Values.Key = pGroupNode.Attributes["key"].Value;
            this.Values.SortOrder = XmlHelper.getNodeIntAttributeValue(pGroupNode, "sortno", -1);
            this.Values.Caption = XmlHelper.getNodeLocalizedValue(pGroupNode, "caption", pLanguage);
            this.Values.Description = XmlHelper.getNodeLocalizedValue(pGroupNode, "descr", pLanguage);
            return true;
        }

        public bool loadFromDynFldGroup(TelsaVio.Core.Values.DynFldGroupVO pDynFldGroup) {
            this.Values.Key = pDynFldGroup.Key;
            this.Values.SortOrder = pDynFldGroup.SortOrder;
            this.Values.Caption = pDynFldGroup.Caption;
            this.Values.Description = pDynFldGroup.Text;
            this.Values.DynFldGroup = pDynFldGroup;
            return true;
        }

        #endregion persistency

        public System.Collections.Generic.List<SearchConfigFieldVO> getHiddenFields() {
            return getFieldsFiltered(true);
        }

        public System.Collections.Generic.List<SearchConfigFieldVO> getVisibleFields() {
            return getFieldsFiltered(false);
        }

        /// <summary>
        /// Builds a new list on each call and keeps the order of Values.Fields. For example, with A
        /// hidden, B visible and C hidden, true gives [A, C] and false gives [B].
        /// </summary>
        private System.Collections.Generic.List<SearchConfigFieldVO> getFieldsFiltered(bool pHidden) {
            System.Collections.Generic.List<SearchConfigFieldVO> retLst = new System.Collections.Generic.List<SearchConfigFieldVO>();
            foreach (SearchConfigFieldVO fld in Values.Fields) {
                if (fld.Hidden.Equals(pHidden)) {
                    retLst.Add(fld);
                }
            }
            return retLst;
        }
    }

}
