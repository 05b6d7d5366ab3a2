using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// Data Class which will carry the data for the ClmDataDefinition DTO
    /// </summary>
    public  class ClmDataDefinitionDto: ObjectWithIdDto
    {
    }
}
