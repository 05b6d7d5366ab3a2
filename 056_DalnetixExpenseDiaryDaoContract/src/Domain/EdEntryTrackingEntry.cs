/*
 * Value recorded for an EdEntry against a Car and a TrackingValue from the tracking-diary
 * contract. Unlike its neighbours, the class carries no [Serializable] attribute.
 */
using Dalnetix.Core.Domain;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    public class EdEntryTrackingEntry : BaseObject
    {
        public EdEntryTrackingEntry()
        {
            BeTypeNumber = 3015;
        }
        
        public virtual EdEntry EdEntry { get; set; }

        public virtual Car Car { get; set; }

        public virtual string Value { get; set; }

        public virtual TrackingValue TrackingValue { get; set; } 
    }
}
