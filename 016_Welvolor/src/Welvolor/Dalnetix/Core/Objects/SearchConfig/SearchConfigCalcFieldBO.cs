/*
 * Reads and writes a calculated search field in a user configuration XML node. It adds caption,
 * description, equation and value type to the common attributes that the base field class handles.
 * Values casts the shared _vo field to the calculated value object, so the cast throws
 * InvalidCastException if another kind of field value object was assigned through the base Values.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System.Xml;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.SearchConfig {

    public class SearchConfigCalcFieldBO : SearchConfigFieldBO {

        #region konstruktory

        /// <summary>
        /// The base parameterless constructor runs first and leaves _vo unset, so this assignment
        /// gives the field its own calculated value object bound to the parent configuration.
        /// </summary>
        public SearchConfigCalcFieldBO(SearchConfigVO pParentConfig)  {
            Values = new SearchConfigCalcFieldVO(pParentConfig);
        }

        /// <summary>
        /// Leaves Values null, so one must be assigned before any load or save.
        /// </summary>
        public SearchConfigCalcFieldBO()  {
        }

        public  SearchConfigCalcFieldBO(SearchConfigCalcFieldVO pVo)  : base(pVo) {
        }

        #endregion konstruktory

        /// <summary>
        /// Hides the base Values with a typed view of the same _vo field, so base and derived code
        /// read and write one object.
        /// </summary>
        public new SearchConfigCalcFieldVO Values {
            get { return (SearchConfigCalcFieldVO)_vo; }
            set { _vo = value; }
        }

        #region persistency

        /// <summary>
        /// Base attributes and filters are written first, then the calculated extras. The
        /// field-type attribute is always written as calculated.
        /// </summary>
        public override void saveUserConfigXml(XmlNode pFieldNode)  {
            base.saveUserConfigXml(pFieldNode);
            XmlHelper.setNodeSubNodeCDataValue(pFieldNode,"caption", Values.Caption);
            XmlHelper.setNodeSubNodeCDataValue(pFieldNode,"description", Values.Description);
            XmlHelper.setNodeAttribute(pFieldNode,"field-type", "calculated");
            XmlHelper.setNodeSubNodeCDataValue(pFieldNode,"equation", Values.Equation);
            XmlHelper.setNodeAttribute(pFieldNode,"value-type", Values.Type);
        }

        /// <summary>
        /// Unlike the base loader, this reads the key, caption and equation itself, then delegates
        /// to the base for hidden, width, filters and the rest. The base also replaces Description
        /// when the description sub-node is non-empty.
        /// </summary>
        public override bool loadFromUserConfigXml(XmlNode pFieldNode) {
            Values.Key = XmlHelper.getNodeStringAttributeValue(pFieldNode, "key");
            Values.Caption = XmlHelper.getNodeSubNodeValue(pFieldNode, "caption");
            Values.Description = XmlHelper.getNodeSubNodeValue(pFieldNode, "description");
            Values.Equation = XmlHelper.getNodeSubNodeValue(pFieldNode, "equation");
            string valueType = XmlHelper.getNodeStringAttributeValue(pFieldNode, "value-type");
            // A missing or empty value-type falls back to FieldType.Double. Otherwise Enum.Parse
            // needs an exact, case-sensitive FieldType member name or a number, and throws on
            // anything else.
            Values.Type = string.IsNullOrEmpty(valueType) ? FieldType.Double : (FieldType)Enum.Parse(typeof(FieldType), valueType);
            return base.loadFromUserConfigXml(pFieldNode);
        }

        #endregion persistency
    }

}
