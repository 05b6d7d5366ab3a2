/*
 * Models an extended-contract item of the territory-management configuration: an ATConfigItemVO
 * with lists of cost centers, contract types and states, a ContractItemId and the key of the
 * chosen aggregate function. Construction and cloning work as for the other TM items: a fresh item
 * gets TM defaults and a TmPrefix-plus-Guid key, and conversion from a plain item rewrites a
 * CalcPrefix key. The static mapping method narrows a list of aggregate functions to those that
 * fit a contract item's data type.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;


namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ExtendedContractItemVO : ATConfigItemVO
    {
        /// <summary>
        /// Member names double as function keys: the mapping method compares
        /// AggregateFunctionVO.Key with ToString() of a member, so Aggregates.max matches the key
        /// "max", case-sensitively.
        /// </summary>
        public enum Aggregates
        {
            avg,
            sum,
            max,
            min,
            concatenate,
            newest,
            oldest
        }
        private List<CostCenterVO> costCenters;
        private List<COTypeVO> contractTypes;
        private List<StateVO> states;
        /// <summary>
        /// Each list is created on first read, so it never reads as null even after null is
        /// assigned.
        /// </summary>
        public List<CostCenterVO> CostCenters
        {
            get
            {
                if (costCenters == null)
                {
                    costCenters = new List<CostCenterVO>();
                }
                return costCenters;
            }
            set { costCenters = value; }
        }

        public List<COTypeVO> ContractTypes
        {
            get
            {
                if (contractTypes == null)
                {
                    contractTypes = new List<COTypeVO>();
                }
                return contractTypes;
            }
            set { contractTypes = value; }
        }

        public List<StateVO> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<StateVO>();
                }
                return states;
            }
            set { states = value; }
        }

        public Guid ContractItemId { get; set; }
        public string AggregateFunctionKey { get; set; }

        /// <summary>
        /// Copies only the base scalar settings; the three lists, ContractItemId and
        /// AggregateFunctionKey start at their defaults, and Type is forced to ExtendedContract.
        /// </summary>
        public ExtendedContractItemVO(ATConfigItemVO pClonedVO)
            : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.Key = pClonedVO.Key;
            // Swaps every CalcPrefix occurrence in the key for TmPrefix; a null key is left as is.
            if (this.Key != null && this.Key.StartsWith(CalcPrefix))
            {
                this.Key = this.Key.Replace(CalcPrefix, TmPrefix);
            }
            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.ExtendedContract;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;
            this.DateFrom = pClonedVO.DateFrom;
            this.DateTo = pClonedVO.DateTo;
        }

        public ExtendedContractItemVO()
            : base()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.ExtendedContract;
            this.Key = TmPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new ExtendedContractItemVO();
            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Replaces the trailing 36-character Guid with a new one, keeping the prefix; a
                // key shorter than 36 characters makes Substring throw.
                clone.Key = this.Key.Substring(0, this.Key.Length - 36) + Guid.NewGuid().ToString();
            }

            clone.AllowEdit = this.AllowEdit;
            clone.CountExpensesForEmployees = this.CountExpensesForEmployees;
            clone.Description = this.Description;
            clone.GroupName = this.GroupName;
            clone.Hidden = this.Hidden;
            clone.HiddenFromGrid = this.HiddenFromGrid;
            clone.FixedInGrid = this.FixedInGrid;
            clone.Name = this.Name;
            clone.Origin = this.Origin;
            clone.ShortName = this.ShortName;
            clone.Type = this.Type;
            clone.Width = this.Width;
            // Entries are cloned with their ids kept, giving the copy lists independent of the
            // original.
            foreach (var costCenter in CostCenters)
            {
                clone.CostCenters.Add((CostCenterVO)costCenter.Clone(true));
            }
            foreach (var contractType in ContractTypes)
            {
                clone.ContractTypes.Add((COTypeVO)contractType.Clone(true));
            }
            foreach (var state in States)
            {
                clone.States.Add((StateVO)state.Clone(true));
            }
            clone.ContractItemId = ContractItemId;
            clone.AggregateFunctionKey = AggregateFunctionKey;
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            return clone;
        }

        /// <summary>
        /// Returns a new list in every case, so the caller can change it without altering
        /// pAggregateFunctions, though the elements are shared; the type key match is
        /// case-sensitive, and null or unknown keys take the default branch.
        /// </summary>
        public static List<AggregateFunctionVO> mapContractItemTypeKeyToAggregateFunctions(List<AggregateFunctionVO> pAggregateFunctions, string pContractItemTypeKey)
        {
            List<AggregateFunctionVO> functionList = new List<AggregateFunctionVO>();
            switch (pContractItemTypeKey)
            {
                case "integer":
                case "double":
                    {
                        // Numeric types allow every supplied function, avg and sum included.
                        functionList = new List<AggregateFunctionVO>(pAggregateFunctions);
                        break;
                    }
                case "date":
                    {
                        // Dates allow max, min, concatenate, newest and oldest; for input keys
                        // avg, max and oldest the result holds max and oldest.
                        functionList = new List<AggregateFunctionVO>(pAggregateFunctions.FindAll(vo => vo.Key == Aggregates.max.ToString() || vo.Key == Aggregates.min.ToString() || vo.Key == Aggregates.concatenate.ToString() || vo.Key == Aggregates.newest.ToString() || vo.Key == Aggregates.oldest.ToString()));
                        break;
                    }
                case "valuelist":
                case "string":
                    {
                        // Text and value lists allow only concatenate, newest and oldest, because
                        // no numeric or ordering function applies.
                        functionList = new List<AggregateFunctionVO>(pAggregateFunctions.FindAll(vo => vo.Key == Aggregates.concatenate.ToString() || vo.Key == Aggregates.newest.ToString() || vo.Key == Aggregates.oldest.ToString()));
                        break;
                    }
                default:
                    {
                        // Any other type key gets the same narrow set as strings.
                        functionList = new List<AggregateFunctionVO>(pAggregateFunctions.FindAll(vo => vo.Key == Aggregates.concatenate.ToString() || vo.Key == Aggregates.newest.ToString() || vo.Key == Aggregates.oldest.ToString()));
                        break;
                    }
            }
            return functionList;
        }
    }
}
