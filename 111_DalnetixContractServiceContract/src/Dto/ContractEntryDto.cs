using System;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// One payment entry of a contract, with amount, currency, due date and cost center.
    /// </summary>
    public class ContractEntryDto : ObjectWithIdDto
    {
        /// <summary>
        /// Gets or sets the number, will be index order by default
        /// </summary>
        public virtual int Number { get; set; }

        /// <summary>
        /// Gets or sets the amount
        /// </summary>
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// currency code, is from list
        /// </summary>
        public virtual string Currency { get; set; }

        /// <summary>
        /// Gets or sets the due date
        /// </summary>
        public virtual DateTime? DueDate { get; set; }

        /// <summary>
        /// Gets or sets textual description of the amount
        /// </summary>
        public virtual string AmountDescription { get; set; }

        /// <summary>
        /// Gets or sets center of cost object
        /// </summary>
        public virtual CostCenterDto CostCenter { get; set; }
    }
}
