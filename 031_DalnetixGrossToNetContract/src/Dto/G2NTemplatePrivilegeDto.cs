/*
 * Links a template Guid to a user group Guid over an optional validity window. The Guid
 * constructor only presets the inherited Id.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplatePrivilegeDto : ObjectWithIdDto
    {
        public G2NTemplatePrivilegeDto()
        {
        }

        public G2NTemplatePrivilegeDto(Guid id)
        {
            Id = id;
        }

        public Guid templateId { get; set; }

        public Guid UserGroupId { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }
    }
}
