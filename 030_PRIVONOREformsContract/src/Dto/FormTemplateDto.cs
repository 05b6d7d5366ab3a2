using Dalnetix.Common.Service.Contract.Dto;
using PRIVONOR.Core.Support;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// The layout of one form type: its type and the field groups with their fields.
    /// </summary>
    public class FormTemplateDto : ICloneable<FormTemplateDto>
    {
        public FormTemplateDto()
        {
            Groups = new List<FormFieldGroupDto>();
        }

        public DramerexTypeDto Type { get; set; }

        public IList<FormFieldGroupDto> Groups { get; set; }

        /// <summary>
        /// Groups are cloned one by one, so a caller can mark or drop groups of its copy without
        /// changing the cached template.
        /// </summary>
        public FormTemplateDto TypedClone()
        {
            var clone = MemberwiseClone() as FormTemplateDto;
            clone.Groups = Groups.Select(x => x.TypedClone()).ToList();
            return clone;
        }
    }
}
