/*
 * Holds one day's contact hours and whether the entry is primary. Start and end times appear
 * twice: as obsolete non-nullable DateTime values and as nullable replacements. Each time also has
 * a read-only "HH:mm" string built from its time of day.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ContactHoursDto : ObjectWithIdDto
    {
        public virtual int Day { get; set; }
        public virtual string DateName { get; set; }
        /// <summary>
        /// From and TimeFrom, like To and TimeTo, cannot mark a time as unset. A From that was
        /// never assigned is DateTime.MinValue, so TimeFrom reads "00:00" just as it does for a
        /// real midnight.
        /// </summary>
        [Obsolete("Use FromNullable instead (from native 2020.1)")]
        public virtual DateTime From { get; set; }
        [Obsolete("Use TimeFromNullable instead (from native 2020.1)")]
        public virtual string TimeFrom { get { return this.From.TimeOfDay.Hours.ToString("D2") + ":" + this.From.TimeOfDay.Minutes.ToString("D2"); } }
        [Obsolete("Use ToNullable instead (from native 2020.1)")]
        public virtual DateTime To { get; set; }
        [Obsolete("Use TimeToNullable instead (from native 2020.1)")]
        public virtual string TimeTo { get { return this.To.TimeOfDay.Hours.ToString("D2") + ":" + this.To.TimeOfDay.Minutes.ToString("D2"); } }
        public virtual DateTime? FromNullable { get; set; }
        /// <summary>
        /// Returns null when FromNullable has no value, so an unset start can be told apart from
        /// midnight. Otherwise it formats like TimeFrom, e.g. 13:07 gives "13:07".
        /// </summary>
        public virtual string TimeFromNullable
        {
            get
            {
                if (!this.FromNullable.HasValue)
                    return null;
                else
                    return this.FromNullable.Value.TimeOfDay.Hours.ToString("D2") + ":" + this.FromNullable.Value.TimeOfDay.Minutes.ToString("D2");
            }
        }
        public virtual DateTime? ToNullable { get; set; }
        /// <summary>
        /// Works like TimeFromNullable but reads ToNullable, giving null when no end time is set.
        /// </summary>
        public virtual string TimeToNullable
        {
            get
            {
                if (!this.ToNullable.HasValue)
                    return null;
                else
                    return this.ToNullable.Value.TimeOfDay.Hours.ToString("D2") + ":" + this.ToNullable.Value.TimeOfDay.Minutes.ToString("D2");
            }
        }
        public virtual bool IsPrimary { get; set; }
        public virtual int Order { get; set; }
    }
}
