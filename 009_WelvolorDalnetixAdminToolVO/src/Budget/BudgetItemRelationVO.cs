using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    /// <summary>
    /// Relation between budget and budget item
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BudgetItemRelationVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public BudgetItemRelationVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BudgetItemRelationVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Unique ID of the budget.
        /// </summary>
        [SynchronizationAttribute]
        public Guid BudgetId { get; set; }

        /// <summary>
        /// Id of budget item. This ID is in fact the same as BudgetItem.Id.
        /// </summary>
        [SynchronizationAttribute]
        public Guid BudgetItemId
        {
            // This property is read only and is taken from the child item, so it is always the
            // item's own Id. It is empty when there is no item.
            get
            {
                if (BudgetItem != null) { return BudgetItem.Id; }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Budget item
        /// </summary>
        [ChildSynchronizationAttribute]
        public BudgetItemVO BudgetItem { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public BudgetItemRelationVO Clone(bool pCloneId, Guid pBudgetId)
        {
            BudgetItemRelationVO clone = new BudgetItemRelationVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            clone.BudgetId = pBudgetId;
            // A null BudgetItem stays null. When pCloneId is false, the item gets a new Id, and
            // BudgetItemId follows it.
            clone.BudgetItem = this.BudgetItem != null ? (BudgetItemVO)this.BudgetItem.Clone(pCloneId) : null;
            return clone;
        }

        /// <summary>
        /// Expense type
        /// </summary>
        public Guid ExpenseTypeId
        {
            // With no item, reads give empty values and writes are silently dropped. All the
            // pass-through properties below work the same way.
            get
            {
                if (BudgetItem != null) { return BudgetItem.ExpenseTypeId; }
                return Guid.Empty;
            }
            set
            {
                if (BudgetItem != null)
                {
                    BudgetItem.ExpenseTypeId = value;
                }
            }
        }

        /// <summary>
        /// Payment type
        /// </summary>
        public Guid PaymentTypeId
        {
            get
            {
                if (BudgetItem != null) { return this.BudgetItem.PaymentTypeId; }
                return Guid.Empty;
            }
            set
            {
                if (BudgetItem != null)
                {
                    BudgetItem.PaymentTypeId = value;
                }
            }
        }

        /// <summary>
        /// Costcenter
        /// </summary>
        public Guid CostCenterId
        {
            get
            {
                if (BudgetItem != null) { return BudgetItem.CostCenterId; }
                return Guid.Empty;
            }
            set
            {
                if (BudgetItem != null)
                {
                    BudgetItem.CostCenterId = value;
                }
            }
        }

        /// <summary>
        /// Costcenter name
        /// </summary>
        public string CostCenterName
        {
            get
            {
                if (BudgetItem != null) { return BudgetItem.CostCenterName; }
                return string.Empty;
            }
            // CostCenterName is stored only on the item and is not synchronised.
            set
            {
                if (BudgetItem != null)
                {
                    BudgetItem.CostCenterName = value;
                }
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public Guid? DescriptionId
        {
            get
            {
                if (BudgetItem != null) { return this.BudgetItem.DescriptionId; }
                return null;
            }
            set
            {
                if (BudgetItem != null)
                {
                    BudgetItem.DescriptionId = value;
                }
            }
        }

        /// <summary>
        /// Necessary for Excel, as there is two cost centers in BudgetItemVO
        /// </summary>
        public Guid CostCenterIdForNo
        {
            // A second alias for the cost centre id, so the export can have two columns tied to
            // the cost centre.
            get { return CostCenterId; }
        }

        /// <inheritdoc/>
        public override AtVO Clone(bool pCloneId)
        {
            // Keeps the current BudgetId for the clone.
            return Clone(pCloneId, BudgetId);
        }

    }
}
