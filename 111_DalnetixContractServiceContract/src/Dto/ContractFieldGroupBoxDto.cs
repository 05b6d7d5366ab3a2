using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Places a field in a groupbox; Sorder orders the fields inside the box.
    /// </summary>
    public class ContractFieldGroupBoxDto : ObjectWithIdDto
    {
        /// <summary>
        /// Contract field
        /// </summary>
        public ContractFieldDto Field { get; set; }

        /// <summary>
        /// Sorder
        /// </summary>
        public int Sorder { get; set; }

        /// <summary>
        /// Contract groupbox
        /// </summary>
        public ContractGroupBoxDto GroupBox { get; set; }
    }
}
