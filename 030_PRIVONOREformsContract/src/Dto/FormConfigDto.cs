using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// The e-forms module settings: numbering, default UI settings and actions, the configured
    /// form types, migration keys, state colours, database queries and manager filters.
    /// </summary>
    public class FormConfigDto
    {
        public string NumberingStrategy { get; set; }

        public UiSettingsDto DefaultSettings { get; set; }

        public ActionDto DefaultFirstAction { get; set; }

        public ActionDto DefaultNewAction { get; set; }

        public List<FormTemplateItemDto> Types { get; set; }

        public string MigrationDfItemKey { get; set; }

        public string MigrationDfValue { get; set; }

        public string MigrationContractTemplateKey { get; set; }

        public Guid MigrationContractStateId { get; set; }

        public List<KeyValuePair<Guid, string>> StateColorDictionary { get; set; }

        public string PersonFromDatabaseQuery { get; set; }

        public string InstitutionFromDatabaseQuery { get; set; }

        public List<ManagerFilterDto> ManagerFilters { get; set; }

        public bool ReadSubordinatesFromDataOwners { get; set; }

        public bool UseDataOwnerStrategy { get; set; }

        public int? PrintNumberDecimalDigits { get; set; }

        public Guid SignatureUPProfileId { get; set; }

        /// <summary>
        /// Settings with empty lists and default UI settings, for the parser to fill in.
        /// </summary>
        public static FormConfigDto CreateDefault()
        {
            return new FormConfigDto
            {
                DefaultSettings = new UiSettingsDto(),
                Types = new List<FormTemplateItemDto>(),
                StateColorDictionary = new List<KeyValuePair<Guid, string>>(),
                ManagerFilters = new List<ManagerFilterDto>()
            };
        }
    }
}
