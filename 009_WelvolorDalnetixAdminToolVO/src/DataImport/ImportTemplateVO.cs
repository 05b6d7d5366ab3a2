/*
 * Describes an import template, with a key and name, a type, an entity and section, a start column
 * and row that both default to 1, and its import attributes and options. Attributes without
 * LoadFromCell fill consecutive columns starting at DefaultStartColumn, and GetColumnIndex gives
 * the column of one of them. Clone copies the template together with its attributes and options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Diagnostics;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    [DebuggerDisplay("{Key}")]
    public class ImportTemplateVO
    {
        private List<ImportAttributeVO> attributes;
        private List<ImportOptionVO> options;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public TypeVO TemplateType { get; set; }
        public AppEntityElementVO AppEntityElement { get; set; }
        public AppSectionVO AppSection { get; set; }
        public bool Generated { get; set; }
        public bool Server { get; set; }
        public int DefaultStartColumn { get; set; } = 1;
        public int DefaultStartRow { get; set; } = 1;

        public List<ImportAttributeVO> Attributes
        {
            get
            {
                if (attributes == null)
                {
                    attributes = new List<ImportAttributeVO>();
                }
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }

        /// <summary>
        /// Returns the first attribute with the given Key, or null when none has it.
        /// </summary>
        public ImportAttributeVO GetImportAttribute(string key)
        {
            return Attributes.FirstOrDefault(attr => attr.Key == key);
        }

        /// <summary>
        /// Throws ArgumentException for an unknown key. Example: with attributes A, B with
        /// LoadFromCell "C3", and C, and DefaultStartColumn 1, C lands at 1 + 1 = 2. An attribute
        /// with LoadFromCell set is not in the generated list, so IndexOf gives -1 and the result
        /// is DefaultStartColumn - 1.
        /// </summary>
        public int GetColumnIndex(string key)
        {
            ImportAttributeVO attribute = GetImportAttribute(key) ?? throw new ArgumentException("no such column with key " + key);
            return DefaultStartColumn + GeneratedAttributes.IndexOf(attribute);
        }

        /// <summary>
        /// Attributes whose LoadFromCell is null or empty, kept in their order in Attributes.
        /// </summary>
        private List<ImportAttributeVO> GeneratedAttributes
        {
            get
            {
                return Attributes.FindAll(attr => string.IsNullOrEmpty(attr.LoadFromCell));
            }
        }


        public List<ImportOptionVO> Options
        {
            get
            {
                if (options == null)
                {
                    options = new List<ImportOptionVO>();
                }
                return options;
            }
            set
            {
                options = value;
            }
        }

        public List<ImportAttributeVO> PreFilledAttributes
        {
            get
            {
                return Attributes.FindAll(attr => attr.AutoPrefill);
            }
        }

        public List<ImportAttributeVO> LoadFromCellAttributes
        {
            get
            {
                return Attributes.FindAll(attr => !string.IsNullOrEmpty(attr.LoadFromCell));
            }
        }

        public ImportTemplateVO()
        {
            
        }

        public ImportTemplateVO(int pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Attributes and options are cloned. TemplateType, AppEntityElement and AppSection are
        /// shared with the source.
        /// </summary>
        public ImportTemplateVO Clone()
        {
            ImportTemplateVO clonedObject = new ImportTemplateVO(Id)
            {
                Name = Name,
                Key = Key,
                TemplateType = TemplateType,
                AppEntityElement = AppEntityElement,
                DefaultStartColumn = DefaultStartColumn,
                DefaultStartRow = DefaultStartRow,
                AppSection = AppSection,
                Generated = Generated,
                Server = Server
            };
            foreach (ImportAttributeVO attribute in Attributes)
            {
                clonedObject.Attributes.Add(attribute.Clone());
            }
            foreach (ImportOptionVO importOption in Options)
            {
                clonedObject.Options.Add(importOption.Clone());
            }
            return clonedObject;
        }
    }
}
