using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Reopening of an expense diary or a tracking diary up to a date; the diary it belongs to is
    /// named by ExpenseDiaryId or TrackingDiaryId.
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class DiaryReopenVO : BEVO
    {
        public DiaryReopenVO()
        {
            Id = Guid.NewGuid();
        }

        public DiaryReopenVO(Guid pId)
        {
            Id = pId;
        }

        [Synchronization]
        public Guid ExpenseDiaryId { get; set; }

        [Synchronization]
        public Guid TrackingDiaryId { get; set; }

        [Synchronization]
        public DateTime? ReopenedTo { get; set; }

        /// <summary>
        /// Copy linked to the given diaries; the Id is kept only with pCloneId.
        /// </summary>
        public DiaryReopenVO Clone(bool pCloneId, Guid pExpenseDiaryId, Guid pTrackingDiaryId)
        {
            DiaryReopenVO clone = pCloneId ? new DiaryReopenVO(Id) : new DiaryReopenVO();
            clone.ExpenseDiaryId = pExpenseDiaryId;
            clone.TrackingDiaryId = pTrackingDiaryId;
            clone.ReopenedTo = ReopenedTo;
            return clone;
        }

        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, ExpenseDiaryId, TrackingDiaryId);
        }
    }
}
