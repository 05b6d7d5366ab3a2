/*
 * Rejects a transfer order unless the configured distributor has at least one approved customer
 * code for the order's institution on the order's date; otherwise the configured message is added
 * under the validationSummary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class CustomerCodeSpecifiedDistributorValidator : BaseValidator
    {
        public string ValidationMessage { get; set; }
        public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }

        public Guid SpecifiedDistributor { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var order = (TransferOrderDto)objectToValidate;
            // A null order passes, while any other object type makes the cast above throw.
            if (order == null)
                return true;

            Guid? institution = order.InstitutionId;
            DateTime? date = order.Date;
            var allDci = DistributorInstitutionCodeDao.GetList(SpecifiedDistributor, institution, null, date, null);
            bool retval = allDci.Where(x=>x.Approved).Any();

            if (!retval)
            {
                ValidatorHelper.AddError(errors, ValidationMessage, "validationSummary");
            }

            return retval;
        }
    }
}
