using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Layout group of custom fields, with visibility per state right and contract type.
    /// </summary>
    public class ContractGroupBoxDto : ObjectWithIdDto
    {
        /// <summary>
        /// Gets or sets visibility
        /// </summary>
        public virtual List<ContractGroupBoxVisibilityDto> Visibility { get; set; }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the key value
        /// </summary>
        public virtual string Key { get; set; }

        /// <summary>
        /// Gets or sets the field groupboxes
        /// </summary>
        public virtual List<ContractFieldGroupBoxDto> FieldGroupboxes { get; set; }
    }
}
