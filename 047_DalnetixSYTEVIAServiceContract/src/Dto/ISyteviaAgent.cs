/*
 * Gives implementing types a settable Agent property holding a PersonSimpleDto.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto
{
    public interface ISyteviaAgent
    {
        PersonSimpleDto Agent { get; set; }
    }
}
