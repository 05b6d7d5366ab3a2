/*
 * Guards changes to target-group dynamic-field values. Users without the MobileWeb.CyclePlan.All
 * role, or who are not representatives, always pass. For the rest, the group key comes from a
 * DFItemValueDto's Group or, for a plain DFValueDto, from loading the item and its group from the
 * DFGroups entity table. Only the TARGET GROUPS group is then checked, by whether the associated
 * cycle plan is open.
 */
using System;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class TargetGroupChangedValidator : BaseSimpleValidator
    {
        public ICyclePlanService CyclePlanService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IDfItemDao DfItemDao { get; set; }

        public IManageOrgStructureService OrgStructureService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            // The role and representative checks come before the null check, so users they exempt
            // pass even with null input.
            if (!SecurityService.IsUserInRole("MobileWeb.CyclePlan.All"))
            {
                return true;
            }

            if (!OrgStructureService.IsRepresentative(SecurityService.CurrentUser.Id))
            {
                return true;
            }

            if (objectToValidate == null)
            {
                throw new ArgumentNullException("objectToValidate");
            }

            var val = objectToValidate as DFItemValueDto;
            DFValueDto source = val;
            string groupKey = string.Empty;
            if (val == null)
            {
                var val2 = objectToValidate as DFValueDto;
                // Input that is neither DTO type fails.
                if (val2 == null)
                    return false;

                source = val2;

                var item = DfItemDao.Find(val2.ItemId, false);
                if (item != null)
                {
                    groupKey = DFGroups.ET[item.DfGroup.Id]?.Key;
                }
            }
            else
            {
                groupKey = val.Group?.Key;
            }

            // The comparison ignores case; a missing item or group leaves the key empty or null,
            // so the value passes.
            if (!string.Equals(groupKey, "TARGET GROUPS", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return CyclePlanService.IsAsociatedCyclePlanOpened(source.Author.Value, source.ItemId);

        }
    }
}
