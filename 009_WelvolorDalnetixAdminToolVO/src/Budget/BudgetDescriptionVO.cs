using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    /// <summary>
    /// Budget description
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BudgetDescriptionVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public BudgetDescriptionVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BudgetDescriptionVO(Guid pId)
        {
            // Use this constructor to keep an existing Id when rebuilding a record.
            Id = pId;
        }

        /// <summary>
        /// Text of the description
        /// </summary>
        [SynchronizationAttribute]
        public string Text { get; set; }

        /// <summary>
        /// Expense Type ID
        /// </summary>
        [SynchronizationAttribute]
        public Guid ExpenseTypeId { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            // Only the Id depends on pCloneId. Text and ExpenseTypeId are always copied.
            BudgetDescriptionVO clone = new BudgetDescriptionVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            clone.Text = Text;
            clone.ExpenseTypeId = ExpenseTypeId;
            return clone;
        }

    }
}
