/*
 * Describes one attribute of an import template. It holds a key and display name, the target class
 * key in AppName, a type, defaults, flags such as Hidden and Mandatory, and lists of aliases,
 * parameter mappings, allowed values and database objects; each list is created on first access.
 * Derived properties give the alias texts, the combined value texts and the object-name part of
 * AppName, and Clone copies the attribute together with its lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using System.Diagnostics;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    [DebuggerDisplay("{DisplayName}, Key={Key}")]
    public class ImportAttributeVO
    {
        private List<AttributeAliasVO> aliases;
        private List<SqlEntityParamMappingVO> parammappings;
        private List<AttributeValueVO> values;
        private List<DBObjectVO> objects;

        public int Id { get; set; }
        public string DisplayName { get; set; }
        public string Key { get; set; }
        public string AppName { get; set; } // Key of the class which you want to refer to
        public string CopyFromAppName { get; set; }
        public TypeVO AttributeType { get; set; }
        public AppEntityElementVO AppEntityElement { get; set; }
        public ClientTableVO ClientTable { get; set; }
        public string DefaultVal { get; set; }
        public string CustomWhere { get; set; }
        public Dictionary<string, string> DependsOnColumn { get; set; }
        public ImportValueType ValueType { get; set; }
        public bool Hidden { get; set; }
        public bool Mandatory { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Attributes with this flag set are returned by ImportTemplateVO.PreFilledAttributes.
        /// </summary>
        public bool AutoPrefill { get; set; }
        /// <summary>
        /// A non-empty value moves the attribute out of ImportTemplateVO's generated column
        /// positions and into its LoadFromCellAttributes.
        /// </summary>
        public string LoadFromCell { get; set; }
        public string Note { get; set; }
        public string Note2 { get; set; }

        /// <summary>
        /// True only when AppName is exactly "Error", compared case-sensitively.
        /// </summary>
        public bool IsError
        {
            get
            {
                return AppName == "Error";
            }
        }
        public List<AttributeAliasVO> Aliases
        {
            get
            {
                if (aliases == null)
                {
                    aliases = new List<AttributeAliasVO>();
                }
                return aliases;
            }
            set
            {
                aliases = value;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so adding to the result does not change Aliases.
        /// </summary>
        public List<string> AliasList
        {
            get
            {
                return Aliases.Select(vo => vo.Alias).ToList();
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

        public List<AttributeValueVO> Values
        {
            get
            {
                if (values == null)
                {
                    values = new List<AttributeValueVO>();
                }
                return values;
            }
            set
            {
                values = value;
            }
        }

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

        /// <summary>
        /// Lists the value texts first, then the display names of the objects, in a new list on
        /// each read.
        /// </summary>
        public List<string> ValueList
        {
            get
            {
                var valueList = Values.Select(vo => vo.Value).ToList();
                valueList.AddRange(Objects.Select(vo => vo.DisplayName).ToList());
                return valueList;
            }
        }

        /// <summary>
        /// Returns the second-to-last dot-separated part of AppName. "A.B.C" gives "B", "A" gives
        /// an empty string, and a null AppName gives null. A trailing dot counts as a part, so "A."
        /// gives "A".
        /// </summary>
        public string ObjectName
        {
            get
            {
                if (AppName == null)
                {
                    return null;
                }
                string[] split = AppName.Split('.');
                if (split.Length == 1)
                {
                    return string.Empty;
                }
                return split[split.Length - 2];
            }
        }

        public ImportAttributeVO()
        {

        }

        public ImportAttributeVO(int pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Treats null, DBNull.Value, the empty string and Guid.Empty as empty. Whitespace strings,
        /// zero and every other value count as not empty.
        /// </summary>
        public static bool isValueEmpty(object pVal)
        {
            if (pVal == null)
            {
                return true;
            }
            if (pVal == DBNull.Value)
            {
                return true;
            }
            if (pVal is string && (string)pVal == string.Empty)
            {
                return true;
            }
            if (pVal is Guid && (Guid)pVal == Guid.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ClientTable, aliases, values and database objects are cloned, and the objects keep their
        /// Ids. AttributeType, AppEntityElement and the parameter mapping items are shared with the
        /// source.
        /// </summary>
        public ImportAttributeVO Clone()
        {
            ImportAttributeVO clonedObject = new ImportAttributeVO(Id);
            clonedObject.DisplayName = DisplayName;
            clonedObject.Key = Key;
            clonedObject.AppName = AppName;
            clonedObject.CopyFromAppName = CopyFromAppName;
            clonedObject.AttributeType = AttributeType;
            clonedObject.AppEntityElement = AppEntityElement;
            if (ClientTable != null)
            {
                clonedObject.ClientTable = ClientTable.Clone();
            }
            clonedObject.DefaultVal = DefaultVal;
            clonedObject.CustomWhere = CustomWhere;

            clonedObject.ValueType = ValueType;
            clonedObject.Hidden = Hidden;
            clonedObject.Mandatory = Mandatory;
            clonedObject.Category = Category;
            clonedObject.AutoPrefill = AutoPrefill;
            clonedObject.LoadFromCell = LoadFromCell;
            clonedObject.Note = Note;
            clonedObject.Note2 = Note2;


            foreach (AttributeAliasVO alias in Aliases)
            {
                clonedObject.Aliases.Add(alias.Clone());
            }

            foreach (SqlEntityParamMappingVO mapping in ParamMappings)
            {
                clonedObject.ParamMappings.Add(mapping);
            }

            foreach (AttributeValueVO attributeValue in Values)
            {
                clonedObject.Values.Add(attributeValue.Clone());
            }

            foreach (DBObjectVO dbObject in Objects)
            {
                clonedObject.Objects.Add((DBObjectVO)dbObject.Clone(true));
            }
            return clonedObject;
        }
    }
}
