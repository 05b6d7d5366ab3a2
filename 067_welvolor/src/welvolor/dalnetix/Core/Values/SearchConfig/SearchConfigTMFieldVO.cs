/*
 * Search field that extends SearchConfigFieldVO with a field kind, Guid filter lists for types,
 * products, states, cost centers and fields, a date range, a sales data kind and an aggregate
 * function. Static helpers convert the field kind and the aggregate function to and from lowercase
 * string codes, falling back to Other in both directions. The parent-config constructor places
 * every such field in one shared group, and Clone copies all settings into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public class SearchConfigTMFieldVO : SearchConfigFieldVO
    {
        /// <summary>
        /// The match is exact and case-sensitive on the lowercase codes; null, any unmatched string
        /// and "other" itself all give Other.
        /// </summary>
        static public TM_FieldType mapStrToTMFieldType(String pKey)
        {

            switch (pKey)
            {
                case "contract":
                    return TM_FieldType.Contract;
                case "expense-diary":
                    return TM_FieldType.ExpenseDiary;
                case "sales-data":
                    return TM_FieldType.SalesData;
                case "sales-plan":
                    return TM_FieldType.SalesPlan;
                case "costate":
                    return TM_FieldType.CoState;
                case "cotype":
                    return TM_FieldType.CoType;
                case "cycleplan":
                    return TM_FieldType.CyclePlan;
                default:
                    return TM_FieldType.Other;
            }

        }


        /// <summary>
        /// Inverse of mapStrToTMFieldType: each of the seven named kinds round-trips through its
        /// code, while Other, like any value outside the enum, gives "other", which maps back to
        /// Other.
        /// </summary>
        static public String mapTMFieldTypeToStr(TM_FieldType pKey)
        {

            switch (pKey)
            {
                case TM_FieldType.Contract:
                    return "contract";
                case TM_FieldType.ExpenseDiary:
                    return "expense-diary";
                case TM_FieldType.SalesData:
                    return "sales-data";
                case TM_FieldType.SalesPlan:
                    return "sales-plan";
                case TM_FieldType.CoType:
                    return "cotype";
                case TM_FieldType.CoState:
                    return "costate";
                case TM_FieldType.CyclePlan:
                    return "cycleplan";
                default:
                    return "other";
            }


        }

        /// <summary>
        /// Same scheme for aggregate functions: exact lowercase codes, with null or anything
        /// unmatched giving Other; Average uses the code "avg".
        /// </summary>
        public static TM_AggregateFunction MapStrToAggregateFunction(String key)
        {
            switch (key)
            {
                case "sum":
                    return TM_AggregateFunction.Sum;
                case "avg":
                    return TM_AggregateFunction.Average;
                case "min":
                    return TM_AggregateFunction.Min;
                case "max":
                    return TM_AggregateFunction.Max;
                case "newest":
                    return TM_AggregateFunction.Newest;
                case "oldest":
                    return TM_AggregateFunction.Oldest;
                case "concatenate":
                    return TM_AggregateFunction.Concatenate;
                default:
                    return TM_AggregateFunction.Other;
            }
        }

        /// <summary>
        /// Inverse of MapStrToAggregateFunction, so every named function round-trips; Other and
        /// undefined values give "other".
        /// </summary>
        public static String MapAggregateFunctionToStr(TM_AggregateFunction func)
        {
            switch (func)
            {
                case TM_AggregateFunction.Sum:
                    return "sum";
                case TM_AggregateFunction.Average:
                    return "avg";
                case TM_AggregateFunction.Min:
                    return "min";
                case TM_AggregateFunction.Max:
                    return "max";

                case TM_AggregateFunction.Newest:
                    return "newest";

                case TM_AggregateFunction.Oldest:
                    return "oldest";

                case TM_AggregateFunction.Concatenate:
                    return "concatenate";

                default:
                    return "other";
            }

        }

        /// <summary>
        /// Other is not the first member, so a default TM_FieldType is Contract; this is why
        /// _fieldType is set to Other explicitly.
        /// </summary>
        public enum TM_FieldType
        {
            Contract, ExpenseDiary, SalesData, SalesPlan, Other, CoState, CoType, CyclePlan
        }
        /// <summary>
        /// SalesDataType has no initializer, so it starts as Amount, the zero value.
        /// </summary>
        public enum TM_SalesDataType
        {
            Amount, Cost,
            sales_sum
        }
        /// <summary>
        /// Other is the zero value here, so Aggregate starts as Other without an initializer.
        /// </summary>
        public enum TM_AggregateFunction
        {
            Other, Sum, Average, Min, Max, Newest, Oldest, Concatenate
        }

        
        /// <summary>
        /// The Guid lists start empty rather than null, so Clone can call GetRange on them;
        /// FieldIds is the exception and is only created by the parent-config constructor.
        /// </summary>
        private TM_FieldType _fieldType = TM_FieldType.Other;
        private List<Guid> _typeIds = new List<Guid>();
        /// <summary>
        /// Both dates start at DateTime.MinValue until set.
        /// </summary>
        private DateTime _dateFrom = DateTime.MinValue;
        private DateTime _dateTo = DateTime.MinValue;
        private List<Guid> _costCenterList = new List<Guid>();
        private List<Guid> _productIds = new List<Guid>();
        private List<Guid> _stateIds = new List<Guid>();

        /// <summary>
        /// Assumes pParentConfig and its Groups list are non-null. Every field built this way joins
        /// the one group captioned GROUP_CAPTION: the first call adds that group to the parent, and
        /// later calls find and reuse it. If several groups carry the caption, the first match
        /// wins.
        /// </summary>
        public SearchConfigTMFieldVO(SearchConfigVO pParentConfig)
            :
            base(pParentConfig)
        {
            FieldIds = new List<Guid>();
            Group = pParentConfig.Groups.Where(g => g.Caption == GROUP_CAPTION).FirstOrDefault();
            if (Group == null)
            {
                Group = new SearchConfigGroupVO() { Caption = GROUP_CAPTION };
                pParentConfig.Groups.Add(Group);
            }
        }
        /// <summary>
        /// Leaves FieldIds null and Group unset; Clone uses this constructor and then assigns
        /// FieldIds itself.
        /// </summary>
        public SearchConfigTMFieldVO()
        {
        }

		public TM_FieldType FieldType
		{
			get { return _fieldType; }
			set { _fieldType = value; }
		}
		public List<Guid> TypeIds
		{
			get { return _typeIds; }
			set { _typeIds = value; }
		}
		
		public DateTime DateFrom
		{
			get { return _dateFrom; }
			set { _dateFrom = value; }
		}
		public DateTime DateTo
		{
			get { return _dateTo; }
			set { _dateTo = value; }
		}
		public Boolean ExpensesFromAllEmployeOfInstitution
		{
			get;
			set;
		}
		public List<Guid> CostCenterList
		{
			get { return _costCenterList; }
			set { _costCenterList = value; }
		}

		public TM_SalesDataType SalesDataType
		{
			get;
			set;
		}
		public List<Guid> ProductIds
		{
			get { return _productIds; }
			set { _productIds = value; }
		}
		public List<Guid> StateIds
		{
			get { return _stateIds; }
			set { _stateIds = value; }
		}
		public List<Guid> FieldIds
		{
			get;
			set;
		}
		public TM_AggregateFunction Aggregate
		{
			get;
			set;
		}




		/// <summary>
		/// Caption used to find or create this field's group in the parent config; if it is
		/// changed, groups created under the old caption are no longer found by the constructor.
		/// </summary>
		private const String GROUP_CAPTION = "Teritory Management";




        #region ICloneable Members
        /// <summary>
        /// Lists are copied with GetRange so the clone can be edited without touching this object.
        /// ExpensesFromAllEmployeOfInstitution, CostCenterList and Aggregate are copied as well.
        /// FieldIds must not be null here or GetRange throws.
        /// </summary>
        public override object Clone()
        {
            SearchConfigTMFieldVO clone = new SearchConfigTMFieldVO();
            // The base class's Clone receives the new instance before the settings specific to
            // this type are copied.
            base.Clone(clone);
            clone.FieldType = this.FieldType;
            clone.TypeIds = this.TypeIds.GetRange(0, this.TypeIds.Count);
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            clone.SalesDataType = this.SalesDataType;
            clone.ProductIds = this.ProductIds.GetRange(0, this.ProductIds.Count);
            clone.StateIds = this.StateIds.GetRange(0, this.StateIds.Count);
            clone.FieldIds = this.FieldIds.GetRange(0, this.FieldIds.Count);
            clone.ExpensesFromAllEmployeOfInstitution = this.ExpensesFromAllEmployeOfInstitution;
            clone.CostCenterList = this.CostCenterList.GetRange(0, this.CostCenterList.Count);
            clone.Aggregate = this.Aggregate;
            return clone;
        }
        #endregion
    }
}
