/*
 * Decides whether the order's owner has at least one completed activity with a contact report for
 * the order's institution on the order's own date. Only the activity types configured as mandatory
 * in the settings count. It builds a search filter from the order, asks the activity service for
 * one page of results and counts the matching activities.
 */
using System;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Settings;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public class CRMustExistForOrderCondition : AbstractCondition
    {
        public IManageActivityService ManageActivityService { get; set; }
        public TransferOrderSettingsProvider SettingsProvider {get; set;}
        public override System.Threading.Tasks.Task<bool> EvalAsync(IProcess context, object eventdata, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            var order = (context as TOProcess).TO;
         
            var filter = new ActivitySearchFilterDto
            {
                Owner =order.Owner,
                DateFrom = order.Date,
                DateTo = order.Date,
                SubjectId = order.InstitutionId,
                Types = SettingsProvider.Settings.MandatoryCompletedActivityTypesInDay               
            };

            var pagingInfo = new ActivityPagingInfoDto
            {
                PageSize = 10
            };
            // Sorting by Date descending means the ten-entry page holds the latest activities of
            // that single day.
            var sortingInfo = new SortingInfoDto("Date", SortDirection.Descending);            
            var data = ManageActivityService.SearchActivityByScheduleDay(filter, pagingInfo, sortingInfo, false);
            

            // Counts are summed across all page entries, and only the first ten results
            // are searched, sorted newest first.
            int act = 0;
            foreach (var a in data.CurrentData) {
                act += a.Activities.Count(x=>x.HasContactReport && x.IsCompleted);
            }

            // One matching activity is enough: counts of 0 and 2 across two page entries sum to 2,
            // which gives true.
            return System.Threading.Tasks.Task.FromResult (act > 0);
        }
    }
}
