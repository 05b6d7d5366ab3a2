using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Attachment contract
    /// </summary>
    public class CoAttachmentDto : AttachmentDto
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CoAttachmentDto()
        {
            
        }

        /// <summary>
        /// Contract
        /// </summary>
        public Dalnetix.Contract.Service.Contract.Dto.ContractDto Contract { get; set; }
    }
}
