/*
 * A group identified by its inherited id, with a name.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Security.Service.Contract.DTO
{
    public class GroupDto : ObjectWithIdDto
    {
        public string Name { get; set; }
    }
}
