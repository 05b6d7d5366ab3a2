/*
 * Checks whether a discount may be saved, given its distributor institutions and a dynamic value
 * stored per institution. If any of the owner's org units on the discount date is whitelisted by
 * name, the check passes at once. Otherwise each assignment that has a distributor and a code is
 * resolved to an institution through customer codes, and that institution's value under ProfileId
 * is compared with the owner name or with ProfileRestrictedValue. The first mismatch fails the
 * check and adds one error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Spring.Validation;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Validate if discount has set exclusive institutions.
    /// </summary>
    public class ExclusiveInstitutionsValidator : BaseValidator
    {
        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public Guid ProfileId { get; set; }

        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IPersonSearchService PersonSearchService { get; set; }

        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }

        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IMaintainDistributorService DistributorService { get; set; }

        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IManageOrgStructureService ManageOrgStructureService { get; set; }

        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public List<string> WhiteListedOrgUnits { get; set; }

        /// <summary>
        /// Message text will appear if validation fails.
        /// </summary>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// This optional parameter restricts distribution centre to given value if validation fails.
        /// </summary>
        public string ProfileRestrictedValue { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var discount = (G2NDiscountDto)objectToValidate;
            var valid = true;

            // The lookup uses only the date part of the discount date. GetOgrUnitForEmp is called
            // as named.
            var orgUnits = ManageOrgStructureService.GetOgrUnitForEmp(discount.Owner.PersonId, discount.Date.Date);
            // This early return adds no error and also skips base.ProcessActions, so no actions
            // run for whitelisted owners.
            if (orgUnits.Any(x => WhiteListedOrgUnits.Contains(x.Name)))
            {
                return true;
            }

            // Assignments with no distributor id or an empty institution code are never checked.
            foreach (var distributorInstitution in discount.DistributorInstitutions.Where(x => x.DistributorId != null && !string.IsNullOrEmpty(x.DistributorInstitutionCode)))
            {
                // The codes are looked up as of the assignment's ValidFrom, falling back to the
                // discount's. If both are null, .Value throws InvalidOperationException.
                var codes = DistributorService.GetCustomerCodes(distributorInstitution.DistributorId, null,  distributorInstitution.DistributorInstitutionCode,
                     distributorInstitution.ValidFrom ?? discount.ValidFrom.Value);
                // An assignment with no customer codes is skipped rather than failed.
                if (codes == null || !codes.Any())
                {
                    continue;
                }

                // Only the first code counts. Its InstitutionId is preferred, then its
                // Institution's Id.
                Guid? institutionId = codes.FirstOrDefault()?.InstitutionId ?? codes.FirstOrDefault()?.Institution?.Id;
                if (!institutionId.HasValue)
                {
                    continue;
                }

                var value = DynamicValuesService.GetValue(ProfileId, institutionId, null, null, null, true, true, false, false, false);
                // Only the first returned value is compared. A missing or empty value lets the
                // assignment pass.
                if (value == null || !value.Any() || string.IsNullOrEmpty(value[0].Value))
                {
                    continue;
                }

                // Example: with no ProfileRestrictedValue, a value of "A" and an owner named "B"
                // fails. With ProfileRestrictedValue "R", only a value of "R" fails.
                if (string.IsNullOrEmpty(ProfileRestrictedValue))
                {
                    if (value[0].Value != discount.Owner.Name)
                    {
                        valid = false;
                        // Stopping at the first failure means at most one error is added.
                        break;
                    }
                }
                else
                {
                    if (value[0].Value == ProfileRestrictedValue)
                    {
                        valid = false;
                        break;
                    }
                }
            }

            if (!valid)
            {
                errors.AddError("error", new ErrorMessage(ValidationMessage));
            }

            // Actions run with the final result, whether or not validation failed.
            base.ProcessActions(valid, objectToValidate, contextParams, errors);
            return valid;
        }
    }
}
