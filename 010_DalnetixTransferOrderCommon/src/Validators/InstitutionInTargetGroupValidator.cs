/*
 * Requires the order's institution to be flagged in every target group of the order owner that is
 * valid today: for each such group, the dynamic value for the group's DfItemId and the institution
 * must be a single value equal to "1".
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class InstitutionInTargetGroupValidator : BaseSimpleValidator
    {

        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

        public virtual ITargetGroupSettings TargetGroupHelper { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var order = objectToValidate as TransferOrderDto;
            if (order == null)
                return true;

            // Both validity bounds are inclusive, and an owner with no current groups passes.
            var targetGroupsForUser = TargetGroups.ET[order.Owner].Where(x => x.ValidFrom <= DateTime.Today && x.ValidTo >= DateTime.Today).ToList();

            bool result = true;
            foreach (PersonTargetGroupDto group in targetGroupsForUser)
            {
                var vals = MaintainDynamicValuesService.GetValue(group.DfItemId, order.Institution.Id, order.Owner, null, null, false, true, false, false, false);

                // Using &= keeps the loop going after a failure, so every group is still queried.
                result &= (vals != null && vals.Count == 1 && vals[0].Value == "1");
            }

            return result;
        }

        /// <summary>
        /// Only the three-argument overload is supported by this validator.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }
    }
}
