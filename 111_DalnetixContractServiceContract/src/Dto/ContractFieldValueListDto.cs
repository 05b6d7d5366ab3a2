using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// One option of a field's value list: Label is shown to the user and Value is stored.
    /// </summary>
    public class ContractFieldValueListDto : ObjectWithIdDto
    {
        /// <summary>
        /// Gets or sets contract field
        /// </summary>
        public virtual ContractFieldDto Field { get; set; }

        /// <summary>
        /// Gets or sets the label (displayed to user)
        /// </summary>
        public virtual string Label { get; set; }

        /// <summary>
        /// The stored value, as opposed to Label.
        /// </summary>
        public virtual string Value { get; set; }

    }
}
