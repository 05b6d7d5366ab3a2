/*
 * Ordered key-name DTO extended with a No string, three Idno strings, a company code and an
 * integer Corporate value, all virtual so derived types can override them.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class CcGroupDto : OrderedKeyNameDto
    {
        public CcGroupDto()
        {

        }

        public virtual string No { get; set; }

        public virtual string Idno1 { get; set; }

        public virtual string Idno2 { get; set; }

        public virtual string Idno3 { get; set; }

        public virtual string CompCode { get; set; }

        public virtual int Corporate { get; set; }
    }
}
