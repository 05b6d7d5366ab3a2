using System;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Contract seach filter dto.
    /// </summary>
    public class ContractSearchFilterDto
    {
        /// <summary>
        /// Default ctor for ContractSearchFilterDto.
        /// </summary>
        public ContractSearchFilterDto()
        {
            // Owners starts as an empty list rather than null, so callers can add to it directly;
            // it can still be replaced with null through the setter.
            Owners = new List<Guid>();
        }

        /// <summary>
        /// Text (description) filter.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Owner (person) list filter.
        /// </summary>
        public IList<Guid> Owners { get; set; }
    }
}
