using System;
using System.Collections.Generic;

using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Contract.Service.Contract.Dto;

using Dalnetix.Security.Service.Contract.DTO;

using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Per-field processing context; the dictionary base carries extra named values besides the
    /// typed properties.
    /// </summary>
    public class FormValueProcessorContext : Dictionary<string, object>
    {
        /// <summary>
        /// Provider type.
        /// </summary>
        public ProviderType Type { get; set; }

        /// <summary>
        /// Person.
        /// </summary>
        public PersonSimpleDto Person { get; set; }

        /// <summary>
        /// Institution
        /// </summary>
        public InstitutionDto Institution { get; set; }

        /// <summary>
        /// User
        /// </summary>
        public UserDto User { get; set; }

        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Form value.
        /// </summary>
        public FormFieldValueDto Value { get; set; }

        /// <summary>
        /// Whether print placeholders should be populated to value field
        /// </summary>
        public bool LoadPrintPlaceholders { get; set; }

        /// <summary>
        /// Whether to load default values
        /// </summary>
        public bool LoadDefaultValues { get; set; } = true;
    }
}
