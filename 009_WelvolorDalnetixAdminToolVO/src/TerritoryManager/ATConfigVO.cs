/*
 * Holds one search or territory configuration: its name and display flags, the org units, users
 * and user groups it is assigned to, localisations, specializations and an ordered list of column
 * items that may be any ATConfigItemVO subclass. Every list property creates its list on first
 * read, so callers can add to it without a null check. The nested CfgKind enum and GetCfgKind turn
 * a key string into a kind, and KnownCfgKeys lists the built-in configuration keys. Clone builds a
 * fresh config and has each item, org unit and localisation clone itself, so each item subclass
 * comes back as its own type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Name")]
    [EntityLocalizableKeyAttribute("Search Config")]
    public class ATConfigVO : BEVO
    {
        /// <summary>
        /// Parses a kind name case-insensitively, so "tmcfg" yields TmCfg; a numeric string such as
        /// "2" also parses, to TmCfg. Null or empty input throws ArgumentNullException, and any
        /// other text that does not parse throws ArgumentException with the key in the message.
        /// </summary>
        public static CfgKind GetCfgKind(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (!Enum.TryParse(key, ignoreCase: true, out CfgKind r))
            {
                throw new ArgumentException($"invalid {nameof(CfgKind)} key: {key}");
            }
            return r;
        }
        /// <summary>
        /// The underlying values are None = 0, UsrCfg = 1, TmCfg = 2 and ALL = 3; GetCfgKind is the
        /// parser for these names.
        /// </summary>
        public enum CfgKind
        {
            None,
            UsrCfg,
            TmCfg,
            ALL
        }
        
        /// <summary>
        /// List of known/built-in Configuration keys for Territory Manager
        /// </summary>
        public static class KnownCfgKeys
        {
            public const string Person = "CFG_PERSON";
            public const string Institution = "CFG_INSTIT";
            public const string Contract = "CFG_CONTRACT";
            public const string Planner = "CFG_PLANNER";
            public const string SalesData = "CFG_SALESDATA";
            public const string Tracking = "CFG_TRACKING";
            public const string TransferOrder = "CFG_TRANSFERORDERS";
            public const string HpPlanner = "CFG_HP_PLANNER";
            public const string GrossToNet = "CFG_GROSSTONET";
            
            /// <summary>
            /// Filled once by the static constructor from the nine constants above, using the
            /// default string comparer, so lookups are case-sensitive.
            /// </summary>
            private static readonly HashSet<string> knownCfgKeys;
            
            static KnownCfgKeys()
            {
                knownCfgKeys = new()
                {
                    Person, Institution, Contract, Planner, SalesData, Tracking, TransferOrder, HpPlanner, GrossToNet,
                };
            }
            
            /// <summary>
            /// Needs an exact, case-sensitive match: "CFG_PERSON" is known and "cfg_person" is not.
            /// Null or empty returns false before the set is consulted.
            /// </summary>
            public static bool IsKnownCfgKey(string key)
            {
                if (string.IsNullOrEmpty(key)) return false;
                return knownCfgKeys.Contains(key);
            }
        }

        /// <summary>
        /// A new config gets a fresh random Id. Clone relies on this and overwrites it only when
        /// asked to keep the source Id.
        /// </summary>
        public ATConfigVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Uses the given Id as is, for rebuilding a config whose identity already exists.
        /// </summary>
        public ATConfigVO(Guid pID)
        {
            Id = pID;
        }

        [SynchronizationAttribute()]
        public string Name { get; set; }

        [SynchronizationAttribute()]
        public string Description { get; set; }

        [SynchronizationAttribute()]
        public string Type { get; set; }

        public bool? ShowAllExpenses { get; set; }

        public bool? ShowAllContracts { get; set; }

        public bool? IsForPrint { get; set; }

        public bool? TargetGroupOnly { get; set; }

        public bool? HideEmptyRows { get; set; }

        public string ColorDefiningColumnKey { get; set; }

        /// <summary>
        /// Backing field of OrgUnits, which stays null until the getter first runs. Assigning null
        /// through the setter makes the next read create a new empty list. The other list
        /// properties below follow the same pattern.
        /// </summary>
        private List<ATConfigOrgUnitVO> orgUnits;

        [ChildSynchronization()]
        public List<ATConfigOrgUnitVO> OrgUnits
        {
            get
            {
                return orgUnits ?? (orgUnits = new List<ATConfigOrgUnitVO>());
            }
            set
            {
                orgUnits = value;
            }
        }

        public string OrgUnitsNames { get; set; }

        private List<ATConfigUserVO> users;

        [ChildSynchronization()]
        public List<ATConfigUserVO> Users
        {
            get
            {
                return users ?? (users = new List<ATConfigUserVO>());
            }
            set
            {
                users = value;
            }
        }

        public string UsersNames { get; set; }

        private List<ATConfigGroupVO> userGroups;
        /// <summary>
        /// List of user groups, that should see this config in territory manager.
        /// </summary>
        [ChildSynchronization()]
        public List<ATConfigGroupVO> UserGroups
        {
            get
            {
                return userGroups ??
                    (userGroups = new List<ATConfigGroupVO>());
            }
            set
            {
                userGroups = value;
            }
        }

        private List<LocalisationVO> itemsLocalisation;

        [ChildSynchronization()]
        public List<LocalisationVO> ItemsLocalisation
        {
            get
            {
                return itemsLocalisation ?? (itemsLocalisation = new List<LocalisationVO>());
            }
            set
            {
                itemsLocalisation = value;
            }
        }

        public string UserGroupsNames { get; set; }

        private List<ATConfigItemVO> items;

        /// <summary>
        /// XmlSerializer needs every concrete item type named here to write and read this
        /// polymorphic list. Each subclass is emitted under its own element name, and an item whose
        /// subclass is not listed here cannot be serialized.
        /// </summary>
        [XmlArrayItem(Type = typeof(ATConfigItemVO))]
        [XmlArrayItem(Type = typeof(CalculatedItemVO))]
        [XmlArrayItem(Type = typeof(ContractItemVO))]
        [XmlArrayItem(Type = typeof(ContractStateItemVO))]
        [XmlArrayItem(Type = typeof(ContractTypeItemVO))]
        [XmlArrayItem(Type = typeof(ExpenseDiaryItemVO))]
        [XmlArrayItem(Type = typeof(ExtendedContractItemVO))]
        [XmlArrayItem(Type = typeof(FrequencyItemVO))]
        [XmlArrayItem(Type = typeof(SalesDataItemVO))]
        [XmlArrayItem(Type = typeof(TOItemVO))]
        public List<ATConfigItemVO> Items
        {
            get
            {
                return (items == null) ? (items = new List<ATConfigItemVO>()) : items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// A plain stored number set by callers and not computed from Items; Clone copies it
        /// unchanged.
        /// </summary>
        public int ItemsCount { get; set; }

        private List<CoreData.SpecializationVO> specs;

        public List<CoreData.SpecializationVO> Specs
        {
            get
            {
                return (specs == null) ? (specs = new List<CoreData.SpecializationVO>()) : specs;
            }
            set
            {
                specs = value;
            }
        }

        public bool IncludeSpec2 { get; set; }

        public bool IncludeSpec3 { get; set; }

        [SynchronizationAttribute()]
        public string XmlData { get; set; }

        /// <summary>
        /// ID for version (period). Denotes the beginning of period of validity for this config.
        /// If no such Id is set, this should be handled as old User Configs for Search
        /// </summary>
        [SynchronizationAttribute()]
        public Guid PeriodId { get; set; }

        [SynchronizationAttribute()]
        public int? Priority { get; set; }

        [SynchronizationAttribute()]
        public bool IsReadOnly { get; set; }
        
        /// <summary>
        /// Computed from PeriodId on each read, so a config counts as a TM config exactly when a
        /// period is set. XmlIgnore keeps this derived value out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsTmConfig => PeriodId != Guid.Empty;

        //not a synchronization attribute - TM configs are copied down from larger level TM configs
        public bool IsDefault { get; set; }

        //holds, Id of the version that is previous to this version
        public Guid? OldVersionId { get; set; }

        public bool IsForTGSearchOnly { get; set; }

        /// <summary>
        /// Clone method for ATConfigVO that copies all its path, specialization and item data.
        /// </summary>
        /// <param name="pCloneId">Set to true if you want to clone Id of the configuration</param>
        /// <returns>Clean uncommited clone</returns>
        public override AtVO Clone(bool pCloneId)
        {
            // The parameterless constructor has already given the clone a new Id. That Id is
            // replaced by this one only when pCloneId is true.
            ATConfigVO clone = new ATConfigVO();

            if (pCloneId)
                clone.Id = this.Id;

            clone.Description = this.Description;

            clone.IsForPrint = this.IsForPrint;

            clone.IncludeSpec2 = this.IncludeSpec2;

            clone.IncludeSpec3 = this.IncludeSpec3;

            // Items and localisations pass pCloneId on, so with false each item gets a new key.
            // Each item's own Clone override decides its concrete type.
            foreach (ATConfigItemVO item in this.Items)
            {
                clone.Items.Add(item.Clone(pCloneId));
            }


            // Specializations, users and user groups are always cloned with true, so they keep
            // their identifiers whatever pCloneId says.
            foreach (CoreData.SpecializationVO spec in this.Specs)
            {
                clone.Specs.Add((CoreData.SpecializationVO)spec.Clone(true));
            }

            // Org units are cloned only after the clone's Id is settled, because each one receives
            // clone.Id. Moving this loop above the Id assignment would hand them the discarded
            // generated Id.
            foreach (ATConfigOrgUnitVO atConfigOU in this.OrgUnits)
            {
                clone.OrgUnits.Add(atConfigOU.Clone(pCloneId, clone.Id));
            }

            foreach (LocalisationVO localisation in this.ItemsLocalisation)
            {
                clone.ItemsLocalisation.Add((LocalisationVO)localisation.Clone(pCloneId));
            }

            // Users and groups are replaced by new lists built with LINQ instead of being added to
            // the lazily created ones. The source order is kept.
            clone.Users = this.Users.Select(u => (ATConfigUserVO)u.Clone(true)).ToList();
            clone.UserGroups = this.UserGroups.Select(u => (ATConfigGroupVO)u.Clone(true)).ToList();

            // Scalar settings, including PeriodId, Priority and OldVersionId, are copied
            // unchanged, so the clone belongs to the same period as the source.
            clone.Name = this.Name;
            clone.ShowAllExpenses = this.ShowAllExpenses;
            clone.ShowAllContracts = this.ShowAllContracts;
            clone.TargetGroupOnly = this.TargetGroupOnly;
            clone.HideEmptyRows = this.HideEmptyRows;
            clone.ColorDefiningColumnKey = this.ColorDefiningColumnKey;
            clone.Type = this.Type;
            clone.PeriodId = this.PeriodId;
            clone.Priority = this.Priority;
            clone.IsReadOnly = this.IsReadOnly;
            clone.IsDefault = this.IsDefault;
            clone.OldVersionId = this.OldVersionId;
            clone.IsForTGSearchOnly = this.IsForTGSearchOnly;
            clone.ItemsCount = this.ItemsCount;
            clone.XmlData = this.XmlData;

            return clone;
        }
    }
}
