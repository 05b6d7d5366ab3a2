/*
 * A typed, editable group of form fields with a field-level clone.
 */
using PRIVONOR.Core.Support;
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class FormFieldGroupDto : OrderedKeyNameWithExtIdDto, ICloneable<FormFieldGroupDto>
    {
        public FormFieldGroupDto()
        {
            Fields = new List<FormFieldDto>();
        }

        public System.Guid TypeId { get; set; }

        public string TypeName { get; set; }

        public bool IsEditable { get; set; }

        public IList<FormFieldDto> Fields { get; set; }

        public FormFieldGroupDto TypedClone()
        {
            var clone = MemberwiseClone() as FormFieldGroupDto;
            // Builds a new list of field clones, so adding or removing fields in the clone leaves
            // the original alone. Each field is still a shallow copy and shares its ValueList. If
            // Fields was set to null, Select throws ArgumentNullException.
            clone.Fields = Fields.Select(x => x.TypedClone()).ToList();
            return clone;
        }
    }
}
