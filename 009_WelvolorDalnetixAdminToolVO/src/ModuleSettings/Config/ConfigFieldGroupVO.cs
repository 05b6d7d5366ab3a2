/*
 * Describes a group of config fields with a key, a sort number and per-language descriptions. Both
 * lists are created on first read, so Fields and Descriptions never return null. Clone deep-copies
 * them through ConfigFieldVO.Clone and ConfigFieldDescriptionVO.Clone.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings.Config
{
    [Serializable]
    public class ConfigFieldGroupVO
    {
        public string Key { get; set; }
        public int SortNo { get; set; }

        List<ConfigFieldVO> fields;
        public List<ConfigFieldVO> Fields
        {
            get
            {
                if (fields == null)
                {
                    fields = new List<ConfigFieldVO>();
                }
                return fields;
            }
            // Assigning null is allowed; the next read replaces it with a new empty list.
            set { fields = value; }
        }

        List<ConfigFieldDescriptionVO> descriptions;
        public List<ConfigFieldDescriptionVO> Descriptions
        {
            get
            {
                if (descriptions == null)
                {
                    descriptions = new List<ConfigFieldDescriptionVO>();
                }
                return descriptions;
            }
            set { descriptions = value; }
        }

        /// <summary>
        /// The copy owns new field and description objects, so edits to the copy's fields leave the
        /// source untouched. Reading the lists here also creates empty ones on the source if they
        /// were null.
        /// </summary>
        public ConfigFieldGroupVO Clone()
        {
            var clone = new ConfigFieldGroupVO();
            clone.Key = this.Key;
            clone.SortNo = this.SortNo;
            foreach (var item in Fields)
            {
                clone.Fields.Add(item.Clone());
            }
            foreach (var item in Descriptions)
            {
                clone.Descriptions.Add(item.Clone());
            }
            return clone;
        }
    }
}
