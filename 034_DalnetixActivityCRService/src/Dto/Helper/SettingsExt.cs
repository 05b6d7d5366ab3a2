/*
 * Copies planner module settings into the planner settings DTO, one field to one field, with no
 * defaults or checks.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Dto.Helper
{
    public static class SettingsExt
    {
        /// <summary>
        /// ToList copies the three type collections into new lists, so later changes to the DTO
        /// lists don't reach the settings object. A null collection makes ToList throw
        /// ArgumentNullException.
        /// </summary>
        public static PlannerSettingsDto CreateDto(this PlannerModuleSetting obj)
        {
            return new PlannerSettingsDto
            {
                ShowDaySummary = obj.ShowDaySummary,
                CloseDaysInPlanner = obj.CloseDaysInPlanner,
                ShowActivityMap = obj.ShowActivityMap,
                ValidateActivityInWeekend = obj.ValidateActivityInWeekend,
                CustomProfileId = obj.CustomProfileId,
                AllowCreateCallActivity = obj.AllowCreateCallActivity,
                ActivitySecondRowContent = obj.ActivitySecondRowContent,
                ActivityThirdRowContent = obj.ActivityThirdRowContent,
                IncludeManagerInRepsList = obj.IncludeManagerInRepsList,
                UserTypesForRepsList = obj.UserTypesForRepsList.ToList(),
                FilterActivityTypes = obj.FilterActivityTypes,
                ActivityTypesSorting = obj.ActivityTypesSorting,
                CallActivityTypesForPersons = obj.CallActivityTypesForPersons.ToList(),
                CallActivityTypesForInstitutions = obj.CallActivityTypesForInstitutions.ToList(),
                VirtualCallInvitationSubjectTemplate = obj.VirtualCallInvitationSubjectTemplate,
                VirtualCallInvitationBodyTemplate = obj.VirtualCallInvitationBodyTemplate,
                ReadSubordinatesFromDataOwners = obj.ReadSubordinatesFromDataOwners
            };
        }
    }
}
