/*
 * Search configuration identified by a ConfigKey. It holds a caption, description and language,
 * fields arranged in groups, many filter lists and flags, an optional Period that sets the
 * validity range, and the org unit, user and user group links that IsShared checks. Clone()
 * creates a new instance and fills it through Clone(BaseVO), which clones the groups and rebuilds
 * Fields from them but shares most other references. The static mappers translate between
 * ConfigKey and string codes, and IsVisualSubset compares the visible fields of two configs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using welvolor.dalnetix.Core.Values.Finance.Contract;
namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public class SearchConfigVO : BaseVO, ICloneable 
    {
        #region ICloneable Members

        /// <summary>
        /// Copies this config's settings into o, which must be a SearchConfigVO; a null or any
        /// other type throws ArgumentNullException before anything is copied. Members handled by
        /// BaseVO are copied first, through base.Clone.
        /// </summary>
        public override void Clone(BaseVO o)
        {
            SearchConfigVO clone = o as SearchConfigVO;
            if (clone == null)
                throw new ArgumentNullException("o", "Clonned object is null or not supported type");
            base.Clone(o);

            // IsDefault, IsReadOnly, OldVersionId, Distributors, Relations, CoFieldsParent,
            // OrgUnits, Users and UserGroups are not assigned in this method.
            clone.IsForTGSearchOnly = this.IsForTGSearchOnly;
            clone.Caption = this.Caption;
            clone.CfgKey = this.CfgKey;
            // The Lists, ArrayLists, the XmlDocument in Data and the G2NTypes dictionary are
            // copied by reference, so changing their contents through the clone also changes this
            // config.
            clone.CoFields = this.CoFields;
            clone.CoStates = this.CoStates;
            clone.ActivityStates = this.ActivityStates;
            clone.CostCenters = this.CostCenters;
            clone.HistoricalCostCenters = this.HistoricalCostCenters;
            clone.ColumnDefiningRowColor = this.ColumnDefiningRowColor;
            // The ConfigValidFrom and ConfigValidTo setters discard their value; the clone's range
            // comes from Period, which is copied below.
            clone.ConfigValidFrom = this.ConfigValidFrom;
            clone.ConfigValidTo = this.ConfigValidTo;
            clone.Data = this.Data;
            // When DefaultFieldKeys is null, the clone keeps its own list, which is empty for a
            // new instance; otherwise it gets a separate list holding the same keys.
            if (this.DefaultFieldKeys != null)
                clone.DefaultFieldKeys = this.DefaultFieldKeys.ToList();
            clone.Description = this.Description;
            clone.DisplayLayout = this.DisplayLayout;
            clone.DynFldGroups = this.DynFldGroups;
            // Each group is replaced by the result of its own Clone; Groups must not be null, or
            // Select throws.
            clone.Groups = this.Groups.Select(g => (SearchConfigGroupVO)g.Clone()).ToList();
            // Fields is rebuilt from the cloned groups, so the clone's Fields holds exactly the
            // fields its groups hold, in group order.
            clone.Fields = clone.Groups.SelectMany(g => g.Fields).ToList();
            clone.Language = this.Language;
            clone.NoEmptyRows = this.NoEmptyRows;
            clone.Period = this.Period;
            clone.Priority = this.Priority;
            clone.ShowAllContracts = this.ShowAllContracts;
            clone.ShowAllExpenses = this.ShowAllExpenses;
            clone.ShowRep = this.ShowRep;
            clone.TargetGroup = this.TargetGroup;
            clone.TOStates = this.TOStates;
            clone.G2NTypes = this.G2NTypes;
            clone.TargetGroupOnly = this.TargetGroupOnly;
            clone.Type = this.Type;
            clone.VersionForPrint = this.VersionForPrint;
            clone.ProductProfiles = this.ProductProfiles;
            clone.G2NStates = this.G2NStates;
            clone.G2NProfiles = this.G2NProfiles;
            clone.ProductGroupTypesHistorical = this.ProductGroupTypesHistorical;
            clone.IncludeCyclePlan = this.IncludeCyclePlan;
            clone.PivotTableConfiguration = this.PivotTableConfiguration;
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// ICloneable entry point: a fresh instance starts with the constructor defaults and then
        /// receives this config's values.
        /// </summary>
        public object Clone()
        {
            SearchConfigVO clone = new SearchConfigVO();
            Clone(clone);
            return clone;
        }

        #endregion

        /// <summary>
        /// Returns true when both configs share a CfgKey and every field here that is neither
        /// Hidden nor HiddenFromGrid has a field with the same Key in superset that is also shown.
        /// For example, visible A and B against a superset showing A, B and C gives true, but if
        /// the superset hides B it gives false. Hidden fields here are ignored, and with no visible
        /// fields the result is true.
        /// </summary>
        public bool IsVisualSubset(SearchConfigVO superset)
        {
            if (superset == null)
                throw new ArgumentNullException("superset");
            if (CfgKey != superset.CfgKey)
                return false;
            foreach (SearchConfigFieldVO field in Fields.Where(f => !f.HiddenFromGrid && !f.Hidden))
            {
                // If superset holds several fields with this Key, only the first one is checked.
                SearchConfigFieldVO supersetField = superset.Fields.FirstOrDefault(f => f.Key == field.Key);
                if (supersetField == null)
                    return false;
                if (supersetField.Hidden || supersetField.HiddenFromGrid)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// String codes for twelve ConfigKey values; mapStrToConfigKey matches the first six
        /// declared here as prefixes and the rest only exactly.
        /// </summary>
        const string CFG_INST = "CFG_INSTIT";
        const string CFG_PERSON = "CFG_PERSON";
        const string CFG_CON = "CFG_CONTRACT";
        const string CFG_PLANNER = "CFG_PLANNER";
        const string CFG_HP_PLANNER = "CFG_HP_PLANNER";
        const string CFG_CON_ACTREP = "CFG_CONTRACT_ACTREP";
        const string CFG_TO = "CFG_TRANSFERORDERS";
        const string CFG_SD = "CFG_SALESDATA";
        const string CFG_G2N = "CFG_GROSSTONET";
        const string CFG_ISSUES = "CFG_ISSUES";
        const string CFG_PRODUCTPRICES = "CFG_PRODUCTPRICES";
        const string CFG_WAREHOUSE = "CFG_WAREHOUSE";
        /// <summary>
        /// This field represent the inproperty to the current object.
        /// This field will be used to easily determine for which current object the current search 
        /// config is applicable.
        /// </summary>
        public enum ConfigKey { Person, Institution, Contract, Planner, ContractOnActReport, TransferOrder, Unknown, SalesData, PlannerHomePage, GrossToNet, Issues, ProductPrices, Warehouse,
        /// <summary>
        /// From here on no key has a string code: mapConfigKeyToStr returns "CFG_UNKNOWN" for them,
        /// and mapStrToConfigKey never returns them.
        /// </summary>
        cfgKeyCyclePlan,
        cfgKeyInstutitionsAndPersonsTogether,
        cfgKeyProducts,
        cfgKeyReport,
        cfgKeySSDataAnalitic,
        cfgKeyUser,
        TERRITORIES,
        CONTRACTS_2,
        CONTRACTS_TYPES,
        CONTRACTS_STATES,
        EXPENSES,
        EXPENSES_2,
        EXPENSES_3,
        InstitutionTenderSearchConfigs, InstitutionSalesSearchConfigs, InstitutionAutomotiveSearchConfigs, ContractAutomotiveSearchConfigs,
        InstitutionCreditSearchConfigs, InstitutionPowerOfAttorneySearchConfigs, InstitutionEmployeeSearchConfigs,
        Debt, DebtOb, Finance, Task, Cron, Chron, Image, Subscription, BillingMonitor,
        SalesProductsConfig, MainSearchInstitution, MainSearchPerson, Reports2Grids, ActivityList,
        HOUSEHOLD, SALELIST, SALELISTEX, VISIT_REPORT_ADVANCED_SEARCH, ACTIVITY_DETAILS, STOCK_LIST,
        G2N_DISCOUNT_FILTER, DRAMEREX_BASE, ACTIVITY_LIST_INSTITUTION, INSTITUTION_SALE_TOP5_BY_DST, HOUSEHOLD_SALE_TOP5_BY_DST,
        RecommendedDoctors, ConfigForRelations, CatchmentPharmacyPersons, CatchmentPharmacyInstitutions, CatchmentPharmacyCooperativePersons,
            InstForSalesData_ConfigKey };

        /// <summary>
        /// Unknown and every key without a constant, such as Reports2Grids, map to "CFG_UNKNOWN",
        /// which mapStrToConfigKey turns back into Unknown, so those keys do not survive a round
        /// trip.
        /// </summary>
        static public String mapConfigKeyToStr(ConfigKey pKey)
        {
            switch (pKey)
            {
                case ConfigKey.Institution:
                    return CFG_INST;
                case ConfigKey.Person:
                    return CFG_PERSON;
                case ConfigKey.Contract:
                    return CFG_CON;
                case ConfigKey.Planner:
                    return CFG_PLANNER;
                case ConfigKey.ContractOnActReport:
                    return CFG_CON_ACTREP;
                case ConfigKey.TransferOrder:
                    return CFG_TO;
                case ConfigKey.SalesData:
                    return CFG_SD;
                case ConfigKey.PlannerHomePage:
                    return CFG_HP_PLANNER;
                case ConfigKey.GrossToNet:
                    return CFG_G2N;
                case ConfigKey.Issues:
                    return CFG_ISSUES;
                case ConfigKey.ProductPrices:
                    return CFG_PRODUCTPRICES;
                case ConfigKey.Warehouse:
                    return CFG_WAREHOUSE;
                default:
                    return "CFG_UNKNOWN";
            }
        }

        /// <summary>
        /// A null key throws NullReferenceException, because StartsWith is called on it. Prefix
        /// codes accept suffixes, so "CFG_PERSON_2" gives Person. The remaining codes must match
        /// exactly, and anything else gives Unknown.
        /// </summary>
        static public ConfigKey mapStrToConfigKey(String pKey)
        {
            if (pKey.StartsWith(CFG_INST))
                return ConfigKey.Institution;
            if (pKey.StartsWith(CFG_PERSON))
                return ConfigKey.Person;
            // This check must stay before the CFG_CONTRACT check, because "CFG_CONTRACT_ACTREP"
            // also starts with "CFG_CONTRACT" and would otherwise map to Contract.
            if (pKey.StartsWith(CFG_CON_ACTREP))
                return ConfigKey.ContractOnActReport;
            if (pKey.StartsWith(CFG_CON))
                return ConfigKey.Contract;
            if (pKey.StartsWith(CFG_PLANNER))
                return ConfigKey.Planner;
            if (pKey.StartsWith(CFG_HP_PLANNER))
                return ConfigKey.PlannerHomePage;
            switch (pKey)
            {
                case CFG_TO:
                    return ConfigKey.TransferOrder;
                case CFG_SD:
                    return ConfigKey.SalesData;
                case CFG_G2N:
                    return ConfigKey.GrossToNet;
                case CFG_ISSUES:
                    return ConfigKey.Issues;
                case CFG_PRODUCTPRICES:
                    return ConfigKey.ProductPrices;
                case CFG_WAREHOUSE:
                    return ConfigKey.Warehouse;
                default:
                    return ConfigKey.Unknown;
            }
        }

        private String _caption = "";
        private String _descr = "";

        /// <summary>
        /// The explicit Unknown start is needed because Person, not Unknown, is the enum's zero
        /// value.
        /// </summary>
        private ConfigKey _cfgKey = ConfigKey.Unknown;
        private bool _isDefault = false;
        private List<SearchConfigFieldVO> _fields = new List<SearchConfigFieldVO>();
        private List<SearchConfigGroupVO> _groups = new List<SearchConfigGroupVO>();
        private SearchConfigTypeVO _type;
        private String _lang = "en";
        private List<DynFldGroupVO> _dynFldGroups = new List<DynFldGroupVO>();
        private List<string> _defaultFieldKeys = new List<string>();

        private bool _versionForPrint = false;

        /// <summary>
        /// 'true' if expenses from all employees of institution should be displayed.
        /// </summary>
        private bool _showAllExpenses = false;
        private bool _noEmptyRows = false;
        private XmlDocument _data;
        private Guid _oldVersionId = Guid.Empty;
        private PeriodVO _period;
        private string _columnDefiningRowColor = String.Empty;

        private List<CoFieldVO> _coFields = new List<CoFieldVO>();

        /// <summary>
        /// Unlike CoFields, this starts null until it is assigned.
        /// </summary>
        private List<CoFieldVO> _coFieldsParent;

        /// <summary>
        /// Every other constructor chains here, so OrgUnits, Users and UserGroups always start as
        /// empty lists, which IsShared relies on.
        /// </summary>
        public SearchConfigVO()
        {
            this.OrgUnits = new List<SearchConfigOrgUnitVO>();
            this.Users = new List<SearchConfigUserVO>();
            this.UserGroups = new List<SearchConfigUserGroupVO>();
        }

        public override String SyncName
        {
            get
            {
                return "SearchConfig";
            }
        }

        public SearchConfigVO(ConfigKey pCfgKey)
            : this()
        {
            CfgKey = pCfgKey;
        }
        

        /// <summary>
        /// DynFldGroups takes the caller's list itself, replacing the empty default; passing null
        /// leaves it null.
        /// </summary>
        public SearchConfigVO(ConfigKey pCfgKey, List<DynFldGroupVO> pDynFldGroups)
            : this()
        {
            CfgKey = pCfgKey;
            DynFldGroups = pDynFldGroups;
        }

        public SearchConfigVO(Guid pId) : this()
        {
            Id = pId;
        }

        public String Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        public String Description
        {
            get { return _descr; }
            set { _descr = value; }
        }
        public int Priority { get; set; }

		public ConfigKey CfgKey
		{
			get { return _cfgKey; }
			set { _cfgKey = value; }
		}
		public List<SearchConfigFieldVO> Fields
		{
			get { return _fields; }
			set { _fields = value; }
		}
        public List<SearchConfigGroupVO> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }
        public String Language
        {
            get { return _lang; }
            set  {   _lang = value; }
        }
		public List<DynFldGroupVO> DynFldGroups
		{
			get { return _dynFldGroups; }
			set { _dynFldGroups = value; }
		}

        public List<CoFieldVO> CoFields
        {
            get { return _coFields; }
            set { _coFields = value; }
        }

        public List<CoFieldVO> CoFieldsParent
        {
            get { return _coFieldsParent; }
            set { _coFieldsParent = value; }
        }
        public ArrayList CoStates
        {
            get;
            set;
        }

        public ArrayList ActivityStates { get; set; }



        public ArrayList ProductProfiles
        {
            get;
            set;
        }

        public ArrayList G2NProfiles
        {
            get;
            set;
        }

        public Boolean IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }
		public Boolean IsReadOnly
		{
			get;
			set;
		}
		public List<String> DefaultFieldKeys
		{
			get { return _defaultFieldKeys; }
			set { _defaultFieldKeys = value; }
		}

		public Boolean ShowAllExpenses
		{
			get { return _showAllExpenses; }
			set { _showAllExpenses = value; }
		}
		public Boolean NoEmptyRows
		{
			get { return _noEmptyRows; }
			set { _noEmptyRows = value; }
		}
		public Boolean VersionForPrint
		{
			get { return _versionForPrint; }
			set { _versionForPrint = value; }
		}

        public List<DistributorVO> Distributors { get; set; }

		/// <summary>
		/// Without a Period the range is open, with MinValue here and MaxValue for ConfigValidTo;
		/// both setters ignore the value they are given.
		/// </summary>
		public DateTime ConfigValidFrom
		{
			get { return Period == null ? DateTime.MinValue : Period.DateFrom; }
			set {}
		}
		public DateTime ConfigValidTo
		{
			get { return Period == null ? DateTime.MaxValue : Period.DateTo; }
			set { }
		}
		public SearchConfigTypeVO Type
		{
			get { return _type; }
			set { _type = value; }
		}
        public XmlDocument Data
        {
            get { return _data; }
            set { _data = value; }
        }
        public Guid OldVersionId
        {
            get { return _oldVersionId; }
            set { _oldVersionId = value; }
        }
        public PeriodVO Period
        {
            get { return _period; }
            set { _period = value; }
        }

        /// <summary>
        /// 'True' if all institution contracts
        /// </summary>
        public Boolean ShowAllContracts { get; set; }

        /// <summary>
        /// ShowRep, Relations, TargetGroup and IsShared carry XmlIgnore, so XmlSerializer leaves
        /// them out.
        /// </summary>
        [XmlIgnore]
        public Boolean ShowRep { get; set; }

        /// <summary>
        /// 'True' if only Target Group should be displayed.
        /// </summary>
        public Boolean TargetGroupOnly { get; set; }

        public String ColumnDefiningRowColor
        {
            get { return _columnDefiningRowColor; }
            set { _columnDefiningRowColor = value; }
        }

        /// <summary>
        /// 'True' if configuration is for TGMapSearch page.
        /// </summary>
        public Boolean IsForTGSearchOnly { get; set; }

        public List<SearchConfigOrgUnitVO> OrgUnits { get; set; }
        public List<SearchConfigUserVO> Users { get; set; }
        public List<SearchConfigUserGroupVO> UserGroups { get; set; }

        [XmlIgnore]
        public List<IValueObject> Relations { get; set; }

        [XmlIgnore]
        public DynFldItemVO TargetGroup { get; set; }

        public String DisplayLayout { get; set; }

        public ArrayList TOStates { get; set; }

        public Dictionary<TypeVO, int> G2NTypes { get; set; }

        public ArrayList G2NStates { get; set; }

        public ArrayList CostCenters { get; set; }

        public ArrayList HistoricalCostCenters { get; set; }

        public string PivotTableConfiguration { get; set; }

        public List<ProductGroupTypeVO> ProductGroupTypesHistorical { get; set; }

        /// <summary>
        /// True when the config has any user group, any org unit, or more than one user; one user
        /// alone gives false, and two users give true. Throws if any of the three lists has been
        /// set to null.
        /// </summary>
        [XmlIgnore]
        public bool IsShared
        {
            get { 
                return UserGroups.Any() || 
                    OrgUnits.Any() ||
                    Users.Count > 1; 
            }
        }

        public Boolean IncludeCyclePlan { get; set; }
    }


}
