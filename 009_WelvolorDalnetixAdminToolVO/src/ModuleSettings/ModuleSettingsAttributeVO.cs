/*
 * Describes one settings attribute: its key, type, value, help text, several lists of element
 * values and nested child attributes of the same type. Objects, KeyObjects and ChildAttributes are
 * created on first read, while Values is a plain property that can be null. Clone rebuilds every
 * list for the copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("Key={ElementKey}, Value={Value}")]
    public class ModuleSettingsAttributeVO
    {
        public string Name { get; set; }
        public string ElementKey { get; set; }
        public AttributeType Type { get; set; }
        public string ValueElementKey { get; set; }
        public string Help { get; set; }
        public string Value { get; set; }

        List<ElementValueVO> objects;
        /// <summary>
        /// Declaring both item types lets XmlSerializer write and read a mix of ElementValueVO and
        /// ComplexElementValueVO entries in this list, each under its own element name.
        /// </summary>
        [XmlArrayItem(Type = typeof(ElementValueVO))]
        [XmlArrayItem(Type = typeof(ComplexElementValueVO))]
        public List<ElementValueVO> Objects 
        {
            get
            {
                if (objects == null)
                {
                    objects = new List<ElementValueVO>();
                }
                return objects;
            }
            set { objects = value; }
        }

        public AttributeType KeyType { get; set; }
        public AttributeType ValueType { get; set; }

        List<ElementValueVO> keyObjects;
        public List<ElementValueVO> KeyObjects 
        {
            get
            {
                if (keyObjects == null)
                {
                    keyObjects = new List<ElementValueVO>();
                }
                return keyObjects;
            }
            set { keyObjects = value; }
        }

        List<ModuleSettingsAttributeVO> childAttributes;
        public List<ModuleSettingsAttributeVO> ChildAttributes 
        {
            get
            {
                if (childAttributes == null)
                {
                    childAttributes = new List<ModuleSettingsAttributeVO>();
                }
                return childAttributes;
            }
            set { childAttributes = value; }
        }

        public List<ElementValueVO> Values { get; set; }

        public bool Unmanaged { get; set; }

        #region Request properties

        /// <summary>
        /// Browsable(false) hides this from property grids that honour System.ComponentModel
        /// attributes.
        /// </summary>
        [Browsable(false)]
        public int Order { get; set; }

        [Browsable(false)]
        public bool SchemaOnly { get; set; }

        #endregion

        #region Client only properties

        /// <summary>
        /// XmlIgnore keeps Modified out of XML, so a deserialized attribute always starts with
        /// Modified false.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool Modified { get; set; }
        #endregion

        #region Clone

        public virtual ModuleSettingsAttributeVO Clone()
        {
            var clone = new ModuleSettingsAttributeVO();
            clone.ElementKey = this.ElementKey;
            clone.Name = this.Name;
            clone.Value = this.Value;
            clone.Type = this.Type;
            clone.Objects = new List<ElementValueVO>(this.Objects);
            // A null Values on the source becomes an empty list on the copy, so the copy never has
            // null Values.
            clone.Values = this.Values != null ? new List<ElementValueVO>(this.Values) : new List<ElementValueVO>();
            clone.ValueElementKey = this.ValueElementKey;
            clone.Help = this.Help;

            clone.KeyType = this.KeyType;
            clone.ValueType = this.ValueType;
            clone.Order = this.Order;
            clone.KeyObjects = new List<ElementValueVO>(this.KeyObjects);
            // Children are cloned recursively, so the whole ChildAttributes tree is duplicated. By
            // contrast, the Objects, KeyObjects and Values lists above hold the source's own
            // element instances. Editing an element inside one of them changes the source too.
            foreach (var child in ChildAttributes)
            {
                clone.ChildAttributes.Add(child.Clone());
            }
            clone.Unmanaged = this.Unmanaged;
            clone.SchemaOnly = this.SchemaOnly;
            clone.Modified = this.Modified;

            return clone;
        }
        #endregion

    }
}
