using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// How many forms of one type the manager's list has already shown.
    /// </summary>
    public class ContractTypePageIndex
    {
        public Guid ContractTypeId { get; set; }

        public int PageOffset { get; set; }
    }
}
