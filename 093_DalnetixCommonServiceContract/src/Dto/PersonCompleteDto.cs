/*
 * Extends the simple person with its person type and full workplace details.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonCompleteDto : PersonSimpleDto
    {
        public virtual DramerexTypeDto PersonType { get; set; }
        public virtual WorkplaceCompleteDto Workplace { get; set; }
    }
}
