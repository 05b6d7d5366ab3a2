/*
 * Activity type entry that adds flags derived from its Key, default and CR flags, and copy
 * helpers.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityTypeDto : OrderedKeyNameWithExtIdDto
    {
        public ActivityTypeDto()
        {
        }

        public ActivityTypeDto(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// Each of these four flags compares Key case-insensitively against a fixed string, so a
        /// null Key gives false for all of them.
        /// </summary>
        public virtual bool IsPersonVisit => "VISITPERS".Equals(Key, StringComparison.InvariantCultureIgnoreCase);

        public virtual bool IsInstitutionVisit => "VISITINST".Equals(Key, StringComparison.InvariantCultureIgnoreCase);

        public virtual bool IsDoubleVisit => "DV-ASSESSMENT".Equals(Key, StringComparison.InvariantCultureIgnoreCase);

        public virtual bool IsDoubleVisitSummary => "DV-SUMMARY".Equals(Key, StringComparison.InvariantCultureIgnoreCase);

        public virtual bool IsDefault { get; set; }
        public virtual bool CanHaveCr { get; set; }

        /// <summary>
        /// Copies only Id, Key, Name and Sorder; IsDefault, CanHaveCr and any other members keep
        /// their current values.
        /// </summary>
        public void Populate(ActivityTypeDto atd)
        {
            Id = atd.Id;
            Key = atd.Key;
            Name = atd.Name;
            Sorder = atd.Sorder;
        }

        /// <summary>
        /// Shallow copy through MemberwiseClone, returned as object, so reference-typed members are
        /// shared with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as ActivityTypeDto;
        }
    }
}
