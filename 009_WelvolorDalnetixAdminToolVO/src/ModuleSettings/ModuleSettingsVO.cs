/*
 * Stores one module settings entry identified by the inherited Id, with a key, application and
 * section ids, a description and raw string data. Its content lives in one of four lazily created
 * lists: attributes, mappings, budget countries or config field groups. Type reports which kind
 * the entry is by checking those lists in a fixed order. Clone copies the scalar fields and
 * rebuilds every list through each element's own Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings.Config;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Description")]
    [EntityLocalizableKey("ModuleSettings")]
    public class ModuleSettingsVO : BEVO
    {
        /// <summary>
        /// Only the identity is set. ClientAdministrable starts null, and each list stays
        /// unallocated until its first read.
        /// </summary>
        public ModuleSettingsVO()
        {
            Id = Guid.NewGuid();
        }

        public ModuleSettingsVO(Guid pId)
        {
            Id = pId;
        }

        #region ToDTO mapping

        [SynchronizationAttribute]
        public string Key { get; set; }

        [SynchronizationAttribute]
        public Guid ApplicationId { get; set; }

        public string ApplicationName { get; set; }

        [SynchronizationAttribute]
        public Guid SectionId { get; set; }

        public string SectionName { get; set; }

        [SynchronizationAttribute]
        public string Description { get; set; }

        [SynchronizationAttribute]
        public string Value { get; set; }

        [SynchronizationAttribute]
        public string Data { get; set; }

        [SynchronizationAttribute]
        public string Schema { get; set; }

        /// <summary>
        /// Nullable, so it can hold true, false or no value; Clone copies it as is.
        /// </summary>
        [SynchronizationAttribute]
        public bool? ClientAdministrable { get; set; }

        #endregion

        List<ModuleSettingsAttributeVO> attributes;
        public List<ModuleSettingsAttributeVO> Attributes
        {
            get
            {
                if (attributes == null)
                {
                    attributes = new List<ModuleSettingsAttributeVO>();
                }
                return attributes;
            }
            set { attributes = value; }
        }

        List<MappingElementVO> mappings;
        public List<MappingElementVO> Mappings
        {
            get
            {
                if (mappings == null)
                {
                    mappings = new List<MappingElementVO>();
                }
                return mappings;
            }
            set { mappings = value; }
        }        
        
        List<BudgetCountryVO> budgetCountries;
        public List<BudgetCountryVO> BudgetCountries
        {
            get
            {
                if (budgetCountries == null)
                {
                    budgetCountries = new List<BudgetCountryVO>();
                }
                return budgetCountries;
            }
            set { budgetCountries = value; }
        }

        List<ConfigFieldGroupVO> configGroups;
        public List<ConfigFieldGroupVO> ConfigFieldGroups
        {
            get
            {
                if (configGroups == null)
                {
                    configGroups = new List<ConfigFieldGroupVO>();
                }
                return configGroups;
            }
            set { configGroups = value; }
        }

        /// <summary>
        /// The checks run in this order, so the first non-empty list wins. An entry with both
        /// attributes and mappings reports Settings, one with only budget countries reports Budget,
        /// and one with all four lists empty reports Unknown. Reading Type also creates any list
        /// that was still null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public SettingsType Type 
        {
            get
            {
                if (Attributes.Any())
                {
                    return SettingsType.Settings;
                }
                else if (Mappings.Any())
                {
                    return SettingsType.Mappings;
                }
                else if (BudgetCountries.Any())
                {
                    return SettingsType.Budget;
                }
                else if (ConfigFieldGroups.Any())
                {
                    return SettingsType.Config;
                }
                else
                {
                    return SettingsType.Unknown;
                }
            }
        }

        #region IHaveClone implementation

        /// <summary>
        /// Each list is rebuilt from element Clone calls, so the copy holds its own attribute,
        /// mapping, budget country and config group instances. How deep each one goes is decided by
        /// that element's Clone method.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            ModuleSettingsVO ms = new ModuleSettingsVO();
            if (pCloneId)
            {
                ms.Id = Id;
            }
            // pCloneId affects only Id. Key, ApplicationId and SectionId are always copied, so a
            // copy with a new identity still names the same application and section.
            ms.Key = Key;
            ms.ApplicationId = ApplicationId;
            ms.SectionId = SectionId;
            ms.Description = Description;
            ms.Value = Value;
            ms.Data = Data;
            ms.Schema = Schema;
            ms.ApplicationName = ApplicationName;
            ms.SectionName = SectionName;
            ms.ClientAdministrable = ClientAdministrable;
            foreach (var item in Attributes)
            {
                ms.Attributes.Add(item.Clone());
            }
            foreach (var item in Mappings)
            {
                ms.Mappings.Add(item.Clone());
            }
            foreach (var item in BudgetCountries)
            {
                ms.BudgetCountries.Add(item.Clone());
            }
            foreach (var item in ConfigFieldGroups)
            {
                ms.ConfigFieldGroups.Add(item.Clone());
            }
            return ms;
        }
        #endregion
    }
}
