/*
 * Mapped amount row of a contract. It carries a cost center, a number, an actual and a proposed
 * amount, a currency, an AmountFor type and an optional due date.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoEntry : BaseObject
    {
        #region Constructors and Destructors

        public CoEntry()
        {
            BeTypeNumber = 3105;
        }

        #endregion

        #region CoEntry

        public virtual ContractDomain Contract { get; set; }

        public virtual CostCenter CostCenter { get; set; }

        public virtual int Number { get; set; }

        public virtual decimal Amount { get; set; }

        public virtual string Currency { get; set; }

        public virtual decimal ProposedAmount { get; set; }

        public virtual DramerexType AmountFor { get; set; }

        /// <summary>
        /// Null when the entry has no due date.
        /// </summary>
        public virtual DateTime? DueDate { get; set; }

        public virtual string AmountDescription { get; set; }

        #endregion
    }
}
