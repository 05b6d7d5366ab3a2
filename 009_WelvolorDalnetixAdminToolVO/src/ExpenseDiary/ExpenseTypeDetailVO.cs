/*
 * Detail record of an expense type: SAP account, default VAT, an optional description id, and two
 * child lists of descriptions and payment types that are created on first read. The three-argument
 * Clone takes the expense type id and description id from its caller and passes that expense type
 * id to every child clone. The AtVO override reuses the current ExpenseTypeId and DescriptionId.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    public class ExpenseTypeDetailVO : BEVO
    {
        #region Constructors (3)

        public ExpenseTypeDetailVO()
        {
            Id = Guid.NewGuid();
        }

        public ExpenseTypeDetailVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Unlike the other constructors it also fills ExpenseTypeId and DescriptionId; the Guid
        /// argument converts to Guid? implicitly, so this path cannot set a null DescriptionId.
        /// </summary>
        public ExpenseTypeDetailVO(Guid pId, Guid pExpenseTypeId, Guid pDescriptionId)
        {
            Id = pId;
            ExpenseTypeId = pExpenseTypeId;
            DescriptionId = pDescriptionId;
        }
        #endregion Constructors
        #region Properties (6)

        [Synchronization]
        public Guid ExpenseTypeId { get; set; }

        [Synchronization]
        public string SapAccount { get; set; }

        [Synchronization]
        public double? DefaultVAT { get; set; }

        private List<ExpenseTypeDescriptionVO> descriptions;

        [Synchronization]
        public Guid? DescriptionId { get; set; }

        [ChildSynchronization]
        public List<ExpenseTypeDescriptionVO> Descriptions
        {
            // Setting null is allowed, but the next read replaces it with a new empty list;
            // PaymentTypes behaves the same way.
            get
            {
                if (descriptions == null)
                {
                    descriptions = new List<ExpenseTypeDescriptionVO>();
                }
                return descriptions;
            }
            set { descriptions = value; }
        }

        private List<ExpenseTypePaymentTypeVO> paymentTypes;

        [ChildSynchronization]
        public List<ExpenseTypePaymentTypeVO> PaymentTypes
        {
            get
            {
                if (paymentTypes == null)
                {
                    paymentTypes = new List<ExpenseTypePaymentTypeVO>();
                }
                return paymentTypes;
            }
            set { paymentTypes = value; }
        }
        #endregion Properties
        #region Methods (2)


        // Public Methods (2) 

        public ExpenseTypeDetailVO Clone(bool pCloneId, Guid pExpenseTypeId, Guid? pDescriptionId)
        {
            // Starts with a new Guid Id, which the original Id overwrites only when pCloneId is
            // true.
            var returnValue = new ExpenseTypeDetailVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            // Both ids come from the arguments, not from this object; e.g. ExpenseTypeVO.Clone
            // passes the copy's Id and null, so that copy has no DescriptionId.
            returnValue.ExpenseTypeId = pExpenseTypeId;
            returnValue.SapAccount = SapAccount;
            returnValue.DefaultVAT = DefaultVAT;
            returnValue.DescriptionId = pDescriptionId;
            //clone description
            foreach (ExpenseTypeDescriptionVO description in Descriptions)
            {
                // Each description clone receives pExpenseTypeId rather than this object's
                // ExpenseTypeId.
                returnValue.Descriptions.Add(description.Clone(pCloneId, pExpenseTypeId));
            }
            //clone payment types
            foreach (ExpenseTypePaymentTypeVO paymentType in PaymentTypes)
            {
                // ExpenseTypePaymentTypeVO.Clone sets ExpenseTypeId to this argument, so each
                // copied payment type points at the expense type the copy belongs to.
                returnValue.PaymentTypes.Add(paymentType.Clone(pCloneId, pExpenseTypeId));
            }

            return returnValue;
        }

        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, ExpenseTypeId, DescriptionId);
        }
        #endregion Methods
    }
}
