/*
 * Rejects a non-system activity when the same owner already has another activity of the same type
 * and subject on the same DateFrom. For person activities, the workplace must match as well.
 * Activities of any other kind pass unchecked.
 */
using Dalnetix.Common.Dao.Contract;
using Spring.Validation;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System.Linq;
using Dalnetix.Common.Domain;
using System;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.EnumerationTables;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class OneActivityPerDayValidator : BaseSimpleValidator
    {
        public IActivityDao ActivityDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var act = objectToValidate as ActivityDto;
            // System activity types are exempt and always pass.
            if (AbstractEnumerationTable<ActivityTypeDetails, ActivityTypeDetailDto>.ET.IsSystemActivity(act.ActivityTypeId))
            {
                return true;
            }


            if (act.Type == ActivityType.Person)
            {

                // The search is limited to the owner, the activity type and the single day of
                // DateFrom. The Any check skips the activity's own Id, so saving an existing
                // activity again does not clash with its stored copy.
                return !ActivityDao.SearchPersonActWithPaging(act.SubjectId, null, act.DateFrom, act.DateFrom,
                        new[] { act.OwnerId }, new[] { act.ActivityTypeId }, null, new PagingInfoDto(0, 0), new SortingInfoDto("DateFrom", SortDirection.Ascending))
                    .CurrentData.OfType<PersonActivity>()
                    .Any(pa => act.Id != pa.Id && act.SubjectId == pa.Person.Id && act.WorkplaceId == pa.Workplace.Id);
            }
            else if (act.Type == ActivityType.Institution)
            {
                // Institution activities match on subject only, with no workplace comparison.
                return !ActivityDao.SearchInstitutionActWithPaging(act.SubjectId, null, act.DateFrom, act.DateFrom,
                        new[] { act.OwnerId }, new[] { act.ActivityTypeId }, null, new PagingInfoDto(0, 0), new SortingInfoDto("DateFrom", SortDirection.Ascending))
                    .CurrentData.OfType<InstitutionActivity>()
                    .Any(ia => act.Id != ia.Id && act.SubjectId == ia.Institution.Id);
            }

            // Activity kinds other than Person and Institution are not checked.
            return true;
        }
    }
}
