/*
 * Requires an activity linked to a contract to involve that contract's supplier, either as its
 * subject or among its targets. Activities without a contract, or whose form has no supplier, pass
 * without calling ProcessActions. Unlike the other context validators, it does not call
 * EvaluateWhen, so it runs on every call.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms;
using Spring.Util;
using Spring.Validation;

using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class CustomerFromContractValidator : BaseValidator
    {
        public IEformService EformService { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var activity = objectToValidate as ActivityDto;
            // A null or non-ActivityDto argument fails here rather than passing.
            AssertUtils.ArgumentNotNull(activity, "Activity");

            if(!activity.ContractId.HasValue)
                return true;

            var form = EformService.GetForm(activity.ContractId.Value, false, false, false);
            var customerId = form?.SupplierId;

            if(!customerId.HasValue)
                return true;

            bool checkSubjectField = (activity.SubjectId == customerId);
            // Null Targets counts as no match instead of throwing.
            bool checkTargets = (activity.Targets?.Any(x => x.SubjectId == customerId)).GetValueOrDefault();


            bool test = checkSubjectField || checkTargets;
            ProcessActions(test, objectToValidate, contextParams, errors);

            return test;
        }
    }
}
