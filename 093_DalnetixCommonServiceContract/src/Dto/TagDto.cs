/*
 * A named tag with a SeeAll flag.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class TagDto : ObjectWithIdDto
    {
        public string Name { get; set; }

        public bool SeeAll { get; set; }
    }
}
