/*
 * Adds per-day activity counts to a calendar detail context when the context's rules ask for the
 * ACTIVITY_COUNT data type. The constructor sets DataTypeKey, which Process checks against
 * data.Rules before doing any work. LocalizedDataType describes the same key with a localized name
 * and description and sort order 1. Process loads the user's activities for the whole date range
 * once, then counts them per day in memory and appends one entry for each day that has at least
 * one activity.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;

namespace Dalnetix.ActivityCR.Service
{
    public class ActivityCountCalendarDetailAction : CalendarDetailAction
    {
        public IActivityDao ActivityDao { get; set; }

        public IManageActivityService ActivityService { get; set; }

        public ActivityCountCalendarDetailAction()
        {
            DataTypeKey = "ACTIVITY_COUNT";
        }

        public override OrderedKeyNameWithMetaDto LocalizedDataType()
        {
            return new OrderedKeyNameWithMetaDto
            {
                Key = "ACTIVITY_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgActivityCount),
                Sorder = 1,
                Description = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgActivityCountDescription)
            };
        }

        public override bool Process(ref CalendarDetailContextDto data)
        {
            // With no rule for this key, nothing is added and false is returned.
            if (data.Rules.All(x => x.Key != DataTypeKey)) { return false; }

            var acts = ActivityService.SearchWithPaging(data.DateFrom, data.DateTo, data.UserId, null, null, false, new PagingInfoDto(0, int.MaxValue), new SortingInfoDto(null, SortDirection.Ascending)).CurrentData;
            // The loop includes DateTo's calendar day. If DateFrom falls after DateTo, no day is
            // visited and true is still returned with no entries.
            for (var day = data.DateFrom; day.Date <= data.DateTo; day = day.AddDays(1))
            {
                // An activity counts on every day it spans, so a three-day activity adds one to
                // each of the three days. Days keep DateFrom's time of day, but this comparison
                // uses the whole calendar day.
                var cnt = acts.Count(x => x.DateFrom < day.Date.AddDays(1) && x.DateTo >= day.Date);
                // Days without activities get no entry at all, rather than an entry with a zero
                // count.
                if (cnt == 0) { continue; }

                var cntItem = new KeyTypedValueDto
                {
                    Key = "ACTIVITY_COUNT",
                    Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgActivityCount),
                    NumericValue = cnt
                };

                // Date is the loop value, so it carries DateFrom's time of day, not midnight.
                var entry = new CalendarDayDetailDto { Details = new List<KeyTypedValueDto> { cntItem }, Date = day };

                data.Result.Add(entry);
            }

            return true;
        }
    }
}
