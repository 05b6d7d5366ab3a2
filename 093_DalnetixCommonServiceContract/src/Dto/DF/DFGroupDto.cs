/*
 * Ordered key-name DF group carrying an attributes string and a Parent of the same type, so groups
 * can chain upward.
 */
namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    using Dalnetix.Core;
    using Dalnetix.Core.Dto;

    public class DFGroupDto : OrderedKeyNameDto
    {
        public DFGroupDto()
        {
        }

        public string Attributes { get; set; }

        public DFGroupDto Parent { get; set; }
    }
}
