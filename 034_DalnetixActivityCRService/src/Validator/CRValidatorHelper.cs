/*
 * Tells whether an activity may get a new contact report when only one per day is allowed. It
 * searches the same owner's activities of the same type and subject on the same calendar day and
 * refuses if another one already holds an active result.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public static class CRValidatorHelper
    {
        /// <summary>
        /// Returns true for an activity that already has a contact report, and for Types other than
        /// Person and Institution, without searching. The activity type must exist in
        /// ActivityTypeDetails.ET, since its Key is read for the search filter.
        /// </summary>
        public static bool OnePerDay(IActivityDao dao, ActivityDto act)
        {
            if(act.HasContactReport)
            {
                return true;
            }

            bool canHaveCR = true;
            var systemActivity = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == act.ActivityTypeId);

            if(act.Type == ActivityType.Person)
            {
                // The date range is DateFrom.Date to DateFrom.Date, so only activities on that one
                // day are returned, filtered to this owner and this activity type.
                foreach(var activityEntity in dao.SearchPersonActWithPaging(act.SubjectId, null, act.DateFrom.Date, act.DateFrom.Date, new List<Guid>
                {
                    act.OwnerId
                }, new List<Guid>
                {
                    act.ActivityTypeId
                },  new List<String>() { systemActivity.Key} , new PagingInfoDto(0, 0), new SortingInfoDto("DateFrom", SortDirection.Ascending )).CurrentData)
                {
                    var entity = activityEntity as PersonActivity;
                    // Skips the activity itself, so re-validating a saved activity does not block
                    // on its own result, and only counts a match on the same person and workplace.
                    // Example: two visits to one person at one workplace on the same day, where
                    // the first has an active result, make the second return false.
                    if(entity != null && act.Id != entity.Id && act.SubjectId == entity.Person.Id && act.WorkplaceId == entity.Workplace.Id && entity.Results.Count > 0)
                    {
                        if(entity.Results.Any(x => x.Flag == Core.Domain.ObjectState.Active))
                        {
                            canHaveCR = false;
                            break;
                        }
                    }
                }
            }
            else if(act.Type == ActivityType.Institution)
            {
                foreach(var activityEntity in dao.SearchInstitutionActWithPaging(act.SubjectId, null, act.DateFrom.Date, act.DateFrom.Date, new List<Guid>
                {
                    act.OwnerId
                }, new List<Guid>
                {
                    act.ActivityTypeId
                }, new List<String>() { systemActivity.Key } , new PagingInfoDto(0, 0), new SortingInfoDto("DateFrom", SortDirection.Ascending)).CurrentData)
                {
                    var entity = activityEntity as InstitutionActivity;
                    // Institution activities match on the institution alone, with no workplace
                    // condition.
                    if(entity != null && act.Id != entity.Id && act.SubjectId == entity.Institution.Id && entity.Results.Count > 0)
                    {
                        if(entity.Results.Any(x => x.Flag == Core.Domain.ObjectState.Active))
                        {
                            canHaveCR = false;
                            break;
                        }
                    }
                }
            }
            return canHaveCR;
        }
    }
}
