/*
 * Contract-type column item with its own cost center, contract type and contract state filter
 * lists and a date range, each list hiding the base member of the same name. It can be converted
 * from any other item, which moves a calculation key to the TM prefix and forces the ContractType
 * type. Clone copies it with either the same key or a fresh GUID key, and it deep-clones every
 * filter list.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ContractTypeItemVO : ATConfigItemVO
    {
        /// <summary>
        /// Created on first read; a null assigned through the setter is replaced by a new empty
        /// list on the next read. ContractTypes and ContractStates follow the same rule.
        /// </summary>
        private System.Collections.Generic.List<CostCenterVO> costCenters;
        public new System.Collections.Generic.List<CostCenterVO> CostCenters
        {
            get
            {
                return this.costCenters ??
                    (this.costCenters = new System.Collections.Generic.List<CostCenterVO>());
            }
            set
            {
                this.costCenters = value;
            }
        }

        private System.Collections.Generic.List<COTypeVO> contractTypes;
        public new System.Collections.Generic.List<COTypeVO> ContractTypes
        {
            get
            {
                return this.contractTypes ??
                    (this.contractTypes = new System.Collections.Generic.List<COTypeVO>());
            }
            set
            {
                this.contractTypes = value;
            }
        }

        private System.Collections.Generic.List<StateVO> contractStates;
        public new System.Collections.Generic.List<StateVO> ContractStates
        {
            get
            {
                return this.contractStates ??
                    (this.contractStates = new System.Collections.Generic.List<StateVO>());
            }
            set
            {
                this.contractStates = value;
            }
        }

        /// <summary>
        /// Base fields come from the base copy constructor and are then overwritten here. A key
        /// starting with CalcPrefix is rewritten to start with TmPrefix, and the derived filter
        /// lists start empty.
        /// </summary>
        public ContractTypeItemVO(ATConfigItemVO pClonedVO) : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.Key = pClonedVO.Key;
            if (this.Key != null && this.Key.StartsWith(ATConfigItemVO.CalcPrefix))
            {
                this.Key = this.Key.Replace(ATConfigItemVO.CalcPrefix, ATConfigItemVO.TmPrefix);
            }

            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.ContractType;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;
            this.DateFrom = pClonedVO.DateFrom;
            this.DateTo = pClonedVO.DateTo;
        }

        /// <summary>
        /// Defaults are TM origin, width -1, the ContractType type and a key of TmPrefix plus a new
        /// GUID.
        /// </summary>
        public ContractTypeItemVO()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.ContractType;
            this.Key = TmPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            ContractTypeItemVO clone = new ContractTypeItemVO();

            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Regenerates only the trailing 36-character GUID and keeps the prefix. A key
                // shorter than 36 characters makes Substring throw.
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
            // Filters are cloned element by element with true, so cost centers, types and states
            // keep their identifiers even when the item key is renewed.
            foreach (CostCenterVO costCenter in this.CostCenters)
            {
                clone.CostCenters.Add((CostCenterVO)costCenter.Clone(true));
            }
            foreach (COTypeVO type in this.ContractTypes)
            {
                clone.ContractTypes.Add((COTypeVO)type.Clone(true));
            }
            foreach (StateVO state in this.ContractStates)
            {
                clone.ContractStates.Add((StateVO)state.Clone(true));
            }
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;

            return clone;

        }
    }
}
