/*
 * Dictionary key that pairs a user Guid with an optional calendar day, so lookups match per user
 * and per day whatever the time of day.
 */
using System;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PersonOrgUnitKey
    {
        public Guid UserId { get; set; }
        public DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                // The time is dropped on set: 14:30 and 09:00 on the same day give equal keys and
                // equal hash codes.
                if (value != null)
                    _date = ((DateTime)value).Date;
                else
                    _date = value;
            }
        }

        private DateTime? _date;

        public override bool Equals(object obj)
        {
            PersonOrgUnitKey toCompare = obj as PersonOrgUnitKey;
            if (toCompare == null) return false;

            if (Date != null)
                if (UserId.Equals(toCompare.UserId))
                    return Date.Equals(toCompare.Date);
                else
                    return false;
            else
                if (UserId.Equals(toCompare.UserId))
                    return toCompare.Date == null;
                else
                    return false;
        }

        /// <summary>
        /// Adds the two hashes, which keeps it consistent with Equals; changing UserId or Date
        /// while the key sits in a dictionary leaves the entry unfindable.
        /// </summary>
        public override int GetHashCode()
        {
            if (Date != null)
                return UserId.GetHashCode() + Date.GetHashCode();
            else
                return UserId.GetHashCode();
        }
    }
}
