/*
 * Links a payment type to an expense type with a sort order and two usage flags, UseInWin and
 * UseInWeb. The two-argument Clone replaces ExpenseTypeId so that a parent being cloned can
 * repoint the copy, while the AtVO override keeps the current value.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    public class ExpenseTypePaymentTypeVO : BEVO
    {
        #region Constructors (2) 

        public ExpenseTypePaymentTypeVO()
        {
            Id = Guid.NewGuid();
        }

        public ExpenseTypePaymentTypeVO(Guid pId)
        {
            Id = pId;
        }

        #endregion Constructors 

        #region Properties (5) 

        [Synchronization]
        public Guid PaymentTypeId { get; set; }

        [Synchronization]
        public Guid ExpenseTypeId { get; set; }

        [Synchronization]
        public int Sorder { get; set; }

        [Synchronization]
        public bool UseInWin { get; set; }

        [Synchronization]
        public bool UseInWeb { get; set; }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public ExpenseTypePaymentTypeVO Clone(bool pCloneId, Guid pExpenseTypeId)
        {
            // Id is copied only when pCloneId is true; otherwise the constructor's Guid stays,
            // e.g. cloning twice with false gives two different Ids.
            var returnValue = new ExpenseTypePaymentTypeVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            returnValue.PaymentTypeId = PaymentTypeId;
            returnValue.ExpenseTypeId = pExpenseTypeId;
            returnValue.Sorder = Sorder;
            returnValue.UseInWin = UseInWin;
            returnValue.UseInWeb = UseInWeb;
            return returnValue;
        }

        public override AtVO Clone(bool pCloneId)
        {
            // Passing its own ExpenseTypeId makes this a plain copy under the same expense type.
            return Clone(pCloneId, ExpenseTypeId);
        }

        #endregion Methods
    }
}
