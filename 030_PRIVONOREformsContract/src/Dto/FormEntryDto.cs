using Dalnetix.Core.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// One cost-center entry of a form: the amount booked on a cost center and its group.
    /// </summary>
    public class FormEntryDto : ObjectWithIdDto
    {
        public string Name { get; set; }

        public Guid CostCenterId { get; set; }

        public Guid GroupId { get; set; }

        public string GroupKey { get; set; }

        public int Number { get; set; }

        public decimal Amount { get; set; }

        public string Currency { get; set; }

        public decimal ProposedAmount { get; set; }

        public Guid? AmountFor { get; set; }

        public DateTime? DueDate { get; set; }

        public string AmountDescription { get; set; }
    }
}
