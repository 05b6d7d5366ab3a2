using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    /// <summary>
    /// One budget item
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BudgetItemVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public BudgetItemVO()
        {
            // A new item gets a fresh Id. The relation's BudgetItemId reports this same value.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BudgetItemVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// ExpenseType ID.
        /// </summary>
        [SynchronizationAttribute]
        public Guid ExpenseTypeId { get; set; }

        /// <summary>
        /// ID of the cost center
        /// </summary>
        [SynchronizationAttribute]
        public Guid CostCenterId { get; set; }

        /// <summary>
        /// Name of the cost center. Local variable for export.
        /// </summary>
        public string CostCenterName { get; set; }

        /// <summary>
        /// Payment type
        /// </summary>
        [SynchronizationAttribute]
        public Guid PaymentTypeId { get; set; }

        /// <summary>
        /// ID of the description
        /// </summary>
        [SynchronizationAttribute]
        public Guid? DescriptionId { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            // CostCenterName is copied too, so local export data survives cloning.
            BudgetItemVO clone = new BudgetItemVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            clone.ExpenseTypeId = ExpenseTypeId;
            clone.CostCenterId = CostCenterId;
            clone.CostCenterName = CostCenterName;
            clone.PaymentTypeId = PaymentTypeId;
            clone.DescriptionId = DescriptionId;
            return clone;
        }

    }
}
