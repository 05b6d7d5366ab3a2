/*
 * Passes a form only when an email address can be found for it and the form's owner user also has
 * an email. The form's own "EMAIL" value is tried first, then the person's work address, then the
 * home address. Only emptiness is checked.
 */
using System;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using Spring.Data.NHibernate;
using Spring.Validation;

namespace PRIVONOR.Eforms.Validator
{
    public class EFormEmailValidator : BaseSimpleValidator
    {
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }
        public virtual ISecurityService SecurityService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            FormDto form = objectToValidate as FormDto;

            // The value processor is chosen by the form's type, with FormValueProcessor passed as
            // the fallback to FormValueProcessorFactory.Get.
            var emails = FormValueProcessorFactory.Get(form.TypeId, this.FormValueProcessor).GetValue(form, "EMAIL");

            var email = emails?.Value;
            if (string.IsNullOrEmpty(email))
            {
                email = form.Person?.Address?.EmailWork;
            }
            if (string.IsNullOrEmpty(email))
            {
                email = form.Person?.Address?.EmailHome;
            }

            // The owner is looked up even when no form email was found.
            UserDto user = SecurityService.GetUser(form.OwnerId);

            
            if (string.IsNullOrEmpty(email) || String.IsNullOrEmpty(user.Email))
            {
                return false;
            }

            return true;
        }
    }
}
