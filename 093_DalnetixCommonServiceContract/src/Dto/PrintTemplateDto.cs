/*
 * A print template file held as bytes, with name, extension, template type and a Compressed flag
 * stored beside Data.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PrintTemplateDto : ObjectWithIdDto
    {
        public virtual byte[] Data { get; set; }
        public virtual string Name { get; set; }
        public virtual string Extension { get; set; }
        public virtual bool Compressed { get; set; }
        public virtual DramerexTypeDto PrintTemplateType { get; set; }
    }
}
