/*
 * Presets DuplicityValidator with one cancelled state, a fixed contract-number field and a Czech
 * message whose {0} receives the duplicate contract's number.
 */
namespace PRIVONOR.Eforms.Validator
{
    using System;
    using System.Collections.Generic;
    using Dalnetix.Core.Dao;

    public class OpeDuplicityValidator : DuplicityValidator
    {
        public OpeDuplicityValidator(IHibernateDaoSupportImpl dao, Guid fieldId) : base(dao, fieldId)
        {
            CancelledStateId = new List<Guid>() { new Guid("2519EB2E-9D2C-4DD1-B9DB-3B11AB41DB43") };
            ContractNoFieldId = new Guid("AD29FED5-3A97-48F0-B1EB-3E3F83F8B25E");
            ErrorMessage = "EAN je duplicitní se smlouvou {0}";
        }
    }
}
