/*
 * Persisted record of one reopening of an ExpenseDiary, holding that diary, an optional
 * TrackingDiary Guid and the ReopenedTo date.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class DiaryReopen : BaseObject
    {
        public DiaryReopen()
        {
            BeTypeNumber = 3016;
        }

        public virtual ExpenseDiary ExpenseDiary { get; set; }
        
        public virtual Guid? TrackingDiary { get; set; }

        public virtual DateTime ReopenedTo { get; set; }
    }
}
