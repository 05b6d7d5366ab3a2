/*
 * Describes one configurable item with its key, labels, origin, type, layout flags, date range,
 * grid filters and localisations. The nested types supply the filter model: a GridColumnFilter
 * owns a list of ColumnFilterCondition entries. Both implement ICloneable by calling their own
 * copy constructors, so cloning an item copies its filters and their conditions as new objects.
 * The Filters, Localisations and Conditions lists are created on first read, so callers can add to
 * them without null checks. Copies come either from the copy constructor or from Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ATConfigItemVO
    {
        /// <summary>
        /// String constants exposed to callers. Of these, only TerritoryManagement is used inside
        /// this class, as the default GroupName for TM items.
        /// </summary>
        public const String DfPrefix = "DF_";
        public const String TmPrefix = "TM_";
        public const String CalcPrefix = "CALC_";
        public const String TerritoryManagement = "Territory Management";
        public const String DistributorPrefix = "DC_";
        public const String CyclePlanItemPrefix = "CPI_";

        #region Variables
        /// <summary>
        /// Backing store for Filters; stays null until Filters is first read.
        /// </summary>
        private List<GridColumnFilter> filters;
        #endregion //Variables

        #region Constructors
        /// <summary>
        /// Width -1 is the starting value here and in the origin constructor; only the copy
        /// constructor takes a width from elsewhere.
        /// </summary>
        public ATConfigItemVO()
        {
            this.Width = -1;
        }

        /// <summary>
        /// For ItemOrigin.TM the group defaults to the TerritoryManagement text; every other origin
        /// leaves GroupName null.
        /// </summary>
        public ATConfigItemVO(ItemOrigin pOrigin)
        {
            this.Origin = pOrigin;
            if (pOrigin == ItemOrigin.TM)
            {
                this.GroupName = ATConfigItemVO.TerritoryManagement;
            }
            this.Width = -1;
        }

        /// <summary>
        /// Throws ArgumentNullException on null. Filters are deep-copied through
        /// GridColumnFilter.Clone, so editing a filter or its conditions on the copy leaves the
        /// source unchanged. The copy's own filter list is created by the Filters getter on the
        /// first Add.
        /// </summary>
        public ATConfigItemVO(ATConfigItemVO item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.AllowEdit = item.AllowEdit;
            this.CountExpensesForEmployees = item.CountExpensesForEmployees;
            this.Description = item.Description;
            this.GroupName = item.GroupName;
            this.Hidden = item.Hidden;
            this.FixedInGrid = item.FixedInGrid;
            this.HiddenFromGrid = item.HiddenFromGrid;
            this.Name = item.Name;
            this.Key = item.Key;
            this.Origin = item.Origin;
            this.ShortName = item.ShortName;
            this.Type = item.Type;
            this.Width = item.Width;
            this.DateFrom = item.DateFrom;
            this.DateTo = item.DateTo;
            this.ShowInWinClient = item.ShowInWinClient;
            this.GroupByIndex = item.GroupByIndex;
            this.GroupByIndexIsEmpty = item.GroupByIndexIsEmpty;
            this.ColumnPositionIndex = item.ColumnPositionIndex;

            // Reading item.Filters creates an empty list on the source when it had none. In that
            // case the loop runs zero times rather than failing on null.
            foreach (GridColumnFilter filter in item.Filters)
            {
                this.Filters.Add((GridColumnFilter)filter.Clone());
            }
        }
        #endregion //Constructors

        #region Properties

        public String Key { get; set; }
        public String Name { get; set; }
        public String GroupName { get; set; }
        public String GroupKey { get; set; }
        public String ShortName { get; set; }
        public String Description { get; set; }
        public ItemType Type { get; set; }
        public ItemOrigin Origin { get; set; }
        public Boolean Hidden { get; set; }
        public Boolean HiddenFromGrid { get; set; }
        public Boolean FixedInGrid { get; set; }
        public Boolean CountExpensesForEmployees { get; set; }
        public Boolean AllowEdit { get; set; }
        public String EditCondition { get; set; }
        public Int32 Width { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Boolean ShowInWinClient { get; set; }
        public Int32? GroupByIndex { get; set; }
        public Boolean GroupByIndexIsEmpty { get; set; }
        public Int32? ColumnPositionIndex { get; set; }
        /// <summary>
        /// Setting null is allowed; the next read replaces it with a new empty list, so the getter
        /// never returns null.
        /// </summary>
        public List<GridColumnFilter> Filters
        {
            get
            {
                if (this.filters == null)
                {
                    this.filters = new List<GridColumnFilter>();
                }
                return this.filters;
            }
            set
            {
                this.filters = value;
            }
        }

        /// <summary>
        /// Public field behind Localisations, starting as an empty list. A null assigned here or
        /// through the property is replaced by the getter on its next read.
        /// </summary>
        public List<LocalisationVO> localisations = new List<LocalisationVO>();

        public List<LocalisationVO> Localisations
        {
            get
            {
                if (this.localisations == null)
                {
                    this.localisations = new List<LocalisationVO>();
                }
                return this.localisations;
            }
            set
            {
                this.localisations = value;
            }
        }

        #endregion //Properties

        #region Methods
        /// <summary>
        /// Copies the scalar fields and gives the copy new filter objects plus whatever each
        /// LocalisationVO.Clone returns. pCloneKey only reaches the localisations; this item's own
        /// Key is copied either way. The method is virtual, so derived item types can return their
        /// own copies.
        /// </summary>
        public virtual ATConfigItemVO Clone(Boolean pCloneKey)
        {
            ATConfigItemVO retVal = new ATConfigItemVO();
            retVal.AllowEdit = this.AllowEdit;
            retVal.CountExpensesForEmployees = this.CountExpensesForEmployees;
            retVal.Description = this.Description;
            retVal.GroupName = this.GroupName;
            retVal.GroupKey = this.GroupKey;
            retVal.Hidden = this.Hidden;
            retVal.HiddenFromGrid = this.HiddenFromGrid;
            retVal.FixedInGrid = this.FixedInGrid;
            retVal.Name = this.Name;
            retVal.Key = this.Key;
            retVal.Origin = this.Origin;
            retVal.ShortName = this.ShortName;
            retVal.Type = this.Type;
            retVal.Width = this.Width;
            retVal.DateFrom = this.DateFrom;
            retVal.DateTo = this.DateTo;
            retVal.ShowInWinClient = this.ShowInWinClient;
            retVal.GroupByIndex = this.GroupByIndex;
            retVal.GroupByIndexIsEmpty = this.GroupByIndexIsEmpty;
            retVal.ColumnPositionIndex = this.ColumnPositionIndex;
            retVal.EditCondition = this.EditCondition;

            // Each filter is cloned rather than added as is, so the two items never share a
            // filter's condition list.
            foreach (GridColumnFilter filter in this.Filters)
            {
                retVal.Filters.Add((GridColumnFilter)filter.Clone());
            }
            // Each localisation is cloned with the same pCloneKey and cast back to LocalisationVO.
            // For a source with two localisations, the copy's list gets the two results in the
            // same order.
            foreach (LocalisationVO loc in this.Localisations)
            {
                retVal.Localisations.Add((LocalisationVO)loc.Clone(pCloneKey));
            }
            return retVal;
        }
        #endregion //Methods



        #region Nested classes

        public enum CalcValueType
        {
            Integer,
            String,
            Datetime,
            Money,
            Double
        }

        /// <summary>
        /// One comparison inside a grid column filter: a column key, a value held as text, the name
        /// of that value's type and an operator. All four are plain strings stored without checks.
        /// Clone goes through the copy constructor, which copies the four strings and throws
        /// ArgumentNullException for a null source.
        /// </summary>
        public class ColumnFilterCondition : ICloneable
        {
            #region Construction

            public ColumnFilterCondition()
            {
            }
            public ColumnFilterCondition(String compareKey, String compareValue, String compareValueType, String @operator)
            {
                ColumnKey = compareKey;
                CompareValue = compareValue;
                CompareValueType = compareValueType;
                Operator = @operator;
            }
            public ColumnFilterCondition(ColumnFilterCondition condition)
            {
                if (condition == null)
                {
                    throw new ArgumentNullException("condition");
                }

                ColumnKey = condition.ColumnKey;
                CompareValue = condition.CompareValue;
                CompareValueType = condition.CompareValueType;
                Operator = condition.Operator;
            }
            #endregion // Construction

            #region Public functions

            public String ColumnKey
            {
                get;
                set;
            }

            public String CompareValue
            {
                get;
                set;
            }

            public String CompareValueType
            {
                get;
                set;
            }

            public String Operator
            {
                get;
                set;
            }
            #endregion // Public functions

            #region ICloneable Members

            public object Clone()
            {
                return new ColumnFilterCondition(this);
            }

            #endregion
        }

        /// <summary>
        /// A filter on one grid column: a column key, a logical operator as text, a key and its
        /// list of conditions. Clone returns a new filter whose condition list holds fresh copies
        /// of each condition.
        /// </summary>
        public class GridColumnFilter : ICloneable
        {
            /// <summary>
            /// Backing store for Conditions; the value constructors leave it null until Conditions
            /// is read.
            /// </summary>
            private List<ColumnFilterCondition> conditions;
            #region Construction

            public GridColumnFilter()
            {
            }
            public GridColumnFilter(String columnKey, String logicalOperator, String key)
            {
                ColumnKey = columnKey;
                LogicalOperator = logicalOperator;
                Key = key;
            }
            public GridColumnFilter(GridColumnFilter filter)
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filter");
                }
                ColumnKey = filter.ColumnKey;
                LogicalOperator = filter.LogicalOperator;
                Key = filter.Key;
                // Reading filter.Conditions gives an empty list when the source has none, so the
                // copy always ends with a non-null list. Each condition is cloned, so a source
                // with three conditions gives the copy three new ColumnFilterCondition objects
                // with the same strings.
                this.conditions = (from cnd in filter.Conditions select (ColumnFilterCondition)cnd.Clone()).ToList<ColumnFilterCondition>();
            }
            #endregion // Construction

            #region Public functions

            public String ColumnKey
            {
                get;
                set;
            }


            public String LogicalOperator
            {
                get;
                set;
            }

            public String Key
            {
                get;
                set;
            }

            /// <summary>
            /// Same lazy pattern as Filters: a null assignment is replaced by a new empty list on
            /// the next read.
            /// </summary>
            public List<ColumnFilterCondition> Conditions 
            {
                get
                {
                    if (this.conditions == null)
                    {
                        this.conditions = new List<ColumnFilterCondition>();
                    }
                    return this.conditions;
                }
                set
                {
                    this.conditions = value;
                }
            }
            #endregion // Public functions

            #region ICloneable Members

            public object Clone()
            {
                return new GridColumnFilter(this);
            }
            #endregion
        }

        /// <summary>
        /// Where an item's data comes from. TM is the one value the origin constructor treats
        /// specially, by setting the group name.
        /// </summary>
        public enum ItemOrigin
        {
            Field,
            Profile,
            ClientInfo,
            TM,
            DistributorCode,
            CyclePlan
        }

        /// <summary>
        /// XmlType gives this enum the XML type name TMItemType when it is handled by
        /// XmlSerializer.
        /// </summary>
        [XmlType("TMItemType")]
        public enum ItemType
        {
            /// <summary>
            /// None is the enum's default value, so an item whose Type was never set reads as None.
            /// </summary>
            None,
            Calculated,
            ExpenseDiary,
            Contract,
            ExtendedContract,
            ContractType,
            ContractState,
            SalesData,
            Distributor,
            CyclePlan,
            Frequency,
            TransferOrder
        }
        #endregion //Nested classes
    }
}
