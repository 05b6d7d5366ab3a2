/*
 * Describes an option of an import template that the user fills in. It has a type from the TYPE_
 * constants, a selectable list of OptionVO entries or database objects, links to other options,
 * and custom SQL parts. The chosen value is kept in the untyped Value; ValueOption, ValueObject
 * and ValueObjects read it by its runtime type, and ValueForSQL turns it into text for queries.
 * IsOptionSkipped checks whether another option's chosen value excludes this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class ImportOptionVO
    {
        public const string TYPE_OPTION = "ATTR_OPTION";
        public const string TYPE_DATA_LIST = "DATA_OPTION_LIST";
        public const string TYPE_DATA_MULTILIST = "DATA_OPTION_MULTILST";
        public const string TYPE_DATA_CHKLIST = "DATA_OPTION_CHKLIST";
        public const string TYPE_DATA_TREE = "DATA_OPTION_TREE";
        public const string TYPE_DATA_TEXT = "DATA_OPTION_TEXT";
        public const string TYPE_DATA_INT = "DATA_OPTION_INT";
        public const string TYPE_DATA_DATE = "DATA_OPTION_DATE";
        public const string TYPE_DATA_BOOL = "DATA_OPTION_BOOL";

        private List<int> linkedOptions;
        private List<DBObjectVO> objects;
        private List<OptionVO> options;
        private List<SqlEntityParamMappingVO> parammappings;


        public ImportOptionVO()
        {

        }

        public ImportOptionVO(int pId)
        {
            this.Id = pId;
        }

        public int Id { get; set; }

        public string Key { get; set; }
        public string Title { get; set; }
        public TypeVO OptionType { get; set; }
        public string Description { get; set; }
        public bool Mandatory { get; set; }
        public ClientTableVO ClientTable { get; set; }
        public AppEntityElementVO AppEntityElement { get; set; }
        public List<OptionVO> Options
        {
            get
            {
                if (options == null)
                {
                    options = new List<OptionVO>();
                }
                return options;
            }
            set
            {
                options = value;
            }
        }

        /// <summary>
        /// Both item types are declared so that XmlSerializer can write and read
        /// DBHierarchyObjectVO entries in this base-typed list.
        /// </summary>
        [XmlArrayItem(Type = typeof(DBObjectVO))]
        [XmlArrayItem(Type = typeof(DBHierarchyObjectVO))]

        public List<DBObjectVO> Objects
        {
            get
            {
                if (objects == null)
                {
                    objects = new List<DBObjectVO>();
                }
                return objects;
            }
            set
            {
                objects = value;
            }
        }

        public List<int> LinkedOptions
        {
            get
            {
                if (linkedOptions == null)
                {
                    linkedOptions = new List<int>();
                }
                return linkedOptions;
            }
            set
            {
                linkedOptions = value;
            }
        }

        public int ImportAttributeId { get; set; }

        public string CustomWhere { get; set; }

        public string CustomSQL { get; set; }

        /// <summary>
        /// May hold an OptionVO, a DBObjectVO or a List&lt;DBObjectVO&gt;; the typed properties
        /// below return null for any other content.
        /// </summary>
        public object Value { get; set; }

        public bool Reload { get; set; }

        public OptionVO ValueOption
        {
            get
            {
                if (this.Value is OptionVO)
                {
                    return this.Value as OptionVO;
                }
                return null;
            }
        }

        /// <summary>
        /// A single DBObjectVO is wrapped in a new one-element list. The setter replaces Value with
        /// the given list.
        /// </summary>
        public List<DBObjectVO> ValueObjects
        {
            get
            {
                if (this.Value is List<DBObjectVO>)
                {
                    return this.Value as List<DBObjectVO>;
                }
                if (this.Value is DBObjectVO)
                {
                    return new List<DBObjectVO> { this.Value as DBObjectVO };
                }
                return null;
            }
            set { Value = value; }
        }

        public DBObjectVO ValueObject
        {
            get
            {
                if (this.Value is DBObjectVO)
                {
                    return this.Value as DBObjectVO;
                }
                return null;
            }
        }

        /// <summary>
        /// Checks in this order: a single object gives its Id as text, a list gives the Ids joined
        /// by ";" such as "id1;id2", and an OptionVO gives its Key. Anything else, including null,
        /// gives an empty string, and an empty list gives an empty string as well.
        /// </summary>
        public string ValueForSQL
        {
            get
            {
                if (this.ValueObject != null)
                {
                    return ValueObject.Id.ToString();
                }
                if (this.ValueObjects != null)
                {
                    string[] valuesAsString = new string[this.ValueObjects.Count];
                    for (int i = 0; i < valuesAsString.Length; i++)
                    {
                        valuesAsString[i] = ValueObjects[i].Id.ToString();
                    }
                    return string.Join(";", valuesAsString);
                }
                if (this.ValueOption != null)
                {
                    return this.ValueOption.Key;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when CustomWhere or CustomSQL contains a "$" character.
        /// </summary>
        public bool LoadObjectsDynamically
        {
            get
            {
                return (!string.IsNullOrEmpty(CustomWhere) && CustomWhere.Contains("$")) ||
                    (!string.IsNullOrEmpty(CustomSQL) && CustomSQL.Contains("$"));
            }
        }

        public List<SqlEntityParamMappingVO> ParamMappings
        {
            get
            {
                if (parammappings == null)
                {
                    parammappings = new List<SqlEntityParamMappingVO>();
                }
                return parammappings;
            }
            set
            {
                parammappings = value;
            }
        }

        /// <summary>
        /// Options are cloned, and database objects are cloned with their Ids. ClientTable, Value,
        /// OptionType, AppEntityElement and the parameter mapping items are shared with the source.
        /// LinkedOptions are copied into the clone's own list.
        /// </summary>
        public ImportOptionVO Clone()
        {
            ImportOptionVO clonedObject = new ImportOptionVO(Id);
            clonedObject.Key = Key;
            clonedObject.Title = Title;
            clonedObject.OptionType = OptionType;
            clonedObject.Description = Description;
            clonedObject.Mandatory = Mandatory;
            clonedObject.ClientTable = ClientTable;
            clonedObject.AppEntityElement = AppEntityElement;
            clonedObject.ImportAttributeId = ImportAttributeId;
            clonedObject.CustomWhere = CustomWhere;
            clonedObject.CustomSQL = CustomSQL;
            clonedObject.Value = Value;
            clonedObject.Reload = Reload;
            foreach (OptionVO option in Options)
            {
                clonedObject.Options.Add(option.Clone());
            }
            foreach (SqlEntityParamMappingVO mapping in ParamMappings)
            {
                clonedObject.ParamMappings.Add(mapping);
            }

            foreach (DBObjectVO dbObject in Objects)
            {
                clonedObject.Objects.Add((DBObjectVO)dbObject.Clone(true));
            }

            foreach (int linkedOption in LinkedOptions)
            {
                clonedObject.LinkedOptions.Add(linkedOption);
            }
            return clonedObject;
        }

        /// <summary>
        /// True when any option of pTemplate has an OptionVO value holding a link whose
        /// TargetOptionId equals pImportOption's Id and whose Key is exactly "EXCLUDE". For
        /// example, if option 5 is set to an OptionVO that links to 7 with Key "EXCLUDE", option 7
        /// is skipped. pTemplate must not be null.
        /// </summary>
        public static bool IsOptionSkipped(ImportTemplateVO pTemplate, ImportOptionVO pImportOption)
        {
            return pTemplate.Options.Exists
                (
                    opt => opt.ValueOption != null &&
                    opt.ValueOption.Options.Exists(optRel => optRel.TargetOptionId == pImportOption.Id && optRel.Key == "EXCLUDE")
                );
        }
    }
}
