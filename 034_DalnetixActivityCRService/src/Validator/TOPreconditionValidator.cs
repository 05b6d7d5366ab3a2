/*
 * Requires that an institution activity be backed by a transfer order, but only for owners in one
 * of the configured org units. It maps the owning user to a person and gets that person's org
 * units. If any of them is enabled, it searches transfer orders for the same owner, target subject
 * and date range using the configured templates. Only orders in the configured states are counted.
 * Non-institution activities, and owners outside enabled units, always pass.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class TOPreconditionValidator : BaseSimpleValidator
    {
        public TOPreconditionValidatorSettingsProvider SettingsProvider { get; set; }
        /// <summary>
        /// These read through SettingsProvider.Settings on each access instead of keeping copies.
        /// </summary>
        private IList<Guid> TOtemplates { get {return SettingsProvider.Settings.TO_templates;} }
        private IList<string> TOstates { get {return SettingsProvider.Settings.TO_states;} }
        private IList<Guid> EnableForOrgUnit { get {return SettingsProvider.Settings.EnableForOrgUnit;} }

        public IManageOrderService ManageOrderService { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public ISecurityService SecurityService { get; set; }
        
        protected override bool Validate(object objectToValidate)
        {
            var actDto = objectToValidate as ActivityDto;
            if (actDto.Type == ActivityType.Institution) 
            {
                bool enabled = false;
                var userid = actDto.OwnerId;
                var personid = SecurityService.GetUser(userid).PersonId;
                var orgUnitList = ManageOrgStructureService.GetOgrUnitForEmp(personid);

                // One matching org unit is enough to enable the check; the loop does not stop
                // early.
                foreach (var orgunit in orgUnitList)
                {
                    if (EnableForOrgUnit.Contains(orgunit.Id))
                    {
                        enabled = true;
                    }
                }

                if (!enabled) 
                {
                    return true;
                }
                

                var filter = new Dalnetix.TOrder.Service.Contract.Dto.TransferOrderSearchFilterDto();

                filter.DateFrom = actDto.DateFrom;
                filter.DateTo = actDto.DateTo;
                filter.TargetId = actDto.SubjectId;
                filter.OwnerId = actDto.OwnerId;
                filter.Templates = TOtemplates.ToList();
                var sort = new Dalnetix.Core.Dto.SortingInfoDto("Date",SortDirection.Ascending);
                var page = new PagingInfoDto();
                page.PageIndex = 0;
                page.PageSize = 0;
                
                var foundTOs = ManageOrderService.SearchOrder(filter, page, sort);
               
                int countOfTOs = 0;

                if(foundTOs.CurrentData.Any())
                {
                    // An empty TO_states list lets orders in any state count; otherwise only
                    // orders whose State.Key is listed count. Example: three found orders with one
                    // in a listed state gives 1, which passes.
                    countOfTOs = TOstates.Any() ? foundTOs.CurrentData.Count(x => TOstates.Contains(x.State.Key)) : foundTOs.CurrentData.Count();
                }
                
                // Passes only when at least one qualifying transfer order exists.
                return countOfTOs != 0;
            }

            return true;
        }
    }
}
