/*
 * Enumeration table of activity type details indexed by Key, with helpers that find a detail by Id
 * and report one of its flags.
 */
using System;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.ActivityCR.Service.Contract.ET
{
    public class ActivityTypeDetails : ObjectWithIdEnumerationTable<ActivityTypeDetails, ActivityTypeDetailDto>
    {
        /// <summary>
        /// One shared, blank detail instance for callers that need an empty value.
        /// </summary>
        public static ActivityTypeDetailDto EmptyValue = new ActivityTypeDetailDto();

        /// <summary>
        /// Tells the base table to index members by their Key.
        /// </summary>
        protected override string GetMemberKey(ActivityTypeDetailDto member)
        {
            return member.Key;
        }

        /// <summary>
        /// Each helper scans the table for the first entry with the given Id and returns false when
        /// none is found, so an unknown or empty Guid reads as the flag being unset instead of
        /// throwing.
        /// </summary>
        public bool IsInstitutionVisit(Guid id)
        {
            var item = ET.FirstOrDefault(x => x.Id == id);
            return item != null && item.IsInstitutionVisit;
        }

        public bool IsPersonVisit(Guid id)
        {
            var item = ET.FirstOrDefault(x => x.Id == id);
            return item != null && item.IsPersonVisit;
        }

        public bool AllowMultiday(Guid id)
        {
            var item = ET.FirstOrDefault(x => x.Id == id);
            return item != null && item.AllowMultiday;
        }

        public bool AllowVirtualCall(Guid id)
        {
            var item = ET.FirstOrDefault(x => x.Id == id);
            return item != null && item.AllowVirtualCall;
        }

        public bool IsSystemActivity(Guid id)
        {
            var item = ET.FirstOrDefault(x => x.Id == id);
            return item != null && item.IsSystemActivity;
        }
    }
}
