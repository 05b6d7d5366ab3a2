/*
 * Rejects a form when the value of one chosen field already appears on another active contract.
 * The same field and value must be found outside the cancelled states, and optionally only among
 * contracts of the form's own type. The error message names the clashing contract by the value of
 * its contract-number field, which fills the {0} placeholder of ErrorMessage.
 */
namespace PRIVONOR.Eforms.Validator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dalnetix.Contract.Dao.Contract.Domain;
    using Dalnetix.Core.Dao;
    using Dalnetix.Core.Dto;
    using Spring.Validation;
    using Spring.Validation.Actions;

    public class DuplicityValidator : BaseValidator
    {
        #region Properties

        /// <summary>
        /// Source of the active CoValue rows that both queries below run on.
        /// </summary>
        protected readonly IHibernateDaoSupportImpl _dao;

        /// <summary>
        /// The field whose value must be unique across contracts.
        /// </summary>
        protected readonly Guid _fieldId;

        /// <summary>
        /// Contracts in any of these states are ignored when searching for duplicates.
        /// </summary>
        public List<Guid> CancelledStateId { get; set; }

        public Guid ContractNoFieldId { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// When true, only contracts whose type equals the form's TypeId count as duplicates.
        /// </summary>
        public bool OnlySameCoType { get; set; }

        #endregion Properties

        public DuplicityValidator(IHibernateDaoSupportImpl dao, Guid fieldId) : base()
        {
            _dao = dao;
            _fieldId = fieldId;
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            Contract.Dto.FormDto form = validationContext as Contract.Dto.FormDto;

            if (form == null)
            {
                errors.AddError("validationSummary", new ErrorMessage("Očekáván EForm", Array.Empty<object>()));
                return false;
            }

            // A form without this field, or with an empty value, passes without any database
            // query.
            string value = form.Values?.FirstOrDefault(v => v.Id == _fieldId)?.Value;

            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // The form's own contract is excluded, so re-saving an existing contract does not
            // count as a duplicate of itself.
            Guid duplicityContractId = _dao.GetActive<CoValue>()
                .Where(v => v.Contract.Id != form.Id && !CancelledStateId.Contains(v.Contract.State.Id)
                    && (!OnlySameCoType || v.Contract.Type.Id == form.TypeId)
                    && v.Field.Id == _fieldId && v.Value == value)
                .Select(v => v.Contract.Id).FirstOrDefault();
            // FirstOrDefault gives Guid.Empty when no row matched, which means no duplicate
            // exists.
            if (duplicityContractId == default(Guid))
            {
                return true;
            }

            // If the clashing contract has no contract-number value, null is passed to
            // string.Format, which renders it as empty text.
            string duplicityContractNo = _dao.GetActive<CoValue>().Where(v => v.Contract.Id == duplicityContractId
                && v.Field.Id == ContractNoFieldId).FirstOrDefault()?.Value;

            errors.AddError("validationSummary",
                new ErrorMessage(string.Format(ErrorMessage, duplicityContractNo), Array.Empty<object>()));
            return false;
        }
    }
}
