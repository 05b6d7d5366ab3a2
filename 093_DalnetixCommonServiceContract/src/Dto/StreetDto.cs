/*
 * A street name and zip code on top of ObjectWithExtIdDto.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class StreetDto : ObjectWithExtIdDto
    {
        public virtual string Name { get; set; }
        public virtual string Zip { get; set; }
    }
}
