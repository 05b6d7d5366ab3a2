/*
 * Fails when the patient in the validation context already has a catchment-pharmacy link of type
 * LinkTypeKey to the target in contextParams, as returned by CatchmentPharmaciesList for the
 * current time. No such link, or a false When condition, yields true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class PatientLinkExistValidator : BaseValidator
    {
        public string LinkTypeKey { get; set; }

        public ICatchmentPharmacyDao CatchmentPharmacyDao { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;

            if (EvaluateWhen(validationContext, contextParams))
            {
                var patient = validationContext as PersonSimpleDto;
                // A targetid that is not a Guid, including null, becomes Guid.Empty before the
                // lookup.
                var targetId = (contextParams["targetid"] is Guid) ? (Guid)contextParams["targetid"] : Guid.Empty;

                if (CatchmentPharmacyDao.CatchmentPharmaciesList(targetId, null, patient.Id, null, null, null, DateTime.Now, LinkTypeKey, false).Any())
                {
                    result = false;
                }

                ProcessActions(result, validationContext, contextParams, errors);

            }

            return result;

        }

    }
}
