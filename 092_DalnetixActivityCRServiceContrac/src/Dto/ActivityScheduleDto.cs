/*
 * Describes one schedule day of an owner with its activities, plus a key type that identifies such
 * a day by date and owner so days can be matched in hashed collections.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ScheduleDaySimpleKey
    {
        public ScheduleDaySimpleKey(DateTime day, Guid owner)
        {
            Day = day;
            Owner = owner;
        }

        public DateTime Day { get; set; }
        public Guid Owner { get; set; }

        public override int GetHashCode()
        {
            // Sums the two hashes; keys that Equals treats as equal have the same Day and Owner,
            // so they always get the same hash.
            return Day.GetHashCode() + Owner.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var x = obj as ScheduleDaySimpleKey;
            if (x == null)
                return false;

            // DateTime equality compares ticks only and ignores Kind, so two keys match when
            // timestamp and owner match.
            if (Day.Equals(x.Day))
                return Owner.Equals(x.Owner);
            else
                return false;
        }
    }

    public class ScheduleDaySimpleDto : ObjectWithIdDto
    {
        public DateTime Day { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCompleted { get; set; }
        public Guid Owner { get; set; }
        public List<ActivitySimpleDto> Activities { get; set; }

        /// <summary>
        /// Builds a new key on each call from the current Day and Owner.
        /// </summary>
        public ScheduleDaySimpleKey GetKey()
        {
            return new ScheduleDaySimpleKey(Day, Owner);
        }
    }
}
