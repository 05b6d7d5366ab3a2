/*
 * A named file held as raw bytes, tied to a person by PersonId and typed by FileType.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonAttachmentDto : ObjectWithExtIdDto
    {
        public string Name { get; set; }
        public System.Guid PersonId { get; set; }
        public DramerexTypeDto FileType { get; set; }
        public byte[] Data { get; set; }
    }
}
