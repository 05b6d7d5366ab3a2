/*
 * Visibility flags for a form's UI, parent-contract rules, default actions and a default supplier.
 * Every member is a settable property, and Clone returns a shallow copy.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class UiSettingsDto
    {
        public UiSettingsDto()
        {
        }

        public bool ShowProvider { get; set; }

        /// <summary>
        /// Datum narozeni
        /// </summary>
        public bool ShowDateOfBirth { get; set; }

        /// <summary>
        /// Ulice
        /// </summary>
        public bool ShowStreet { get; set; }

        /// <summary>
        /// Obec
        /// </summary>
        public bool ShowCity { get; set; }

        /// <summary>
        /// Psc
        /// </summary>
        public bool ShowPsc { get; set; }

        /// <summary>
        /// Statni prislusnost
        /// </summary>
        public bool ShowNationality { get; set; }

        /// <summary>
        /// Bankovni ucet
        /// </summary>
        public bool ShowAccountNo { get; set; }

        /// <summary>
        /// IBAN
        /// </summary>
        public bool ShowIBAN { get; set; }

        /// <summary>
        /// Ucel
        /// </summary>
        public bool ShowPurpose { get; set; }

        public bool ShowScope { get; set; }

        public bool ShowDateFrom { get; set; }

        public bool ShowDateTo { get; set; }

        public bool ShowBankName { get; set; }

        public bool ShowIndustry { get; set; }

        public bool ShowPosition { get; set; }

        public bool ShowContractName { get; set; }

        public bool ShowContractForm { get; set; }

        public bool ShowPrice { get; set; }

        public bool ShowPriceWords { get; set; }

        public bool ShowHandoverDate { get; set; }

        public bool ShowSignDate { get; set; }

        public bool ShowAddress { get; set; }

        public bool ShowContractNumber { get; set; }

        /// <summary>
        /// Marked obsolete in favour of FormTypeDetailDto.IsForPersons. Using it gives a compiler
        /// warning but still builds.
        /// </summary>
        [Obsolete("Use FormTypeDetailDto.IsForPersons")]
        public bool CanSelectPerson { get; set; }

        [Obsolete("Use FormTypeDetailDto.IsForInstitutions")]
        public bool CanSelectInstitution { get; set; }

        /// <summary>
        /// Both key lists are null until set, because the constructor is empty, so check for null
        /// before reading.
        /// </summary>
        public List<string> ParentContractTypeKeys { get; set; }

        public List<string> ParentContractAllowedStateKeys { get; set; }

        public bool ParentContractMandatory { get; set; }

        /// <summary>
        /// DefaultFirstAction and DefaultNewAction are null unless assigned.
        /// </summary>
        public ActionDto DefaultFirstAction { get; set; }

        public ActionDto DefaultNewAction { get; set; }
        public bool ShowAmountsSection { get; set; }
        public bool ShowPersonalCCInAmountsSection { get; set; }
        public bool ShowProductCCInAmountsSection { get; set; }
        public bool ShowBrandCCInAmountsSection { get; set; }

        /// <summary>
        /// Dodavatel
        /// </summary>
        public bool ShowSupplier { get; set; }

        public bool UserCanCreate { get; set; }
        /// <summary>
        /// This is nullable, so having no default supplier is kept apart from Guid.Empty.
        /// </summary>
        public Guid? DefaultSupplier { get; set; }

        /// <summary>
        /// MemberwiseClone copies the flags by value but shares both key lists and both ActionDto
        /// objects with the original. Changing those in the clone changes the source too.
        /// </summary>
        public UiSettingsDto Clone()
        {
            return MemberwiseClone() as UiSettingsDto;
        }
    }
}
