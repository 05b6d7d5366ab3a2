using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    /// <summary>
    /// Budget assignment
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Name")]
    [EntityLocalizableKeyAttribute("Budget Assignment")]
    public class BudgetAssignmentVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public BudgetAssignmentVO()
        {
            // A new assignment gets a fresh Id.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BudgetAssignmentVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Its mandatory to return BEVO.Name because properties are not serialized in syncData pull (but still need Name to work).It's used in SyncDataCache.AddBEVOList()
        /// </summary>
        public string Name { get { return "Assignment"; } }

        /// <summary>
        /// Budget ID
        /// </summary>
        [SynchronizationAttribute]
        public Guid BudgetId { get; set; }

        /// <summary>
        /// User ID
        /// </summary>
        [SynchronizationAttribute]
        public Guid UserId { get; set; }

        /// <summary>
        /// Billing period
        /// </summary>
        [SynchronizationAttribute]
        public Guid PeriodId { get; set; }

        /// <summary>
        /// Amount assigned to user. So called "prideleno"
        /// </summary>
        [SynchronizationAttribute]
        public decimal Amount { get; set; }

        /// <summary>
        /// Currency of the amount
        /// </summary>
        [SynchronizationAttribute]
        public string Currency { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            // Currency is copied here but not compared in ValuesEqual.
            BudgetAssignmentVO clone = new BudgetAssignmentVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            clone.BudgetId = BudgetId;
            clone.UserId = UserId;
            clone.PeriodId = PeriodId;
            clone.Amount = Amount;
            clone.Currency = Currency;
            return clone;
        }

        /// <summary>
        /// Porovna, zda jsou dva BudgetAssignmenty, a.1 z noveho accepovaneho dat a a.2 well formatted z manual upravenych dat, stejne.
        /// </summary>
        public bool ValuesEqual(BudgetAssignmentVO pAssignment, bool pIncludeId)
        {
            // The Id is only compared when asked for, so fresh imported rows can match existing
            // rows by their values alone.
            if (pIncludeId && Id != pAssignment.Id) { return false; }
            // Currency is not compared, so the same amount in a different currency still counts as
            // equal. Passing null for pAssignment throws.
            if (Amount != pAssignment.Amount) { return false; }
            if (PeriodId != pAssignment.PeriodId) { return false; }
            if (UserId != pAssignment.UserId) { return false; }
            if (BudgetId != pAssignment.BudgetId) { return false; }
            return true;
        }

    }
}
